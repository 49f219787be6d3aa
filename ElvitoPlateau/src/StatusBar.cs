using System.Collections.Generic;
using System.Windows.Forms;

namespace Elvito.Plateau
{
	/// <summary>
	/// The status strip of the main form, shared by the document tabs.
	/// </summary>
	public sealed class StatusBar
	{
		internal StatusBar(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
		}

		public PlateauConfiguration Configuration { get; private set; }

		/// <summary>
		/// Replaces the items of the status strip with these.
		/// </summary>
		public void SetStatusItems(List<ToolStripItem> items)
		{
			StatusStrip strip = this.Configuration.Window.MainForm.statusStrip;
			strip.Items.Clear();
			strip.Items.AddRange(items.ToArray());
		}

		/// <summary>
		/// Puts the plain "Idle..." status back.
		/// </summary>
		public void ResetStatusBar()
		{
			PlateauMainForm form = this.Configuration.Window.MainForm;
			form.statusStrip.Items.Clear();
			form.simpleStatus.Text = "Idle...";
			form.statusStrip.Items.Add(form.simpleStatus);
		}
	}
}
