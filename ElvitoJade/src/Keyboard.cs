using System.Windows.Forms;

namespace Elvito.Jade {
	/// <summary>
	/// State of the keyboard.
	/// </summary>
	public static class Keyboard {
		/// <summary>
		/// True while a Shift key is held down.
		/// </summary>
		public static bool IsAnyShiftKeyPressed {
			get { return (Control.ModifierKeys & Keys.Shift) != 0; }
		}
	}
}
