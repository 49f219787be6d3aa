using System.Drawing;
using System.Xml.Serialization;

namespace Elvito.Jade {
	/// <summary>
	/// A colour that survives XmlSerializer (which writes a Color as an empty element), alpha included.
	/// </summary>
	public class SerializableColor {
		public SerializableColor() {
		}

		public SerializableColor(Color color) {
			Color = color;
		}

		[XmlIgnore]
		public Color Color { get; set; }

		/// <summary>
		/// The colour as stored in the XML.
		/// </summary>
		public int Argb {
			get { return Color.ToArgb(); }
			set { Color = Color.FromArgb(value); }
		}
	}
}
