using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elvito.Onyx {
	/// <summary>
	/// A box that captures the key combination pressed in it and shows it as text, e.g. "Ctrl+Shift+O".
	/// </summary>
	public class ShortcutBox : BorderedPanel {
		private Keys memberShortcut;

		public ShortcutBox() {
			SetStyle(ControlStyles.Selectable, true);
			TabStop = true;
		}

		/// <summary>
		/// Raised whenever Shortcut changes, also when it is set from code.
		/// </summary>
		public event EventHandler ShortcutChanged;

		public Keys Shortcut {
			get { return memberShortcut; }
			set {
				if (memberShortcut == value)
					return;
				memberShortcut = value;
				Invalidate();
				if (ShortcutChanged != null)
					ShortcutChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The keys as text, modifiers first: Control | Shift | O gives "Ctrl+Shift+O", None gives "".
		/// </summary>
		public static string KeysToHumanString(Keys keys) {
			List<string> parts = new List<string>();
			if ((keys & Keys.Control) != 0)
				parts.Add("Ctrl");
			if ((keys & Keys.Shift) != 0)
				parts.Add("Shift");
			if ((keys & Keys.Alt) != 0)
				parts.Add("Alt");
			if ((keys & Keys.KeyCode) != Keys.None)
				parts.Add((keys & Keys.KeyCode).ToString());
			return string.Join("+", parts.ToArray());
		}

		/// <summary>
		/// The reverse of KeysToHumanString; an empty or unknown text gives Keys.None.
		/// </summary>
		public static Keys HumanStringToKeys(string text) {
			Keys keys = Keys.None;
			if (string.IsNullOrEmpty(text))
				return keys;
			foreach (string part in text.Split('+')) {
				Keys key;
				if (part == "Ctrl")
					keys |= Keys.Control;
				else if (part == "Shift")
					keys |= Keys.Shift;
				else if (part == "Alt")
					keys |= Keys.Alt;
				else if (Enum.TryParse(part, out key) && (key & ~Keys.KeyCode) == Keys.None)
					keys |= key;
				else
					return Keys.None;
			}
			return keys;
		}

		protected override bool IsInputKey(Keys keyData) {
			return true;
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			e.Handled = e.SuppressKeyPress = true;
			if (e.KeyCode != Keys.ShiftKey && e.KeyCode != Keys.ControlKey && e.KeyCode != Keys.Menu)
				Shortcut = e.KeyData;
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			Focus();
		}

		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			TextRenderer.DrawText(e.Graphics, KeysToHumanString(memberShortcut), Font, ClientRectangle,
				Enabled ? ForeColor : System.Drawing.SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
			if (Focused)
				ControlPaint.DrawFocusRectangle(e.Graphics, new System.Drawing.Rectangle(2, 2, Width - 4, Height - 4));
		}
	}
}
