/*
 * Shows a caller-supplied account list in an embedded collection editor, binding it on load;
 * clicking OK simply closes the form.
 */
using System;
using Elvito.Diamond;
using System.Collections.Generic;
using System.Windows.Forms;
using Elvito.Emerald;

namespace PixelArtWhiteboard
{
	public partial class FormEditAccounts : Form
	{
		List<Account> accounts;

		public FormEditAccounts(List<Account> accounts )
		{
			InitializeComponent();

			this.accounts = accounts;
		}

		void footer_OkClicked(object sender, EventArgs e)
		{
			this.Close();
		}

		void FormEditAccounts_Load(object sender, EventArgs e)
		{
			editor.SelectedCollection = accounts;
			// With no AcceptButton, pressing Enter activates no form button.
			this.AcceptButton = null;
		}
	}
}
