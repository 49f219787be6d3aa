using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Elvito.Jade;

namespace Elvito.Plateau
{
	/// <summary>
	/// The root of the application shell. The constructor builds the main form and every part, so
	/// the host can set them up before it calls Launch, which starts the application.
	/// </summary>
	public sealed class PlateauConfiguration
	{
		/// <summary>
		/// The order matters: the main form comes first, since the menus, tray icon and recent
		/// files work through it. Name and ApplicationIcon are set by the caller afterwards, so
		/// nothing here reads them.
		/// </summary>
		public PlateauConfiguration()
		{
			this.Window = new Window(this);
			this.Settings = new Settings(this);
			this.Menus = new Menus(this);
			this.TrayIcon = new TrayIcon(this);
			this.RecentFiles = new RecentFiles(this);
			this.About = new About(this);
			this.Help = new Help(this);
			this.Tips = new Tips(this);
			this.Documents = new Documents(this);
			this.DockWindows = new DockWindows(this);
			this.ToolBars = new ToolBars(this);
			this.StatusBar = new StatusBar(this);
			this.Registration = new Registration(this);
			this.Exceptions = new Exceptions(this);
			this.SplashScreen = new SplashScreen(this);
			this.Options = new Options(this);
			this.AllowPrint = true;
			this.AllowFileHandling = true;
		}

		/// <summary>
		/// Raised by File, Print.
		/// </summary>
		public event EventHandler Print;

		/// <summary>
		/// Raised by File, Page Setup.
		/// </summary>
		public event EventHandler PrintSetup;

		/// <summary>
		/// Raised by File, Print Preview.
		/// </summary>
		public event EventHandler PrintPreview;

		/// <summary>
		/// The application name: the window title, the settings folder and the menu captions.
		/// </summary>
		public string Name { get; set; }

		public Icon ApplicationIcon { get; set; }

		public Window Window { get; private set; }

		public Settings Settings { get; private set; }

		public Menus Menus { get; private set; }

		public TrayIcon TrayIcon { get; private set; }

		public RecentFiles RecentFiles { get; private set; }

		public About About { get; private set; }

		public Help Help { get; private set; }

		public Tips Tips { get; private set; }

		public Documents Documents { get; private set; }

		public DockWindows DockWindows { get; private set; }

		public ToolBars ToolBars { get; private set; }

		public StatusBar StatusBar { get; private set; }

		public Registration Registration { get; private set; }

		public Exceptions Exceptions { get; private set; }

		public SplashScreen SplashScreen { get; private set; }

		public Options Options { get; private set; }

		public UserInterfaceStyle Style { get; set; }

		public PlateauApplicationType ApplicationType { get; set; }

		/// <summary>
		/// When false, Launch hides and disables the print items of the File menu.
		/// </summary>
		public bool AllowPrint { get; set; }

		/// <summary>
		/// When false, Launch hides and disables the file items of the File menu, and documents are
		/// never opened from files.
		/// </summary>
		public bool AllowFileHandling { get; set; }

		/// <summary>
		/// True when one control replaces the docked workspace; help and recent files then never
		/// open documents.
		/// </summary>
		public bool IsStandalone { get; private set; }

		internal TD.SandDock.SandDockManager SandDockManager
		{
			get { return this.Window.MainForm.sandDockManager; }
		}

		internal TD.SandBar.SandBarManager SandBarManager
		{
			get { return this.Window.MainForm.sandBarManager; }
		}

		/// <summary>
		/// Shortcuts and settings live in the application's folder under the user's application
		/// data; the default help file in the help folder beside the program.
		/// </summary>
		public string GetPath(ApplicationLocations location)
		{
			switch (location)
			{
				case ApplicationLocations.Shortcuts:
					return Paths.EnsureAppDataPath(this.Name, "Shortcuts.xml");
				case ApplicationLocations.GeneralSettings:
					return Paths.EnsureAppDataPath(this.Name, "Settings.xml");
				default:
					return Path.Combine(Path.Combine(Application.StartupPath, this.Help.Folder), "Help.xml");
			}
		}

		/// <summary>
		/// The application icon drawn at that size, or null without an icon.
		/// </summary>
		public Image GetApplicationImage(Size size)
		{
			if (this.ApplicationIcon == null)
			{
				return null;
			}
			return new Icon(this.ApplicationIcon, size).ToBitmap();
		}

		public void ShowAbout()
		{
			using (AboutForm form = new AboutForm(this))
			{
				form.ShowDialog(this.Window.MainForm);
			}
		}

		public void ShowOptions()
		{
			this.ShowOptions(null);
		}

		/// <summary>
		/// Opens the Options dialog on the Keyboard page.
		/// </summary>
		public void ShowKeyboardShortcuts()
		{
			this.ShowOptions("Keyboard");
		}

		private void ShowOptions(string selectedTab)
		{
			using (OptionsForm form = new OptionsForm(this, selectedTab))
			{
				form.ShowDialog(this.Window.MainForm);
			}
		}

		internal void OnPrint()
		{
			if (this.AllowPrint && this.Print != null)
			{
				this.Print(this, EventArgs.Empty);
			}
		}

		internal void OnPrintSetup()
		{
			if (this.AllowPrint && this.PrintSetup != null)
			{
				this.PrintSetup(this, EventArgs.Empty);
			}
		}

		internal void OnPrintPreview()
		{
			if (this.AllowPrint && this.PrintPreview != null)
			{
				this.PrintPreview(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The arguments of a second launch: the files among them are opened.
		/// </summary>
		internal void OnSingleInstanceCommandLine(string[] args)
		{
			this.OpenFiles(args);
		}

		internal void OnStartupPresentContent()
		{
			if (this.Help.Allowed && this.Settings.ShowHelpBrowserOnStart)
			{
				this.Help.Show();
			}
		}

		/// <summary>
		/// The dock windows and toolbars keep their layout in the settings, which Launch loads
		/// before it sets them up.
		/// </summary>
		internal void SaveLayout()
		{
			this.DockWindows.SaveLayout();
			this.ToolBars.SaveLayout();
			this.Settings.Save();
		}

		/// <summary>
		/// Sets every part up, opens the files named in the arguments and runs the main form;
		/// returns when it has closed.
		/// </summary>
		public void Launch(string[] args)
		{
			ThreadExceptionEventHandler handler = delegate(object sender, ThreadExceptionEventArgs e)
			{
				this.Exceptions.Handle(e.Exception);
			};
			Application.ThreadException += handler;

			this.Settings.Load();
			if (this.SplashScreen.Allowed && this.Settings.ShowSplashScreen)
			{
				this.SplashScreen.Show();
			}

			this.Window.Setup();
			this.Menus.Setup();
			this.About.Setup();
			this.Help.Setup();
			this.Tips.Setup();
			this.TrayIcon.Setup();
			this.RecentFiles.Setup();
			this.Registration.Setup();
			if (!this.AllowFileHandling)
			{
				this.HideMenuItems(InternalMenuItem.NewFile, InternalMenuItem.OpenFile, InternalMenuItem.CloseFile,
					InternalMenuItem.CloseAllFiles, InternalMenuItem.CloseAllBrowsers, InternalMenuItem.SaveFile,
					InternalMenuItem.SaveFileAs, InternalMenuItem.SaveAllFiles);
			}
			if (!this.AllowPrint)
			{
				this.HideMenuItems(InternalMenuItem.PageSetup, InternalMenuItem.PrintPreview, InternalMenuItem.Print);
			}
			// A hidden item's shortcut still fires on Mono, so every hidden built-in item is
			// disabled as well.
			foreach (InternalMenuItem each in Enum.GetValues(typeof(InternalMenuItem)))
			{
				if (!this.Menus[each].Visible)
				{
					this.Menus[each].Enabled = false;
				}
			}
			this.Menus.RefreshMenuSeparators();
			this.ToolBars.Setup();
			this.DockWindows.Setup();
			this.OpenFiles(args);

			Application.Run(this.Window.MainForm);
			Application.ThreadException -= handler;
		}

		private void HideMenuItems(params InternalMenuItem[] items)
		{
			foreach (InternalMenuItem each in items)
			{
				this.Menus[each].AllowUserShortcutModification = false;
				this.Menus[each].Visible = false;
			}
		}

		private void OpenFiles(string[] args)
		{
			foreach (string each in args)
			{
				if (File.Exists(each))
				{
					this.Documents.Load(each);
				}
			}
		}
	}
}
