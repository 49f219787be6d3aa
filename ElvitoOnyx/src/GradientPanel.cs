using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Elvito.Onyx {
	/// <summary>
	/// A bordered panel with a linear gradient background from StartColor to EndColor.
	/// </summary>
	public class GradientPanel : BorderedPanel {
		/// <summary>
		/// How a background image is placed over the gradient.
		/// </summary>
		public enum ImageStyle {
			Tile,
			Stretch,
			Zoom,
			BottomRight,
			CenterUpperCenteredLowerCentered,
			OnBorderRightBottom
		}

		private float memberAngle;
		private Color memberStartColor = SystemColors.Control;
		private Color memberEndColor = SystemColors.Control;

		/// <summary>
		/// Direction of the gradient in degrees: 0 is left to right, 90 top to bottom.
		/// </summary>
		public float Angle {
			get { return memberAngle; }
			set { memberAngle = value; Invalidate(); }
		}

		public Color StartColor {
			get { return memberStartColor; }
			set { memberStartColor = value; Invalidate(); }
		}

		public Color EndColor {
			get { return memberEndColor; }
			set { memberEndColor = value; Invalidate(); }
		}

		public ImageStyle BackgroundImageStyle { get; set; }
		public Point BackgroundImagePadding { get; set; }

		protected override void OnPaintBackground(PaintEventArgs e) {
			if (Width <= 0 || Height <= 0)
				return;
			using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, memberStartColor, memberEndColor, memberAngle))
				e.Graphics.FillRectangle(brush, ClientRectangle);
		}
	}
}
