using System.Drawing;
using System.Windows.Forms;

namespace Elvito.Onyx {
	/// <summary>
	/// A panel that paints a one-pixel border in one of several styles.
	/// </summary>
	public class BorderedPanel : Panel {
		public enum BorderedPanelBorderStyle {
			/// <summary>No border.</summary>
			None,
			/// <summary>A ControlDark line.</summary>
			Fixed,
			/// <summary>A WindowFrame line.</summary>
			FixedSingle,
			/// <summary>A line in PixelBorderColor.</summary>
			Pixel,
			/// <summary>A line in PixelBorderColor with rounded corners.</summary>
			FancyInner,
			/// <summary>A line in PixelBorderColor along the top edge only.</summary>
			FlatFraming
		}

		private BorderedPanelBorderStyle memberBorderStyle;
		private Color memberPixelBorderColor = SystemColors.ControlDark;

		public BorderedPanel() {
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}

		public new BorderedPanelBorderStyle BorderStyle {
			get { return memberBorderStyle; }
			set { memberBorderStyle = value; Invalidate(); }
		}

		/// <summary>
		/// Colour of the Pixel, FancyInner and FlatFraming borders.
		/// </summary>
		public Color PixelBorderColor {
			get { return memberPixelBorderColor; }
			set { memberPixelBorderColor = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			int right = Width - 1, bottom = Height - 1;
			using (Pen pen = new Pen(memberBorderStyle == BorderedPanelBorderStyle.Fixed ? SystemColors.ControlDark
				: memberBorderStyle == BorderedPanelBorderStyle.FixedSingle ? SystemColors.WindowFrame : memberPixelBorderColor)) {
				switch (memberBorderStyle) {
					case BorderedPanelBorderStyle.Fixed:
					case BorderedPanelBorderStyle.FixedSingle:
					case BorderedPanelBorderStyle.Pixel:
						e.Graphics.DrawRectangle(pen, 0, 0, right, bottom);
						break;
					case BorderedPanelBorderStyle.FancyInner:
						e.Graphics.DrawLine(pen, 1, 0, right - 1, 0);
						e.Graphics.DrawLine(pen, 1, bottom, right - 1, bottom);
						e.Graphics.DrawLine(pen, 0, 1, 0, bottom - 1);
						e.Graphics.DrawLine(pen, right, 1, right, bottom - 1);
						break;
					case BorderedPanelBorderStyle.FlatFraming:
						e.Graphics.DrawLine(pen, 0, 0, right, 0);
						break;
				}
			}
		}
	}
}
