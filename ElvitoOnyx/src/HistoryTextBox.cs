using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elvito.Onyx {
	/// <summary>
	/// A text box for entering messages: Enter raises MessageEntered with the text and clears the
	/// box; Up and Down walk back and forth through the messages entered before.
	/// </summary>
	public class HistoryTextBox : TextBox {
		public class HistoryTextBoxMessageEnteredEventArgs : EventArgs {
			public HistoryTextBoxMessageEnteredEventArgs(string text) {
				Text = text;
			}

			public string Text { get; private set; }
		}

		private readonly List<string> history = new List<string>();
		private int historyIndex;

		public event EventHandler<HistoryTextBoxMessageEnteredEventArgs> MessageEntered;

		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Enter) {
				e.Handled = e.SuppressKeyPress = true;
				string text = Text;
				if (text.Length == 0)
					return;
				history.Add(text);
				historyIndex = history.Count;
				Clear();
				if (MessageEntered != null)
					MessageEntered(this, new HistoryTextBoxMessageEnteredEventArgs(text));
			}
			else if (e.KeyCode == Keys.Up && historyIndex > 0)
				ShowHistory(historyIndex - 1, e);
			else if (e.KeyCode == Keys.Down && historyIndex < history.Count)
				ShowHistory(historyIndex + 1, e);
		}

		/// <summary>
		/// Shows the entry at the index; one past the last entry is an empty box.
		/// </summary>
		private void ShowHistory(int index, KeyEventArgs e) {
			historyIndex = index;
			Text = index < history.Count ? history[index] : "";
			SelectionStart = Text.Length;
			e.Handled = true;
		}
	}
}
