namespace Elvito.Jade {
	/// <summary>
	/// Base of settings classes that load from and save back to one XML file.
	/// </summary>
	public class SerializableObject {
		private string memberPath;

		/// <summary>
		/// Loads the object from the file; a new object when the file is missing or cannot be read.
		/// Save writes back to the same file.
		/// </summary>
		protected static T TryLoad<T>(string path) where T : SerializableObject, new() {
			T result = Serialize.DeserializeFromXmlFile<T>(path) ?? new T();
			result.memberPath = path;
			return result;
		}

		/// <summary>
		/// Writes the object to the file it was loaded from.
		/// </summary>
		public void Save() {
			Serialize.SerializeToXmlFile(memberPath, this);
		}
	}
}
