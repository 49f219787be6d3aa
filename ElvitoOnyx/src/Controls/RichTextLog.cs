using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elvito.Onyx.Controls {
	/// <summary>
	/// A read-only log of coloured lines such as "Server: text". Lines written before the control
	/// has a window are kept.
	/// </summary>
	public class RichTextLog : Elvito.Onyx.BorderedPanel {
		private readonly RichTextBox box = new RichTextBox();

		public RichTextLog() {
			box.ReadOnly = true;
			box.BorderStyle = System.Windows.Forms.BorderStyle.None;
			box.BackColor = SystemColors.Window;
			box.Dock = DockStyle.Fill;
			Controls.Add(box);
		}

		/// <summary>
		/// Appends a line: the entity and a colon in entityColor, then the text in textColor.
		/// </summary>
		public void Write(string entity, Color entityColor, string text, Color textColor) {
			Append(entity + ": ", entityColor, true);
			Append(text, textColor, false);
			ScrollToEnd();
		}

		/// <summary>
		/// Appends a line in red.
		/// </summary>
		public void WriteError(string text) {
			Append(text, Color.Red, true);
			ScrollToEnd();
		}

		private void Append(string text, Color color, bool newLine) {
			if (newLine && box.TextLength > 0)
				text = Environment.NewLine + text;
			// Coloured after it is in: an empty selection's colour does not carry over to new text on Mono.
			int start = box.TextLength;
			box.AppendText(text);
			box.Select(start, box.TextLength - start);
			box.SelectionColor = color;
		}

		private void ScrollToEnd() {
			box.Select(box.TextLength, 0);
			if (box.IsHandleCreated)
				box.ScrollToCaret();
		}
	}
}
