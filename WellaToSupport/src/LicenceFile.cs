/*
 * Turns a licence record into a signed, compressed, encrypted text block and reads such a block
 * back. GenerateKey serializes the object to XML, appends an enveloped RSA XML signature, gzips
 * and encrypts the bytes with a fixed password, then wraps the Base64 text in 70-character lines
 * between Begin and End banners. LoadKey reverses those steps, verifies the signature with the
 * public key, and only then deserializes the record. Both methods must use identical banner text
 * and the same password constant.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using Elvito.Jade;
using Elvito.Onyx;
using WellaTo.Support;

namespace WellaTo.Support {
	[Serializable()]
	public class LicenceFile {
		/// <summary>
		/// Symmetric password shared by GenerateKey and LoadKey; changing it leaves previously
		/// issued key files undecryptable.
		/// </summary>
		const string PasswordGuid = "LICENCE_FILE_PASSWORD_PLACEHOLDER";
		public Guid Identifier { get { return memberIdentifier; } set { memberIdentifier = value; } }
		public string ApplicationName { get { return memberApplicationName; } set { memberApplicationName = value; } }
		public string FullName { get { return memberFullName; } set { memberFullName = value; } }
		public string Company { get { return memberCompany; } set { memberCompany = value; } }
		public string Address { get { return memberAddress; } set { memberAddress = value; } }
		public int LicensedComputers { get { return memberLicensedComputers; } set { memberLicensedComputers = value; } }

		/// <summary>
		/// Every new instance starts with a fresh random identifier.
		/// </summary>
		private Guid memberIdentifier = Guid.NewGuid();
		private string memberApplicationName;
		private string memberFullName;
		private string memberCompany;
		private string memberAddress;
		private int memberLicensedComputers = 1;

		public string GenerateKey(string privateKey) {
			RSA rsa = RSA.Create();
			// The key XML must include the private parameters, since it is used to sign.
			rsa.FromXmlString(privateKey);

			string xmlString = Serialize.SerializeToXmlString(this);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xmlString);
			SignedXml signedXml = new SignedXml(doc);
			signedXml.SigningKey = rsa;
			signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigC14NTransformUrl;
			// An empty URI covers the whole document, and the enveloped transform excludes the
			// Signature element from the digest, so appending it afterwards keeps the signature
			// valid.
			Reference reference = new Reference("");
			reference.AddTransform(new XmlDsigEnvelopedSignatureTransform(false));
			signedXml.AddReference(reference);
			signedXml.ComputeSignature();
			XmlElement xmlDigitalSignature = signedXml.GetXml();
			doc.DocumentElement.AppendChild(xmlDigitalSignature);
			StringWriter output = new StringWriter();
			doc.Save(output);
			string finalString = output.ToString();
			byte[] data = Encoding.UTF8.GetBytes(finalString);
			byte[] compressedData = Elvito.Jade.Compress.GZipCompressBytes(data);
			byte[] encryptedData = Cryptography.EncryptAsBytes(compressedData, PasswordGuid);
			StringBuilder outputString = new StringBuilder();
			outputString.Append("----------------------[ Begin " + WellaToApplication.ApplicationFriendlyName + " KeyFile ]---------------------\r\n");
			string base64String = Convert.ToBase64String(encryptedData);
			// Breaks the Base64 text into 70-character lines; for 150 characters the lines hold
			// 70, 70 and 10.
			for(int pos = 0; pos < base64String.Length; pos += 70) {
				outputString.Append(base64String.SafeSubstring(pos, 70));
				outputString.AppendLine();
			}
			outputString.Append("-----------------------[ End " + WellaToApplication.ApplicationFriendlyName + " KeyFile ]----------------------");
			return outputString.ToString();
		}

		public static LicenceFile LoadKey(string publicKey, string dataString) {
			try {
				// Strips both banners and all line breaks and spaces so that only Base64 remains;
				// the banner strings must match GenerateKey exactly.
				dataString = dataString.
					Replace("----------------------[ Begin " + WellaToApplication.ApplicationFriendlyName + " KeyFile ]---------------------", "").
					Replace("-----------------------[ End " + WellaToApplication.ApplicationFriendlyName + " KeyFile ]----------------------", "").
					Replace("\r", "").
					Replace("\n", "").
					Replace(" ", "");
				byte[] encryptedData = Convert.FromBase64String(dataString);
				byte[] decryptedData = Cryptography.DecryptAsBytes(encryptedData, PasswordGuid);
				byte[] compressedData = Elvito.Jade.Compress.GZipDecompressBytes(decryptedData);
				dataString = Encoding.UTF8.GetString(compressedData);
			}
			catch {
				return null;
			}
			RSA rsa = RSA.Create();
			rsa.FromXmlString(publicKey);
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(dataString);
			SignedXml signedXml = new SignedXml(doc);
			XmlNode signatureElement;
			try {
				// Indexing throws when no Signature element exists, which is also turned into
				// null.
				signatureElement = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
				signedXml.LoadXml((XmlElement)signatureElement);
			}
			catch {
				return null;
			}
			// The signature is checked before deserializing, so altered or unsigned content is
			// never turned into a LicenceFile.
			if(!signedXml.CheckSignature(rsa))
				return null;
			LicenceFile file = Serialize.DeserializeFromXmlString<LicenceFile>(dataString);
			// Rejects a correctly signed key issued for a different application.
			if(file.ApplicationName != WellaToApplication.ApplicationFriendlyName)
				return null;
			return file;
		}
	}
}
