using System;
using System.IO;
using System.Windows.Forms;
using Elvito.Jade;

namespace Elvito.Plateau
{
    /// <summary>
    /// Gets or sets properties related to the built-in documentation system
    /// for an application.
    /// </summary>
    public sealed class Help
    {
        /// <summary>
        /// Constructs the <see cref="Help"/> class.
        /// </summary>
        /// <param name="configuration">The current application's configuration
        /// object.</param>
        public Help(PlateauConfiguration configuration)
        {
            Configuration = configuration;
            Folder = "Help";
            Allowed = true;
            AllowQuickSearch = true;
            // Document keys are the names shown in the help tree, and values are file paths or web
            // addresses. Registering the same key again replaces the earlier path.
            Documents = new SerializableDictionary<string, string>();
            SearchBoxQueryText = "Type here to search help";
        }


        /// <summary>
        /// Gets the <see cref="PlateauConfiguration"/>
        /// object for the current application.
        /// </summary>
        public PlateauConfiguration Configuration { get; private set; }


        /// <summary>
        /// Gets a document associated with the specified key.
        /// </summary>
        public string this[string key]
        {
            get
            {
                // A key that is not registered gives null rather than throwing. OpenHelpDocument
                // depends on this when it checks for an unavailable value.
                if (!Documents.ContainsKey(key))
                    return null;
                return Documents[key];
            }
            set { Documents[key] = value; }
        }

        /// <summary>
        /// Gets or sets the path relative to the application folder
        /// containing the HTML documentation files.
        /// </summary>
        public string Folder { get; set; }

        /// <summary>
        /// Gets or sets whether an integrated help system
        /// (web-browser based) is allowed.
        /// </summary>
        public bool Allowed { get; set; }

        /// <summary>
        /// Gets or sets whether the quick help dropdown field
        /// should be allowed to exist in the menu.
        /// </summary>
        public bool AllowQuickSearch { get; set; }

        /// <summary>
        /// Gets or sets the collection of all resources contained
        /// in the help system.
        /// </summary>
        internal SerializableDictionary<string, string> Documents { get; set; }

        /// <summary>
        /// Gets or sets the main docking window object.
        /// </summary>
        internal DockWindow DockWindow { get; set; }

        /// <summary>
        /// Gets or sets the query text that is displayed when the
        /// user hovers their mouse over the quick help search field.
        /// </summary>
        public string SearchBoxQueryText { get; set; }

        #region Functions

        /// <summary>
        /// Saves help configuration to a file.
        /// </summary>
        /// <param name="fileName">The path to the file to save.</param>
        public void Save(string fileName)
        {
            Serialize.SerializeToXmlFile(fileName, Documents);
        }

        /// <summary>
        /// Loads help configuration from a file.
        /// </summary>
        /// <param name="path">The path to the file to load.</param>
        public void Load(string path)
        {
            // An unreadable file, or an empty result, leaves the current documents as they were.
            // Loaded entries are merged in and overwrite any matching keys.
            if (!Paths.CheckFileCanRead(path))
                return;
            SerializableDictionary<string, string> loaded =
                Serialize.DeserializeFromXmlFile<SerializableDictionary<string, string>>(path);
            if (!loaded.Available())
                return;
            foreach (var map in loaded)
                Documents[map.Key] = map.Value;
            return;
        }

        /// <summary>
        /// Registers a new help document to the available help
        /// documentation list.
        /// </summary>
        /// <param name="treePath">The name to display in the help
        /// documentation tree.</param>
        /// <param name="filePath">The path to the HTML file relative to
        /// the application folder. Note that this can also be an absolute
        /// path to a web address.</param>
        public void AddDocument(string treePath, string filePath)
        {
            Documents[treePath] = filePath;
        }

        /// <summary>
        /// Un-registers a help document from the available
        /// help documentation list.
        /// </summary>
        /// <param name="treePath">The name displayed in the help
        /// documentation tree to remove.</param>
        public void RemoveDocument(string treePath)
        {
            if (!Documents.ContainsKey(treePath))
                return;
            Documents.Remove(treePath);
            return;
        }

        /// <summary>
        /// Opens a help document registered with the integrated help system
        /// for viewing and displays the window.
        /// </summary>
        /// <param name="key">The key associated with the help document.</param>
        /// <param name="forceInNewWindow">If true the application is forced to display the topic 
        /// in a new separate browser window. If false, it displays the topic in the integrated 
        /// help viewer.</param>
        /// <returns>Whether the help document was successfully shown.</returns>
        public bool OpenHelpDocument(string key, bool forceInNewWindow)
        {
            if (key.Unavailable())
                return false;
            string value = this[key];
            if (value.Unavailable())
                return false;
            // Build a URL.
            if (!value.IsWebAddress())
                value = "file:///" + Path.Combine(Application.StartupPath, Path.Combine(Folder, value));
            // Standalone, always use external window.
            if (Configuration.IsStandalone || forceInNewWindow)
            {
                Miscellaneous.GotoWebsite(value);
                return true;
            }
            // Open a document in the integrated viewer.
            Configuration.Documents.AddBrowser(value, false, true, Guid.NewGuid(), "Help", null);
            return true;
        }

        /// <summary>
        /// Shows the help viewer docking window.
        /// </summary>
        public void Show()
        {
            // This Guid must match the one registered in Setup. If help is not allowed, nothing is
            // registered, the window is not found, and nothing is shown.
            DockWindow window = Configuration.DockWindows.FindByIdentifier(new Guid("76C258D2-333B-4dea-BF8F-E861451948BD"));
            if (window != null)
                window.Show();
        }

        /// <summary>
        /// Runs a search query on the help database.
        /// </summary>
        /// <param name="search">The search query to run.</param>
        public void Search(string search)
        {
            // Search can only run after Setup has registered the dock window, and only while help
            // is allowed.
            if (!Allowed || DockWindow.Unavailable())
                throw new ApplicationException("The application is not configured to support " +
                    "help. Search cannot be run.");

            // This assumes the HelpControl is the first control in the dockable window, which is
            // how Setup registers it.
            HelpControl control = DockWindow.DockableWindow.Controls[0] as HelpControl;
            control.PopulateHelp(search);
        }

        #endregion

        #region Internal Functions

        /// <summary>
        /// Sets up the help object. Disables it if it is not allowed or
        /// sets it up for use and initializes it.
        /// </summary>
        internal void Setup()
        {
            if (Allowed)
            {
                // Registering the window is what makes Show and Search work. The Guid here is the
                // same one that Show looks up.
                DockWindow = Configuration.DockWindows.Register("Help",
                    new Guid("76C258D2-333B-4dea-BF8F-E861451948BD"), Properties.Resources.Help,
                    new HelpControl(), DockLocation.Right);
            }
            else
            {
                Configuration.Menus[InternalMenuItem.Help].AllowUserShortcutModification = false;
                Configuration.Menus[InternalMenuItem.Help].Visible = false;
                // The help separator is hidden only when no host menu items remain in the help
                // section. It stays visible if the host added its own entries there.
                if (Configuration.Menus.CountMenus(MenuItemLocation.HelpOpenHelpSectionBottom,
                    MenuItemLocation.HelpOpenHelpSectionTop) == 0)
                    Configuration.Window.MainForm.separatorHelp.Visible = false;
            }

            // Try loading help from the default path.
            string defaultHelp = Configuration.GetPath(
                ApplicationLocations.DefaultHelpFile);
            // The default help file is loaded whether or not help is allowed, so the document list
            // is filled either way.
            if (Paths.CheckFileCanRead(defaultHelp))
                Load(defaultHelp);

            // Set up quick help field. Only display it if quick help is enabled.
            ToolStripComboBox box = Configuration.Window.MainForm.menuBarSearch;
            // The box starts hidden, and the focus handlers are attached only when it is shown.
            // This keeps the placeholder text logic off a hidden box.
            box.Visible = false;
            if (AllowQuickSearch && Allowed)
            {
                box.Visible = true;
                box.Text = SearchBoxQueryText;
                box.KeyPress += box_KeyPress;
                box.GotFocus += box_GotFocus;
                box.LostFocus += box_LostFocus;
            }
        }

        private void box_LostFocus(object sender, EventArgs e)
        {
            ToolStripComboBox box = sender as ToolStripComboBox;
            // An empty box gets the placeholder text back when it loses focus. The GotFocus
            // handler clears that same text again, which is why SearchBoxQueryText must not change
            // once Setup has run.
            if (box.Text == String.Empty)
                box.Text = SearchBoxQueryText;
            return;
        }

        private void box_GotFocus(object sender, EventArgs e)
        {
            ToolStripComboBox box = sender as ToolStripComboBox;
            if (box.Text == SearchBoxQueryText)
                box.Text = String.Empty;
            return;
        }

        private void box_KeyPress(object sender, KeyPressEventArgs e)
        {
            ToolStripComboBox box = sender as ToolStripComboBox;
            // Enter shows the help window before running the search, and marks the key as handled.
            // Each search text is added to the drop-down history, including repeats.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                Show();
                Search(box.Text);
                box.Items.Add(box.Text);
            }
            return;
        }

        #endregion
    }
}
