using System;
using System.Windows.Forms;

namespace Elvito.Jade {
	/// <summary>
	/// Common message boxes. The text is formatted with the arguments only when there are any, so
	/// a text shown as is may hold braces.
	/// </summary>
	public static class MessageBoxes {
		/// <summary>
		/// Shows an OK box with the exclamation icon.
		/// </summary>
		public static void AlertExclamation(string caption, string text, params object[] args) {
			Show(caption, Format(text, args), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Shows an OK box with the information icon.
		/// </summary>
		public static void AlertInformation(string caption, string text, params object[] args) {
			Show(caption, Format(text, args), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Asks a Yes/No question; true when the user answers Yes.
		/// </summary>
		public static bool AskYesNoQuestion(string caption, string text, params object[] args) {
			return Show(caption, Format(text, args), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		/// <summary>
		/// As AskYesNoQuestion, but a text that fails to format is shown unformatted.
		/// </summary>
		public static bool AskYesNoQuestionSafe(string caption, string text, params object[] args) {
			string message = text;
			try {
				message = Format(text, args);
			}
			catch (FormatException) {
			}
			return Show(caption, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		/// <summary>
		/// Tells the user that the feature is not there yet.
		/// </summary>
		public static void NotImplemented() {
			Show("Not Implemented", "This feature is not implemented yet.", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private static string Format(string text, object[] args) {
			return args != null && args.Length > 0 ? string.Format(text, args) : text;
		}

		/// <summary>
		/// Shows the box on the UI thread: a call from a worker thread is passed to the first open form.
		/// </summary>
		private static DialogResult Show(string caption, string text, MessageBoxButtons buttons, MessageBoxIcon icon) {
			Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
			if (owner != null && owner.InvokeRequired)
				return (DialogResult)owner.Invoke(new Func<DialogResult>(() => MessageBox.Show(text, caption, buttons, icon)));
			return MessageBox.Show(text, caption, buttons, icon);
		}
	}
}
