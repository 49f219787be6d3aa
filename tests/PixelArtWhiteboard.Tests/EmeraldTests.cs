/*
 * Checks the Emerald control library apart from the whiteboard: a popup colour picker that must
 * fit on screen, the picker's numeric inputs, the rectangle snap helper, and a formatted label's
 * wrapping, auto height and link hit-testing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Elvito.Emerald;
using Xunit;

namespace PixelArtWhiteboard.Tests
{
	public class EmeraldTests
	{
		/// <summary>
		/// The subclass exposes the protected OnMouseClick, so a click at control coordinates can
		/// be simulated without a window.
		/// </summary>
		class ClickableLabel : FormatLabelControl
		{
			public void ClickAt(int x, int y)
			{
				OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			}
		}

		[Fact]
		public void PopupTakesAColourAndStaysInsideTheWorkingArea()
		{
			Rectangle work = Screen.PrimaryScreen.WorkingArea;
			// The cursor is placed 10 pixels from the bottom-right corner of the working area. A
			// popup shown there has to be pulled back to stay inside the area.
			Cursor.Position = new Point(work.Right - 10, work.Bottom - 10);
			using (PopupColorPicker popup = new PopupColorPicker(Color.Red))
			{
				bool picked = false;
				popup.Picked += (s, e) => picked = true;
				popup.Show();
				// DoEvents lets the messages raised by Show run before the bounds are read.
				Application.DoEvents();
				Assert.Equal(Color.Red, popup.SelectedColor);
				Assert.False(popup.WasPicked);
				Assert.True(work.Contains(popup.Bounds), popup.Bounds + " in " + work);

				// Setting the inner picker's colour counts as a pick and raises Picked. Alpha 128
				// is kept.
				popup.Controls.OfType<ColorPickerControl>().Single().SelectedColor = Color.FromArgb(128, 1, 2, 3);
				Assert.Equal(Color.FromArgb(128, 1, 2, 3), popup.SelectedColor);
				Assert.True(popup.WasPicked && picked);
				popup.Close();
			}
		}

		[Fact]
		public void PickerInputsKeepAlphaAndConvertHsv()
		{
			using (ColorPickerControl picker = new ColorPickerControl())
			{
				int changes = 0;
				picker.SelectionChanged += (s, e) => changes++;
				// Assigning the colour the picker already has still raises SelectionChanged once.
				picker.SelectedColor = picker.SelectedColor;
				Assert.Equal(1, changes);

				// The inputs are taken in control order. Index 3 sets alpha, 4 sets hue and 6 sets
				// value.
				NumericUpDown[] inputs = picker.Controls.OfType<NumericUpDown>().ToArray();
				picker.SelectedColor = Color.FromArgb(255, 255, 0, 0);
				inputs[3].Value = 100;
				Assert.Equal(Color.FromArgb(100, 255, 0, 0), picker.SelectedColor);
				inputs[4].Value = 120;
				// On pure red, a hue of 120 gives pure green, and alpha 100 is kept. Value 50 then
				// gives 255 * 0.5 = 127.5, which rounds to 128.
				Assert.Equal(Color.FromArgb(100, 0, 255, 0), picker.SelectedColor);
				inputs[6].Value = 50;
				Assert.Equal(Color.FromArgb(100, 0, 128, 0), picker.SelectedColor);
			}
		}

		[Fact]
		public void SnapCapsTheSizeAndPullsTheRectangleIn()
		{
			// The 150-wide rectangle is capped to the container's 100 and moved from x = -10 to x
			// = 0. Its bottom would be 90 + 20 = 110, so it is pulled up to y = 80.
			Assert.Equal(new Rectangle(0, 80, 100, 20), new Rectangle(0, 0, 100, 100).SnapToRectangle(new Rectangle(-10, 90, 150, 20)));
			Assert.Equal(new Rectangle(5, 5, 10, 10), new Rectangle(0, 0, 100, 100).SnapToRectangle(new Rectangle(5, 5, 10, 10)));
		}

		[Fact]
		public void FormattedTextWrapsGrowsAndRaisesLinkClicks()
		{
			using (ClickableLabel label = new ClickableLabel())
			{
				label.Width = 120;
				// AutoSizeVertical makes the height follow the laid-out text, so the heights can
				// be compared.
				label.AutoSizeVertical = true;
				label.Text = "<a href=\"http://example.org\">link</a>";
				int oneLine = label.Height;
				string clicked = null;
				label.ClickLink += (s, e) => clicked = e.Link;
				// (100, 2) is to the right of the short word, so no link is hit. (2, 2) is on the
				// word.
				label.ClickAt(100, 2);
				Assert.Null(clicked);
				label.ClickAt(2, 2);
				Assert.Equal("http://example.org", clicked);

				// The bold title, the rule and the larger text that wraps at 120 pixels must be
				// taller than three single-line heights.
				label.Text = "<b>Title</b><hr /><font size=\"9\">some words that need more than one line here</font>";
				Assert.True(label.Height > 3 * oneLine, label.Height + " vs " + oneLine);
			}
		}
	}
}
