/*
 * Owns the main form, creating it in the constructor, and works with TrayIcon to hide the form
 * into the tray and bring it back. IsMinimizedToTray is the state both sides read: MinimizeToTray
 * sets it, RestoreFromTray clears it, and the AlwaysShown setter checks it. Setup applies the
 * application name, icon and default size to the form.
 */
using System.Windows.Forms;
using System.Drawing;
using Elvito.Jade;

namespace Elvito.Plateau
{
	public sealed class Window
	{
		private bool memberIsMinimizedToTray = false;

		internal Window(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
			this.MainForm = new PlateauMainForm(configuration);
			this.DefaultSize = new Size(480, 350);
		}

		public PlateauConfiguration Configuration
		{
			get;
			private set;
		}

		public PlateauMainForm MainForm
		{
			get;
			private set;
		}

		public Size DefaultSize
		{
			get;
			set;
		}

		public bool IsMinimizedToTray
		{
			get
			{
				return this.memberIsMinimizedToTray;
			}
		}

		public void MinimizeToTray()
		{
			this.Configuration.Window.MainForm.Visible = false;
			this.Configuration.TrayIcon.Notify.Visible = true;
			this.memberIsMinimizedToTray = true;
		}

		/// <summary>
		/// When the window is in the tray, this shows the form and hides the tray icon unless
		/// AlwaysShown is set; in either case the form is then brought to the front.
		/// </summary>
		public void RestoreFromTray()
		{
			if (this.IsMinimizedToTray)
			{
				this.Configuration.Window.MainForm.Visible = true;
				this.Configuration.Window.MainForm.Restore();
				if (this.Configuration.TrayIcon.AlwaysShown == false)
				{
					this.Configuration.TrayIcon.Notify.Visible = false;
				}
				this.memberIsMinimizedToTray = false;
			}

			this.Configuration.Window.Focus();
		}

		/// <summary>
		/// Brings the form forward, gives it focus and activates it, then restores it.
		/// </summary>
		public void Focus()
		{
			this.MainForm.BringToFront();
			this.MainForm.Focus();
			this.MainForm.Activate();
			this.MainForm.Restore();
		}

		internal void Setup()
		{
			this.MainForm.Icon = this.Configuration.ApplicationIcon;
			this.MainForm.Text = this.Configuration.Name;
			// The application name appears in each menu caption only where that caption holds a
			// format placeholder for it.
			this.MainForm.menuRegister.Text = string.Format(this.MainForm.menuRegister.Text, this.Configuration.Name);
			this.MainForm.menuQuit.Text = string.Format(this.MainForm.menuQuit.Text, this.Configuration.Name);
			this.MainForm.menuAbout.Text = string.Format(this.MainForm.menuAbout.Text, this.Configuration.Name);
			// DefaultSize is read only here, so changing it after Setup does not resize the form.
			this.MainForm.Size = this.DefaultSize;
			this.Configuration.Window.MainForm.persister.ProductFolder = this.Configuration.Name;
			this.Configuration.Window.MainForm.persister.SaveFileName = "MainForm.xml";
		}
	}
}
