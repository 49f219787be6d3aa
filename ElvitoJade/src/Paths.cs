using System;
using System.IO;

namespace Elvito.Jade {
	/// <summary>
	/// Folder and file helpers.
	/// </summary>
	public static class Paths {
		/// <summary>
		/// Creates the application's folder under the user's application data when missing and
		/// returns it.
		/// </summary>
		public static string EnsureAppDataPath(string applicationName) {
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), applicationName);
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// Creates the application's folder when missing and returns the path of the file in it
		/// (the file need not exist).
		/// </summary>
		public static string EnsureAppDataPath(string applicationName, string fileName) {
			return Path.Combine(EnsureAppDataPath(applicationName), fileName);
		}

		/// <summary>
		/// True when the file exists and can be opened for reading.
		/// </summary>
		public static bool CheckFileCanRead(string path) {
			try {
				using (File.OpenRead(path))
					return true;
			}
			catch {
				return false;
			}
		}

		/// <summary>
		/// Deletes the folder with everything in it; nothing happens when it does not exist.
		/// </summary>
		public static void DeleteDirectory(string path) {
			if (Directory.Exists(path))
				Directory.Delete(path, true);
		}

		/// <summary>
		/// Creates the folder when it does not exist.
		/// </summary>
		public static void CreateDirectoryIfNotExists(string path) {
			Directory.CreateDirectory(path);
		}
	}
}
