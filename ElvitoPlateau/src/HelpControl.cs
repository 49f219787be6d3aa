using System;
using System.Windows.Forms;

namespace Elvito.Plateau
{
	/// <summary>
	/// The contents of the Help dock window: the names of the help documents that match the last
	/// search. A double click opens the document.
	/// </summary>
	public class HelpControl : UserControl
	{
		private ListBox topics;

		public HelpControl()
		{
			this.topics = new ListBox();
			this.topics.Dock = DockStyle.Fill;
			this.topics.IntegralHeight = false;
			this.topics.DoubleClick += new EventHandler(this.topics_DoubleClick);
			this.Controls.Add(this.topics);
		}

		/// <summary>
		/// The help of the main form; a floating window's form is owned by the main form.
		/// </summary>
		private Help Help
		{
			get
			{
				Form form = this.FindForm();
				return ((PlateauMainForm)(form.Owner ?? form)).Configuration.Help;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.PopulateHelp(string.Empty);
		}

		/// <summary>
		/// Lists the documents whose names contain the search text, ignoring case; all of them
		/// for an empty search.
		/// </summary>
		public void PopulateHelp(string search)
		{
			this.topics.Items.Clear();
			foreach (string key in this.Help.Documents.Keys)
			{
				if (key.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					this.topics.Items.Add(key);
				}
			}
		}

		private void topics_DoubleClick(object sender, EventArgs e)
		{
			if (this.topics.SelectedItem != null)
			{
				this.Help.OpenHelpDocument((string)this.topics.SelectedItem, false);
			}
		}
	}
}
