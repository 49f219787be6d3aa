using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TD.SandDock;

namespace Elvito.Plateau
{
	/// <summary>
	/// The dock windows of the main form. Each registered window opens at its starting location
	/// when the application launches and gets an entry in the View menu that shows it again.
	/// </summary>
	public sealed class DockWindows
	{
		private static readonly ContainerDockLocation[] Areas = {
			ContainerDockLocation.Left, ContainerDockLocation.Right, ContainerDockLocation.Top, ContainerDockLocation.Bottom };

		private List<DockWindow> memberItems = new List<DockWindow>();

		internal DockWindows(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
		}

		public PlateauConfiguration Configuration { get; private set; }

		public DockWindow Register(string title, Guid identifier, Image tabImage, Control control, DockLocation startingLocation)
		{
			DockWindow window = new DockWindow(this.Configuration, title, identifier, tabImage, control)
			{
				StartingLocation = startingLocation
			};
			this.memberItems.Add(window);
			return window;
		}

		/// <summary>
		/// The window registered with that identifier, or null.
		/// </summary>
		public DockWindow FindByIdentifier(Guid identifier)
		{
			return this.memberItems.Find(delegate(DockWindow each) { return each.Identifier == identifier; });
		}

		public void HideAll()
		{
			foreach (DockWindow window in this.memberItems)
			{
				window.Hide();
			}
		}

		public void ShowAll()
		{
			foreach (DockWindow window in this.memberItems)
			{
				window.Show();
			}
		}

		/// <summary>
		/// The View menu entries go between the toolbars and Hide All Windows, in registration
		/// order. A window kept by SaveLayout opens in its saved area, or opens and is closed again,
		/// so that Show puts it back where it starts; the side areas get their saved sizes.
		/// </summary>
		internal void Setup()
		{
			PlateauMainForm form = this.Configuration.Window.MainForm;
			foreach (DockWindow window in this.memberItems)
			{
				string saved = this.Configuration.Settings["Layout/" + window.Identifier];
				if (saved.Length > 0 && saved != "Closed")
				{
					window.StartingLocation = (DockLocation)Enum.Parse(typeof(DockLocation), saved);
				}
				window.ShowStart();
				if (saved == "Closed")
				{
					window.Hide();
				}
				if (window.CreateViewMenuItem)
				{
					form.rootView.DropDownItems.Insert(form.rootView.DropDownItems.IndexOf(form.menuHideAll),
						new ToolStripMenuItem(window.Title, window.TabImage, delegate { window.Show(); }));
				}
			}
			foreach (ContainerDockLocation area in DockWindows.Areas)
			{
				if (this.Configuration.Settings["Layout/" + area].Length > 0)
				{
					this.Configuration.SandDockManager.SetDockSize(area, this.Configuration.Settings.GetInt("Layout/" + area));
				}
			}
		}

		/// <summary>
		/// Keeps in the settings, under each window's Guid, the area it shows in or "Closed", and
		/// the size of each side area.
		/// </summary>
		internal void SaveLayout()
		{
			foreach (DockWindow window in this.memberItems)
			{
				this.Configuration.Settings["Layout/" + window.Identifier] =
					window.DockableWindow.IsOpen ? window.DockableWindow.DockLocation.ToString() : "Closed";
			}
			foreach (ContainerDockLocation area in DockWindows.Areas)
			{
				this.Configuration.Settings.Set("Layout/" + area, this.Configuration.SandDockManager.GetDockSize(area));
			}
		}
	}
}
