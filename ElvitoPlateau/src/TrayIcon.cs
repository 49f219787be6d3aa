/*
 * Wraps the main form's NotifyIcon so callers can set its text, icon and balloon tips, and raises
 * Click when the icon is clicked; a double-click restores the window from the tray. Visibility is
 * shared with Window: while the window sits in the tray the icon stays visible whatever
 * AlwaysShown says.
 */
using System;
using Elvito.Emerald;
using System.Windows.Forms;

namespace Elvito.Plateau
{
	public sealed class TrayIcon
	{
		private bool memberAlwaysShown;

		public event EventHandler Click;

		internal void OnClick()
		{
			if (Click != null)
			{
				Click(this, EventArgs.Empty);
			}
		}

		internal TrayIcon(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
			this.AllowMinimizeToTray = true;
			this.AlwaysShown = false;
		}

		public PlateauConfiguration Configuration
		{
			get;
			private set;
		}

		public bool AllowMinimizeToTray
		{
			get;
			set;
		}

		public bool AlwaysShown
		{
			get
			{
				return this.memberAlwaysShown;
			}
			// While minimized to the tray only the flag is stored, so the icon stays visible;
			// RestoreFromTray reads the flag afterwards to decide whether to hide it.
			set
			{
				this.memberAlwaysShown = value;
				if (this.Configuration.Window.IsMinimizedToTray == false)
				{
					this.Notify.Visible = value;
				}
			}
		}

		public string Text
		{
			get
			{
				return this.Notify.Text;
			}
			set
			{
				this.Notify.Text = value;
			}
		}

		internal NotifyIcon Notify
		{
			get
			{
				return this.Configuration.Window.MainForm.notify;
			}
		}

		public void ShowBalloonTip(string title, string text, ToolTipIcon icon, int timeOut)
		{
			this.Notify.BalloonTipIcon = icon;
			this.Notify.BalloonTipTitle = title;
			this.Notify.BalloonTipText = text;
			this.Notify.ShowBalloonTip(timeOut);
		}

		public void SetIcon(System.Drawing.Icon icon)
		{
			this.Notify.Icon = icon;
		}

		/// <summary>
		/// Icon and text are taken from the configuration only when Unavailable() holds for them,
		/// so values set before Setup are kept.
		/// </summary>
		internal void Setup()
		{
			if (this.Notify.Icon.Unavailable())
			{
				this.Notify.Icon = this.Configuration.ApplicationIcon;
			}

			if (this.Notify.Text.Unavailable())
			{
				this.Text = this.Configuration.Name;
			}

			// Handlers are attached on each call, so calling Setup twice would raise Click twice
			// per click.
			this.Notify.MouseDoubleClick += new MouseEventHandler(Notify_MouseDoubleClick);
			this.Notify.Click += new EventHandler(Notify_Click);
		}

		private void Notify_Click(object sender, EventArgs e)
		{
			OnClick();
		}

		private void Notify_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			this.Configuration.Window.RestoreFromTray();
		}
	}
}
