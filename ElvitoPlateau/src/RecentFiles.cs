/*
 * Wraps the main form's recent-files list, passing capacity, full-path display, handling of
 * invalid items, adding, clearing and enumeration on to it. The constructor's defaults (full
 * paths, capacity 10, allowed) are written straight into that list, so the main form must already
 * exist. Setup must run afterwards, once the configuration name and menus are ready. It sets the
 * save folder and file name, shows or hides the recent-files menu to match Allowed, and then
 * either turns off automatic settings load and save or hooks the list's open event. When an entry
 * is opened, OpeningRecentFile fires first, and the file loads as a document only if no handler
 * set Handled and the configuration isn't standalone.
 */
using System.Collections.Generic;
using Elvito.Onyx;

namespace Elvito.Plateau
{
    public sealed class RecentFiles : IEnumerable<string>
    {
        internal RecentFiles(PlateauConfiguration configuration)
        {
            Configuration = configuration;

            ShowFullPath = true;
            Capacity = 10;

            Allowed = true;
        }
        public event OpeningRecentFileEventHandler OpeningRecentFile;
        private RecentFilesOpeningRecentFileEventArgs OnOpeningRecentFile(string recentFilePath)
        {
            RecentFilesOpeningRecentFileEventArgs e = new RecentFilesOpeningRecentFileEventArgs(recentFilePath);

            if (OpeningRecentFile != null)
            {
                // Sender is passed as null, so subscribers must take the path from the event args.
                OpeningRecentFile(null /* sender */, e);
            }

            // The args are returned so the caller can read Handled once all subscribers have run.
            return e;
        }

        public PlateauConfiguration Configuration { get; private set; }

        public int Capacity
        {
            get
            {
                return Configuration.Window.MainForm.recentFiles.Capacity;
            }
            set
            {
                Configuration.Window.MainForm.recentFiles.Capacity = value;
            }
        }
        public bool ShowFullPath
        {
            get
            {
                return Configuration.Window.MainForm.recentFiles.ShowFullPath;
            }
            set
            {
                Configuration.Window.MainForm.recentFiles.ShowFullPath = value;
            }
        }
        /// <summary>
        /// This plain flag is read only in Setup, so changing it after Setup leaves the menu and
        /// the open handler as they were.
        /// </summary>
        public bool Allowed { get; set; }
        public bool AutoHandleInvalidFiles
        {
            get
            {
                return Configuration.Window.MainForm.recentFiles.AutoHandleInvalidItems;
            }
            set
            {
                Configuration.Window.MainForm.recentFiles.AutoHandleInvalidItems = value;
            }
        }

        public void Add(string recentFile)
        {
            Configuration.Window.MainForm.recentFiles.AddRecentItem(recentFile);
        }
        public void ClearAll()
        {
            Configuration.Window.MainForm.recentFiles.ClearAll();
        }
        internal void Setup()
        {
            Configuration.Window.MainForm.recentFiles.ProductFolder = Configuration.Name;
            Configuration.Window.MainForm.recentFiles.SaveFileName = "RecentFiles.xml";

            // The chained assignment sets both Visible and AllowUserShortcutModification to
            // Allowed.
            Configuration.Menus[InternalMenuItem.RecentFiles].Visible =
                Configuration.Menus[InternalMenuItem.RecentFiles].AllowUserShortcutModification =
                Allowed;

            if (!Allowed)
            {
                Configuration.Window.MainForm.recentFiles.AutoLoadSaveApplicationSettings = false;
            }
            else
            {
                Configuration.Window.MainForm.recentFiles.OpenRecentFile +=
                    new RecentFilesList.OpenRecentFileEventHandler(recentFiles_OpenRecentFile);
            }

            // Separators are refreshed because the recent-files menu's visibility may just have
            // changed.
            Configuration.Menus.RefreshMenuSeparators();
        }

        void recentFiles_OpenRecentFile(object sender, RecentFilesListOpenRecentFileEventArgs e)
        {
            RecentFilesOpeningRecentFileEventArgs openingRecentFile = OnOpeningRecentFile(e.RecentFilePath);

            if (!openingRecentFile.Handled && !Configuration.IsStandalone)
            {
                Configuration.Documents.Load(e.RecentFilePath);
            }
        }

        public delegate void OpeningRecentFileEventHandler(object sender, RecentFilesOpeningRecentFileEventArgs e);

        #region IEnumerable Members

        public IEnumerator<string> GetEnumerator()
        {
            // Enumeration is deferred and reads the live list each time it is walked.
            foreach (string item in Configuration.Window.MainForm.recentFiles)
            {
                yield return item;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
