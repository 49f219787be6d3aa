/*
 * Lets the user pick a colour with alpha in four ways: by dragging in a saturation/value square, a
 * hue bar or an alpha bar, by typing RGB, alpha or HSV numbers, or by clicking one of 16 palette
 * swatches. Every path ends in SetColor, which stores the colour and refreshes all seven number
 * inputs under the updating flag. It then repaints and raises SelectionChanged. Hue, saturation
 * and value are kept in their own fields beside the colour, so HSV edits and drags are not lost to
 * RGB rounding, and a grey keeps its hue. A drag is tied to the area the press started in until
 * the mouse is released.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Elvito.Emerald {
	/// <summary>
	/// Picks a colour with alpha: a saturation/value area, a hue bar, an alpha bar, RGB, alpha and
	/// HSV inputs and a small palette.
	/// </summary>
	public class ColorPickerControl : UserControl {
		/// <summary>
		/// Sixteen colours drawn as two rows of eight swatches; Swatch gives their layout.
		/// </summary>
		private static readonly Color[] Palette = {
			Color.Black, Color.DimGray, Color.Gray, Color.Silver, Color.White, Color.Maroon, Color.Red, Color.Orange,
			Color.Yellow, Color.Lime, Color.Green, Color.Cyan, Color.Blue, Color.Navy, Color.Purple, Color.Magenta
		};

		/// <summary>
		/// Fixed pixel layout: the square, the two bars and the preview sit left to right in a
		/// 232-pixel-high strip, and the inputs and swatches are placed below the preview from x
		/// 300.
		/// </summary>
		private readonly Rectangle saturationValueArea = new Rectangle(4, 4, 232, 232);
		private readonly Rectangle hueBar = new Rectangle(244, 4, 20, 232);
		private readonly Rectangle alphaBar = new Rectangle(272, 4, 20, 232);
		private readonly Rectangle preview = new Rectangle(300, 4, 196, 36);
		/// <summary>
		/// The inputs keep the default minimum of 0; the maxima are 255 for R, G, B and A, 359 for
		/// H and 100 (percent) for S and V.
		/// </summary>
		private readonly NumericUpDown red, green, blue, alpha, hue, saturation, brightness;

		private Color memberSelectedColor;
		/// <summary>
		/// Hue in degrees, saturation and value from 0 to 1.
		/// </summary>
		private double memberHue, memberSaturation, memberValue;
		/// <summary>
		/// The area the current press started in; empty when no drag is running, which makes PickAt
		/// do nothing.
		/// </summary>
		private Rectangle dragArea;
		/// <summary>
		/// Set while SetColor writes the inputs, so their ValueChanged events do not feed back into
		/// SetColor.
		/// </summary>
		private bool updating;

		public ColorPickerControl() {
			DoubleBuffered = true;
			red = AddInput("R", 0, 0, 255);
			green = AddInput("G", 0, 1, 255);
			blue = AddInput("B", 0, 2, 255);
			alpha = AddInput("A", 0, 3, 255);
			hue = AddInput("H", 1, 0, 359);
			saturation = AddInput("S", 1, 1, 100);
			brightness = AddInput("V", 1, 2, 100);
			// Goes through SetColor with fromRgb, so the inputs and HSV fields start at white:
			// saturation 0, value 1.
			SelectedColor = Color.White;
		}

		/// <summary>
		/// Raised on every change of SelectedColor, by the user or from code.
		/// </summary>
		public event EventHandler SelectionChanged;

		/// <summary>
		/// The picked colour, alpha included.
		/// </summary>
		public Color SelectedColor {
			get { return memberSelectedColor; }
			set { SetColor(value, true); }
		}

		private NumericUpDown AddInput(string caption, int column, int row, int maximum) {
			Label label = new Label();
			label.Text = caption;
			label.AutoSize = true;
			// Two columns 100 pixels apart and rows 26 pixels apart; each label sits 2 pixels
			// lower than its input.
			label.Location = new Point(300 + column * 100, 52 + row * 26);
			NumericUpDown input = new NumericUpDown();
			input.Maximum = maximum;
			input.Location = new Point(318 + column * 100, 50 + row * 26);
			input.Width = 70;
			input.ValueChanged += new EventHandler(input_ValueChanged);
			Controls.Add(label);
			Controls.Add(input);
			return input;
		}

		/// <summary>
		/// Sets the colour; fromRgb recomputes hue, saturation and value from it (a grey keeps the hue).
		/// </summary>
		private void SetColor(Color color, bool fromRgb) {
			memberSelectedColor = color;
			if (fromRgb) {
				int max = Math.Max(color.R, Math.Max(color.G, color.B));
				int min = Math.Min(color.R, Math.Min(color.G, color.B));
				// A grey has max equal to min and no defined hue, so the previous hue stays. For
				// RGB 200, 100, 50: max 200, min 50, saturation 150 / 200 = 0.75, value 200 / 255
				// ≈ 0.78.
				if (max > min)
					memberHue = color.GetHue();
				memberSaturation = max == 0 ? 0 : (max - min) / (double)max;
				memberValue = max / 255.0;
			}
			updating = true;
			red.Value = color.R;
			green.Value = color.G;
			blue.Value = color.B;
			alpha.Value = color.A;
			// GetHue can give, say, 359.7, which rounds to 360; the modulo turns that into 0,
			// within the input's maximum of 359.
			hue.Value = (int)Math.Round(memberHue) % 360;
			saturation.Value = (int)Math.Round(memberSaturation * 100);
			brightness.Value = (int)Math.Round(memberValue * 100);
			updating = false;
			Invalidate();
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}

		private void input_ValueChanged(object sender, EventArgs e) {
			if (updating)
				return;
			// An HSV input builds the colour from the three HSV inputs and keeps them as typed
			// (fromRgb false). Any other input, alpha included, builds it from RGB and alpha and
			// recomputes HSV.
			if (sender == hue || sender == saturation || sender == brightness) {
				memberHue = (double)hue.Value;
				memberSaturation = (double)saturation.Value / 100;
				memberValue = (double)brightness.Value / 100;
				SetColor(FromHsv((int)alpha.Value, memberHue, memberSaturation, memberValue), false);
			}
			else
				SetColor(Color.FromArgb((int)alpha.Value, (int)red.Value, (int)green.Value, (int)blue.Value), true);
		}

		/// <summary>
		/// HSV to RGB: the hue picks one of six 60-degree sectors, and f is the position within
		/// that sector. For hue 90, saturation 1, value 1: sector 1.5, f 0.5, v 255, p 0, q =
		/// round(127.5) = 128, giving case 1, RGB 128, 255, 0.
		/// </summary>
		private static Color FromHsv(int alpha, double hue, double saturation, double value) {
			double sector = hue / 60;
			double f = sector - Math.Floor(sector);
			int v = (int)Math.Round(value * 255);
			int p = (int)Math.Round(value * (1 - saturation) * 255);
			int q = (int)Math.Round(value * (1 - f * saturation) * 255);
			int t = (int)Math.Round(value * (1 - (1 - f) * saturation) * 255);
			// The modulo maps a hue of 360 (sector 6) back to case 0, red.
			switch ((int)Math.Floor(sector) % 6) {
				case 0: return Color.FromArgb(alpha, v, t, p);
				case 1: return Color.FromArgb(alpha, q, v, p);
				case 2: return Color.FromArgb(alpha, p, v, t);
				case 3: return Color.FromArgb(alpha, p, q, v);
				case 4: return Color.FromArgb(alpha, t, p, v);
				default: return Color.FromArgb(alpha, v, p, q);
			}
		}

		private static Rectangle Swatch(int index) {
			// Swatches are 21 pixels square with a 25-pixel pitch, eight per row; index 9 gives x
			// 325, y 211 (second row, second column).
			return new Rectangle(300 + index % 8 * 25, 186 + index / 8 * 25, 21, 21);
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			for (int i = 0; i < Palette.Length; i++) {
				// A swatch replaces the RGB but keeps the current alpha.
				if (Swatch(i).Contains(e.Location))
					SetColor(Color.FromArgb(memberSelectedColor.A, Palette[i]), true);
			}
			// A press outside the three areas leaves dragArea as it was, which is empty after a
			// completed press, so PickAt ignores it.
			foreach (Rectangle area in new[] { saturationValueArea, hueBar, alphaBar }) {
				if (area.Contains(e.Location))
					dragArea = area;
			}
			PickAt(e.Location);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			// Moving with the left button held keeps picking even outside the area, since PickAt
			// clamps to its edges.
			if (e.Button == MouseButtons.Left)
				PickAt(e.Location);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			dragArea = Rectangle.Empty;
		}

		/// <summary>
		/// Takes the colour under the mouse from the area the drag started in.
		/// </summary>
		private void PickAt(Point location) {
			if (dragArea.IsEmpty)
				return;
			// Positions are divided by the size minus one, so the last pixel gives exactly 1: at X
			// 235 in the square (X 4, width 232), x = 231 / 231 = 1. The clamp holds drags outside
			// the area at 0 or 1.
			double x = Math.Min(1, Math.Max(0, (location.X - dragArea.X) / (double)(dragArea.Width - 1)));
			double y = Math.Min(1, Math.Max(0, (location.Y - dragArea.Y) / (double)(dragArea.Height - 1)));
			if (dragArea == alphaBar) {
				// The top of the alpha bar is opaque: y 0 gives alpha 255 and the bottom gives 0.
				// RGB and the HSV fields stay unchanged.
				SetColor(Color.FromArgb((int)Math.Round((1 - y) * 255), memberSelectedColor), false);
				return;
			}
			// The hue bar runs from 0 at the top to 359 at the bottom, the scale OnPaint uses for
			// its marker. The square takes saturation from left to right and value from 1 at the
			// top to 0 at the bottom.
			if (dragArea == hueBar)
				memberHue = y * 359;
			else {
				memberSaturation = x;
				memberValue = 1 - y;
			}
			SetColor(FromHsv(memberSelectedColor.A, memberHue, memberSaturation, memberValue), false);
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Color opaque = Color.FromArgb(255, memberSelectedColor);

			// A white-to-pure-hue gradient from left to right, overlaid by the next
			// transparent-to-black gradient from top to bottom, makes each point show its
			// saturation and value at the current hue.
			using (LinearGradientBrush brush = new LinearGradientBrush(Grow(saturationValueArea), Color.White, FromHsv(255, memberHue, 1, 1), 0f))
				g.FillRectangle(brush, saturationValueArea);
			using (LinearGradientBrush brush = new LinearGradientBrush(Grow(saturationValueArea), Color.Transparent, Color.Black, 90f))
				g.FillRectangle(brush, saturationValueArea);

			using (LinearGradientBrush brush = new LinearGradientBrush(Grow(hueBar), Color.Red, Color.Red, 90f)) {
				ColorBlend blend = new ColorBlend();
				// Seven stops one sixth apart run the hue circle from red back to red, top to
				// bottom.
				blend.Colors = new[] { Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.Red };
				blend.Positions = new[] { 0f, 1 / 6f, 2 / 6f, 3 / 6f, 4 / 6f, 5 / 6f, 1f };
				brush.InterpolationColors = blend;
				g.FillRectangle(brush, hueBar);
			}

			// The checkerboard under the alpha bar and preview makes transparency visible.
			using (HatchBrush checker = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.LightGray, Color.White)) {
				g.FillRectangle(checker, alphaBar);
				g.FillRectangle(checker, preview);
			}
			// Opaque at the top and transparent at the bottom, matching the alpha mapping in
			// PickAt.
			using (LinearGradientBrush brush = new LinearGradientBrush(Grow(alphaBar), opaque, Color.FromArgb(0, opaque), 90f))
				g.FillRectangle(brush, alphaBar);
			using (SolidBrush brush = new SolidBrush(memberSelectedColor))
				g.FillRectangle(brush, preview);

			for (int i = 0; i < Palette.Length; i++) {
				using (SolidBrush brush = new SolidBrush(Palette[i]))
					g.FillRectangle(brush, Swatch(i));
				g.DrawRectangle(SystemPens.ControlDark, Swatch(i));
			}
			foreach (Rectangle area in new[] { saturationValueArea, hueBar, alphaBar, preview })
				g.DrawRectangle(SystemPens.ControlDark, area);

			// Markers: a ring on the saturation/value area, a line across each bar.
			int markerX = saturationValueArea.X + (int)(memberSaturation * (saturationValueArea.Width - 1));
			int markerY = saturationValueArea.Y + (int)((1 - memberValue) * (saturationValueArea.Height - 1));
			// A black ring on bright colours (value above 0.5) and a white one on dark colours
			// keep the marker visible.
			g.DrawEllipse(memberValue > 0.5 ? Pens.Black : Pens.White, markerX - 4, markerY - 4, 8, 8);
			int hueY = hueBar.Y + (int)(memberHue / 359 * (hueBar.Height - 1));
			g.DrawRectangle(Pens.Black, hueBar.X - 2, hueY - 1, hueBar.Width + 3, 2);
			// Alpha 255 puts the line at the top of the bar and 0 at the bottom.
			int alphaY = alphaBar.Y + (int)((255 - memberSelectedColor.A) / 255.0 * (alphaBar.Height - 1));
			g.DrawRectangle(Pens.Black, alphaBar.X - 2, alphaY - 1, alphaBar.Width + 3, 2);
		}

		/// <summary>
		/// A gradient brush's rectangle one pixel larger all round, so the fill shows no wrapped edge.
		/// </summary>
		private static Rectangle Grow(Rectangle area) {
			return Rectangle.Inflate(area, 1, 1);
		}
	}
}
