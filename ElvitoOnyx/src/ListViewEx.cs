using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elvito.Onyx {
	/// <summary>
	/// A ListView with selection helpers, sorting by column header clicks and a Delete key event.
	/// </summary>
	public class ListViewEx : ListView {
		private readonly ColumnSorter sorter = new ColumnSorter();
		private bool memberAutoSort;

		public ListViewEx() {
			ColumnDetails = new List<ColumnHeaderDetails>();
		}

		/// <summary>
		/// Raised when Delete is pressed with an item selected; the item is not removed here.
		/// </summary>
		public event EventHandler ItemDeleted;

		public bool HasSelection {
			get { return SelectedItems.Count > 0; }
		}

		/// <summary>
		/// The first selected item, null when nothing is selected.
		/// </summary>
		public ListViewItem FirstSelectedItem {
			get { return HasSelection ? SelectedItems[0] : null; }
		}

		/// <summary>
		/// The Tag of the first selected item, default(T) when nothing is selected.
		/// </summary>
		public T SelectedTag<T>() {
			return HasSelection ? (T)FirstSelectedItem.Tag : default(T);
		}

		/// <summary>
		/// Sort details per column, from the designer.
		/// </summary>
		public List<ColumnHeaderDetails> ColumnDetails { get; private set; }

		/// <summary>
		/// When true, a click on a column header sorts by that column (a second click reverses the
		/// order) and Sort() applies the current column and order.
		/// </summary>
		public bool AutoSort {
			get { return memberAutoSort; }
			set {
				memberAutoSort = value;
				ListViewItemSorter = value ? sorter : null;
			}
		}

		protected override void OnColumnClick(ColumnClickEventArgs e) {
			base.OnColumnClick(e);
			if (!memberAutoSort)
				return;
			sorter.Descending = e.Column == sorter.Column && !sorter.Descending;
			sorter.Column = e.Column;
			Sort();
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Delete && HasSelection && ItemDeleted != null)
				ItemDeleted(this, EventArgs.Empty);
		}

		/// <summary>
		/// Compares two rows by the text of one column.
		/// </summary>
		private class ColumnSorter : IComparer {
			public int Column;
			public bool Descending;

			public int Compare(object x, object y) {
				int result = string.Compare(Text((ListViewItem)x), Text((ListViewItem)y), StringComparison.CurrentCultureIgnoreCase);
				return Descending ? -result : result;
			}

			private string Text(ListViewItem item) {
				return Column < item.SubItems.Count ? item.SubItems[Column].Text : "";
			}
		}
	}
}
