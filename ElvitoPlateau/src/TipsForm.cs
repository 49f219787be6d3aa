/*
 * Shows the configuration's tips one at a time through a single index that starts at zero. The
 * constructor builds the controls, then takes the title, the Help button's visibility and the
 * checkbox state from the configuration, and shows the first tip. Previous and Next move the index
 * by one and redraw, and the checkbox writes straight back to the settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elvito.Plateau
{
	/// <summary>
	/// The tip of the day dialog: one tip at a time, with Previous and Next, the "Show tips on
	/// startup" setting, and Help when the application allows it.
	/// </summary>
	public class TipsForm : Form
	{
		private Label tipText;
		private CheckBox showOnStartup;
		private Button help;
		private Button previous;
		private Button next;
		private Button close;

		private int index;

		private void InitializeComponent()
		{
			this.tipText = new System.Windows.Forms.Label();
			this.showOnStartup = new System.Windows.Forms.CheckBox();
			this.help = new System.Windows.Forms.Button();
			this.previous = new System.Windows.Forms.Button();
			this.next = new System.Windows.Forms.Button();
			this.close = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tipText
			// 
			this.tipText.BackColor = System.Drawing.SystemColors.Window;
			this.tipText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tipText.Location = new System.Drawing.Point(12, 12);
			this.tipText.Name = "tipText";
			this.tipText.Padding = new System.Windows.Forms.Padding(6);
			this.tipText.Size = new System.Drawing.Size(376, 150);
			this.tipText.TabIndex = 0;
			// 
			// showOnStartup
			// 
			this.showOnStartup.AutoSize = true;
			this.showOnStartup.Location = new System.Drawing.Point(12, 172);
			this.showOnStartup.Name = "showOnStartup";
			this.showOnStartup.TabIndex = 1;
			this.showOnStartup.Text = "&Show tips on startup";
			this.showOnStartup.CheckedChanged += new System.EventHandler(this.showOnStartup_CheckedChanged);
			// 
			// help
			// 
			this.help.Location = new System.Drawing.Point(12, 200);
			this.help.Name = "help";
			this.help.Size = new System.Drawing.Size(75, 23);
			this.help.TabIndex = 2;
			this.help.Text = "&Help";
			this.help.Click += new System.EventHandler(this.help_Click);
			// 
			// previous
			// 
			this.previous.Location = new System.Drawing.Point(151, 200);
			this.previous.Name = "previous";
			this.previous.Size = new System.Drawing.Size(75, 23);
			this.previous.TabIndex = 3;
			this.previous.Text = "&Previous";
			this.previous.Click += new System.EventHandler(this.previous_Click);
			// 
			// next
			// 
			this.next.Location = new System.Drawing.Point(232, 200);
			this.next.Name = "next";
			this.next.Size = new System.Drawing.Size(75, 23);
			this.next.TabIndex = 4;
			this.next.Text = "&Next";
			this.next.Click += new System.EventHandler(this.next_Click);
			// 
			// close
			// 
			this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.close.Location = new System.Drawing.Point(313, 200);
			this.close.Name = "close";
			this.close.Size = new System.Drawing.Size(75, 23);
			this.close.TabIndex = 5;
			this.close.Text = "&Close";
			this.close.Click += new System.EventHandler(this.close_Click);
			// 
			// TipsForm
			// 
			this.AcceptButton = this.next;
			this.CancelButton = this.close;
			this.ClientSize = new System.Drawing.Size(400, 235);
			this.Controls.Add(this.tipText);
			this.Controls.Add(this.showOnStartup);
			this.Controls.Add(this.help);
			this.Controls.Add(this.previous);
			this.Controls.Add(this.next);
			this.Controls.Add(this.close);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TipsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public TipsForm(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;

			InitializeComponent();

			this.Text = configuration.Tips.Name;
			this.help.Visible = configuration.Tips.ShowHelpButton;
			// The CheckedChanged handler is already wired by InitializeComponent, so this
			// assignment writes the same value back to the settings.
			this.showOnStartup.Checked = configuration.Settings.ShowTipsOnStartup;
			this.ShowTip();
		}

		public PlateauConfiguration Configuration { get; private set; }

		/// <summary>
		/// Shows the tip at index; Previous and Next are enabled only where there is a tip to go
		/// to.
		/// </summary>
		private void ShowTip()
		{
			int count = this.Configuration.Tips.Items.Count;
			// With three tips, index 0 disables Previous and index 2 disables Next. With no tips,
			// both are disabled and the text is empty, so the indexer is never reached.
			this.tipText.Text = count > 0 ? this.Configuration.Tips[this.index] : string.Empty;
			this.previous.Enabled = this.index > 0;
			this.next.Enabled = this.index < count - 1;
		}

		private void showOnStartup_CheckedChanged(object sender, EventArgs e)
		{
			this.Configuration.Settings.ShowTipsOnStartup = this.showOnStartup.Checked;
		}

		private void help_Click(object sender, EventArgs e)
		{
			this.Configuration.Tips.OnRequestHelp();
		}

		private void previous_Click(object sender, EventArgs e)
		{
			this.index--;
			this.ShowTip();
		}

		private void next_Click(object sender, EventArgs e)
		{
			this.index++;
			this.ShowTip();
		}

		private void close_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
