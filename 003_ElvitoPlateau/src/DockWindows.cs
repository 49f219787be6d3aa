using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Elvito.Plateau
{
	/// <summary>
	/// The dock windows of the main form. Each registered window opens at its starting location
	/// when the application launches and gets an entry in the View menu that shows it again.
	/// </summary>
	public sealed class DockWindows
	{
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
		/// order.
		/// </summary>
		internal void Setup()
		{
			PlateauMainForm form = this.Configuration.Window.MainForm;
			foreach (DockWindow window in this.memberItems)
			{
				window.ShowStart();
				if (window.CreateViewMenuItem)
				{
					DockWindow shown = window;
					form.rootView.DropDownItems.Insert(form.rootView.DropDownItems.IndexOf(form.menuHideAll),
						new ToolStripMenuItem(window.Title, window.TabImage, delegate { shown.Show(); }));
				}
			}
		}
	}
}
