using System.Security.Cryptography;
using System.Text;

namespace Elvito.Jade {
	/// <summary>
	/// Password-based symmetric encryption (AES-256-CBC, key and IV derived from the password).
	/// </summary>
	public static class Cryptography {
		private static readonly byte[] Salt = Encoding.ASCII.GetBytes("Elvito.Jade.Salt");

		public static byte[] EncryptAsBytes(byte[] data, string password) {
			using (Aes aes = CreateAes(password))
			using (ICryptoTransform transform = aes.CreateEncryptor())
				return transform.TransformFinalBlock(data, 0, data.Length);
		}

		/// <summary>
		/// Throws CryptographicException when the data was not encrypted with this password.
		/// </summary>
		public static byte[] DecryptAsBytes(byte[] data, string password) {
			using (Aes aes = CreateAes(password))
			using (ICryptoTransform transform = aes.CreateDecryptor())
				return transform.TransformFinalBlock(data, 0, data.Length);
		}

		private static Aes CreateAes(string password) {
			Aes aes = Aes.Create();
			using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, Salt, 1000)) {
				aes.Key = derive.GetBytes(32);
				aes.IV = derive.GetBytes(16);
			}
			return aes;
		}
	}
}
