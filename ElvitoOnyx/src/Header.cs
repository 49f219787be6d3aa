/*
 * Paints a header band: an optional image at the right, vertically centred, with the bold title
 * and word-wrapped description in the width left of it, and a line along the bottom edge. Each
 * property setter repaints it. While IsBusy is true, DescriptionBusy replaces Description and a
 * marquee bar fills the bottom 16 pixels, which the description area then gives up.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elvito.Onyx {
	/// <summary>
	/// A white band at the top of a dialog: a bold title, a description below it and an image at
	/// the right. While busy it shows DescriptionBusy and a moving progress bar.
	/// </summary>
	public class Header : Control {
		private readonly ProgressBar busyBar = new ProgressBar();
		private string memberTitle, memberDescription, memberDescriptionBusy;
		private Image memberImage;
		private bool memberIsBusy;

		public Header() {
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			BackColor = Color.White;
			busyBar.Style = ProgressBarStyle.Marquee;
			busyBar.Visible = false;
			Controls.Add(busyBar);
		}

		public string Title {
			get { return memberTitle; }
			set { memberTitle = value; Invalidate(); }
		}

		public string Description {
			get { return memberDescription; }
			set { memberDescription = value; Invalidate(); }
		}

		/// <summary>
		/// The description shown while IsBusy is true.
		/// </summary>
		public string DescriptionBusy {
			get { return memberDescriptionBusy; }
			set { memberDescriptionBusy = value; Invalidate(); }
		}

		public Image Image {
			get { return memberImage; }
			set { memberImage = value; Invalidate(); }
		}

		public bool IsBusy {
			get { return memberIsBusy; }
			set {
				memberIsBusy = value;
				busyBar.Visible = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The bar is placed again on each resize so it stays 16 pixels above the bottom edge,
		/// inside the strip the description leaves free while busy.
		/// </summary>
		protected override void OnResize(System.EventArgs e) {
			base.OnResize(e);
			busyBar.SetBounds(24, Height - 16, 160, 10);
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			int textRight = Width - 12;
			if (memberImage != null) {
				int top = (Height - memberImage.Height) / 2;
				e.Graphics.DrawImage(memberImage, Width - memberImage.Width - 12, top, memberImage.Width, memberImage.Height);
				// The text area loses the image width plus a 12-pixel gap; with Width 400 and a
				// 48-pixel image, textRight is 388 - 60 = 328.
				textRight -= memberImage.Width + 12;
			}
			using (Font bold = new Font(Font, FontStyle.Bold))
				TextRenderer.DrawText(e.Graphics, memberTitle, bold, new Rectangle(12, 10, textRight - 12, 16), ForeColor,
					TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			// With Height 60 the description is 30 pixels high, or 14 while busy.
			Rectangle description = new Rectangle(24, 28, textRight - 24, Height - 30 - (memberIsBusy ? 16 : 0));
			TextRenderer.DrawText(e.Graphics, memberIsBusy ? memberDescriptionBusy : memberDescription, Font, description, ForeColor,
				TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
		}
	}
}
