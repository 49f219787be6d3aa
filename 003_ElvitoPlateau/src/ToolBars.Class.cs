using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Elvito.Plateau
{
	/// <summary>
	/// The toolbars of the main form. Each registered toolbar is docked at its starting location
	/// when the application launches and gets a checked entry under View, Toolbars that hides and
	/// shows it.
	/// </summary>
	public sealed class ToolBars
	{
		private List<ToolBar> memberItems = new List<ToolBar>();

		internal ToolBars(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
		}

		public PlateauConfiguration Configuration { get; private set; }

		public ToolBar Register(string title, Guid identifier, DockLocation startingLocation)
		{
			ToolBar toolBar = new ToolBar(this.Configuration, title, identifier)
			{
				StartingLocation = startingLocation
			};
			this.memberItems.Add(toolBar);
			return toolBar;
		}

		internal void Setup()
		{
			foreach (ToolBar toolBar in this.memberItems.OrderBy(each => each.DockLine).ThenBy(each => each.DockOffset))
			{
				toolBar.ShowStart();
				if (toolBar.CreateViewMenuItem)
				{
					ToolBar shown = toolBar;
					ToolStripMenuItem item = new ToolStripMenuItem(toolBar.Title) { Checked = true, CheckOnClick = true };
					item.CheckedChanged += delegate
					{
						if (item.Checked)
						{
							shown.Show();
						}
						else
						{
							shown.Hide();
						}
					};
					this.Configuration.Window.MainForm.menuToolbars.DropDownItems.Add(item);
				}
			}
		}
	}
}
