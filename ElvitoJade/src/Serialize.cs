using System.IO;
using System.Xml.Serialization;

namespace Elvito.Jade {
	/// <summary>
	/// XmlSerializer to and from files and strings.
	/// </summary>
	public static class Serialize {
		/// <summary>
		/// Reads an object from an XML file; default(T) when the file is missing, unreadable or not valid.
		/// </summary>
		public static T DeserializeFromXmlFile<T>(string fileName) {
			try {
				using (FileStream stream = File.OpenRead(fileName))
					return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
			}
			catch {
				return default(T);
			}
		}

		/// <summary>
		/// Writes the object to an XML file, creating its folder when missing and replacing the file.
		/// </summary>
		public static void SerializeToXmlFile(string fileName, object value) {
			string folder = Path.GetDirectoryName(fileName);
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);
			using (FileStream stream = File.Create(fileName))
				new XmlSerializer(value.GetType()).Serialize(stream, value);
		}

		/// <summary>
		/// Writes the object as an XML string.
		/// </summary>
		public static string SerializeToXmlString(object value) {
			using (StringWriter writer = new StringWriter()) {
				new XmlSerializer(value.GetType()).Serialize(writer, value);
				return writer.ToString();
			}
		}

		/// <summary>
		/// Reads an object from an XML string; throws when the text is not valid.
		/// </summary>
		public static T DeserializeFromXmlString<T>(string xml) {
			using (StringReader reader = new StringReader(xml))
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}
	}
}
