using System.IO;
using System.IO.Compression;

namespace Elvito.Jade {
	/// <summary>
	/// GZip compression of byte arrays.
	/// </summary>
	public static class Compress {
		public static byte[] GZipCompressBytes(byte[] data) {
			using (MemoryStream output = new MemoryStream()) {
				using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
					gzip.Write(data, 0, data.Length);
				return output.ToArray();
			}
		}

		/// <summary>
		/// Throws when the data is not GZip data.
		/// </summary>
		public static byte[] GZipDecompressBytes(byte[] data) {
			using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
			using (MemoryStream output = new MemoryStream()) {
				gzip.CopyTo(output);
				return output.ToArray();
			}
		}
	}
}
