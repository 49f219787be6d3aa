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

		/// <summary>
		/// A toolbar that SaveLayout kept as hidden in its dock is hidden again, with its View entry
		/// unchecked.
		/// </summary>
		internal void Setup()
		{
			foreach (ToolBar toolBar in this.memberItems.OrderBy(each => each.DockLine).ThenBy(each => each.DockOffset))
			{
				toolBar.ShowStart();
				if (this.Configuration.Settings["Layout/" + ((TD.SandBar.ToolBarContainer)toolBar.SandBarToolBar.Parent).Guid]
					.Contains(toolBar.Identifier.ToString()))
				{
					toolBar.Hide();
				}
				if (toolBar.CreateViewMenuItem)
				{
					ToolStripMenuItem item = new ToolStripMenuItem(toolBar.Title) { Checked = toolBar.SandBarToolBar.Shown, CheckOnClick = true };
					item.CheckedChanged += delegate
					{
						if (item.Checked)
						{
							toolBar.Show();
						}
						else
						{
							toolBar.Hide();
						}
					};
					this.Configuration.Window.MainForm.menuToolbars.DropDownItems.Add(item);
				}
			}
		}

		/// <summary>
		/// Keeps in the settings, under each toolbar dock's Guid, the Guids of the toolbars hidden
		/// in it.
		/// </summary>
		internal void SaveLayout()
		{
			PlateauMainForm form = this.Configuration.Window.MainForm;
			foreach (TD.SandBar.ToolBarContainer dock in new TD.SandBar.ToolBarContainer[] {
				form.topSandBarDock, form.bottomSandBarDock, form.leftSandBarDock, form.rightSandBarDock })
			{
				this.Configuration.Settings["Layout/" + dock.Guid] = string.Join(",",
					dock.Controls.Cast<TD.SandBar.ToolBar>().Where(each => !each.Shown).Select(each => each.Guid.ToString()));
			}
		}
	}
}
