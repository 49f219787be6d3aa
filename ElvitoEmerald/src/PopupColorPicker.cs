/*
 * Shows a borderless popup color picker near the mouse cursor and reports the user's choice. Load
 * seeds the hosted control with the constructor's color, places the form through SnapToRectangle,
 * activates it and only then sets loaded. From then on each selection change sets WasPicked and
 * raises Picked, and deactivation closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvito.Emerald {
	public class PopupColorPicker : Form {
		private Color color;

		public Color SelectedColor;
		/// <summary>
		/// Becomes true only for a selection change made after Load finished; the initial seeding
		/// of the control leaves it false.
		/// </summary>
		public bool WasPicked;
		private bool loaded;

		private IContainer components;
		private ColorPickerControl colorPickerControl1;

		public PopupColorPicker(Color color) {
			InitializeComponent();
			this.color = color;
		}

		public event EventHandler Picked;

		protected void OnPicked() {
			if (Picked != null)
				Picked(this, EventArgs.Empty);
		}
		/// <summary>
		/// Closes on losing activation, but only after Load finishes.
		/// </summary>
		protected override void OnDeactivate(EventArgs e) {
			base.OnDeactivate(e);
			if (loaded)
				Close();
		}
		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus(e);
		}

		private void colorPickerControl1_SelectionChanged(object sender, EventArgs e) {
			SelectedColor = colorPickerControl1.SelectedColor;
			if (loaded) {
				WasPicked = true;
				OnPicked();
			}
		}
		private void PopupColorPicker_Load(object sender, EventArgs e) {
			// Applied while loaded is still false, so the resulting SelectionChanged copies
			// SelectedColor without setting WasPicked or raising Picked.
			colorPickerControl1.SelectedColor = color;

			Rectangle mouse, work, loc;
			Point cursor = Cursor.Position;
			// The form's size with its top-left corner at the cursor; this rectangle chooses the
			// screen whose working area is passed to SnapToRectangle.
			mouse = new Rectangle(cursor.X, cursor.Y, Width, Height);
			work = Screen.GetWorkingArea(mouse);
			loc = RectangleExtensions.SnapToRectangle(work,mouse);
			Left = loc.X;
			Top = loc.Y;

			// loaded is set only after Activate, so a deactivation during loading does not close
			// the form.
			Activate();
			loaded = true;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			colorPickerControl1 = new ColorPickerControl();
			SuspendLayout();
			colorPickerControl1.BackColor = Color.Transparent;
			colorPickerControl1.Location = new Point(0, 0);
			colorPickerControl1.Name = "colorPickerControl1";
			colorPickerControl1.Padding = new Padding(3, 3, 0, 0);
			colorPickerControl1.SelectedColor = Color.FromArgb(250, 235, 215);
			colorPickerControl1.Size = new Size(508, 241);
			colorPickerControl1.TabIndex = 0;
			colorPickerControl1.SelectionChanged += new EventHandler(colorPickerControl1_SelectionChanged);
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(507, 241);
			Controls.Add(colorPickerControl1);
			FormBorderStyle = FormBorderStyle.None;
			Name = "PopupColorPicker";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = "Color Picker";
			Load += new EventHandler(PopupColorPicker_Load);
			ResumeLayout(false);
		}
	}
}
