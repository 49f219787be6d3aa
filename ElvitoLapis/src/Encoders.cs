using System.Text;

namespace Elvito.Lapis
{
	/// <summary>
	/// Class to store character encoders.
	/// </summary>
	public class Encoders
	{
		/// <summary>
		/// The ANSI codepage.
		/// </summary>
		private const int ANSI_CODEPAGE_8BIT = 1252;
		/// <summary>
		/// The ANSI encoder.
		/// </summary>
		private static Encoding memberANSIEncoder = Encoding.GetEncoding(ANSI_CODEPAGE_8BIT);
		/// <summary>
		/// Gets the ANSI encoder.
		/// </summary>
		/// <value>The ANSI encoder.</value>
		public static Encoding ANSIEncoder { get { return memberANSIEncoder; } }
	}
}
