#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;

using Elvito.Jade;

#endregion

namespace Elvito.Plateau
{
    /// <summary>
    /// Describes an item added to the menu bar by a ToolInterface.
    /// </summary>
    [Serializable]
    public class MenuItem
    {
        /// <summary>
        /// Keys.None means no original shortcut has been recorded. This value is kept separately
        /// from Shortcut, so the current shortcut can change while the original is still known.
        /// </summary>
        Keys memberOriginalShortcut = Keys.None;
        bool memberVisible = true;

        /// <summary>
        /// Construction is internal, so tools receive MenuItem instances from this assembly. Every
        /// wrapper property below passes straight through to item, so item must not be null.
        /// </summary>
        internal MenuItem (ToolStripMenuItem item, MenuItemLocation location,
            int sortOrder)
        {
            // SortOrder is fixed here and has only a private setter afterwards.
            MenuItemLocation = location;
            MenuStripItem = item;
            SortOrder = sortOrder;

            // Allow the user to change the shortcut by default.
            AllowUserShortcutModification = true;
        }

        /// <summary>
        /// Gets or sets the location within the menu that a menu item will be
        /// added.
        /// </summary>
        [XmlIgnore]
        public MenuItemLocation MenuItemLocation {
            get;
            internal set;
        }

        /// <summary>
        /// The <see cref="ToolStripMenuItem"/> associated with this
        /// <see cref="MenuItem"/>.
        /// </summary>
        [XmlIgnore]
        public ToolStripMenuItem MenuStripItem {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the text for the menu item.
        /// </summary>
        [XmlIgnore]
        public string Text {
            get {
                return MenuStripItem.Text;
            }
            set {
                MenuStripItem.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the image associated with the menu item.
        /// </summary>
        [XmlIgnore]
        public Image Image {
            get {
                return MenuStripItem.Image;
            }
            set {
                MenuStripItem.Image = value;
            }
        }

        /// <summary>
        /// Gets or sets the shortcut for the menu item.
        /// </summary>
        public Keys Shortcut {
            get {
                return MenuStripItem.ShortcutKeys;
            }
            set {
                // A shortcut that ToolStripMenuItem does not accept makes ShortcutKeys throw. The
                // exception is swallowed and the previous shortcut stays in place, because this
                // setter is also reached when saved settings are re-applied.
                try {
                    MenuStripItem.ShortcutKeys = value;
                } catch (Exception) {
                    // Don't allow this to come out of here if it's buggered up
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the menu item should be
        /// visible.
        /// </summary>
        [XmlIgnore]
        public bool Visible {
            get {
                return memberVisible;
            }
            set {
                // The requested visibility is kept in its own field and not read back from
                // MenuStripItem.Visible. The ToolStripItem getter returns false while the item's
                // parent menu is not shown, so it would give the wrong answer.
                memberVisible = value;

                MenuStripItem.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is enabled.
        /// </summary>
        [XmlIgnore]
        public bool Enabled {
            get {
                return MenuStripItem.Enabled;
            }
            set {
                MenuStripItem.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a numeric value constituting the ordering of this item
        /// in the menu.
        /// </summary>
        [XmlIgnore]
        internal int SortOrder {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a string constituting the unique name (identifier) for
        /// this <see cref="ToolStripMenuItem"/>.
        /// </summary>
        [XmlIgnore]
        public string Name {
            get {
                return MenuStripItem.Name;
            }
            set {
                MenuStripItem.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the handler to be launched when the menu item is
        /// clicked.
        /// </summary>
        [XmlIgnore]
        public EventHandler ClickHandler {
            get {
                return (EventHandler) Miscellaneous.GetSingleEventHandler
                    (MenuStripItem, "Click");
            }
            set {
                // Only the single handler returned by GetSingleEventHandler is detached before the
                // new one is attached. The setter therefore replaces the click action instead of
                // adding to it. Assigning null just removes the current handler.
                EventHandler currentHandler = ClickHandler;
                if (currentHandler != null)
                    MenuStripItem.Click -= currentHandler;

                if (value != null)
                    MenuStripItem.Click += value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether users may modify the
        /// keyboard shortcut associated with this item (the value returned by
        /// the <see cref="Shortcut"/> get accessor will be serialized and
        /// re-assigned on <see cref="Plateau.UserInterface"/> initialisation,
        /// but only if this member is true).
        /// </summary>
        public bool AllowUserShortcutModification {
            get;
            set;
        }

        internal Keys OriginalShortcut {
            get {
                return memberOriginalShortcut;
            }
            set {
                memberOriginalShortcut = value;
            }
        }

        /// <summary>
        /// For asynchronous or progress bar-style dock windows, this member
        /// defines the <see cref="DockWindow"/> to use to display progress
        /// information while the task in progress.
        /// </summary>
        internal DockWindow AssociatedDockWindow {
            get;
            set;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="DocumentControl.Closing"/>
    /// <see cref="EventHandler"/>.
    /// </summary>
    public class DocumentControlClosingEventArgs : EventArgs
    {
        /// <summary>
        /// Starts at the value given when the args object is created; a handler sets Cancel to
        /// keep the document open.
        /// </summary>
        bool memberCancel;

        /// <summary>
        /// Initialises an instance of the
        /// <see cref="DocumentControlClosingEventArgs"/> class.
        /// </summary>
        /// <param name="cancel">
        /// A value indicating whether to initialise <see cref="Cancel"/> to
        /// <c>true</c>.
        /// </param>
        public DocumentControlClosingEventArgs (bool cancel)
        {
            memberCancel = cancel;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be cancelled.
        /// </summary>
        public bool Cancel {
            get {
                return memberCancel;
            }
            set {
                memberCancel = value;
            }
        }
    }

    /// <summary>
    /// Represents a <see cref="DocumentControl"/> that displays web content.
    /// </summary>
    public class BrowserDocumentControl : DocumentControl
    {
        IContainer components;

        // Required designer variable.
        WebBrowser browser;
        /// <summary>
        /// These status items belong to this tab and are handed to the shared status bar only while
        /// the tab is active. They are not added to Controls, so Dispose releases them itself.
        /// </summary>
        ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        ToolStripProgressBar statusProgress = new ToolStripProgressBar();

        /// <summary>
        /// Initialises an instance of the <see cref="BrowserDocumentControl"/>
        /// class.
        /// </summary>
        public BrowserDocumentControl ()
        {
            // InitializeComponent must run first because it creates browser, which the
            // StatusTextChanged subscription below depends on.
            InitializeComponent ();

            // Spring lets the label fill the remaining width of the status bar, which pushes the
            // right-aligned progress bar to the far edge.
            statusLabel.Spring = true;
            statusLabel.Text = "Loading...";
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusProgress.Size = new Size (120, statusProgress.Height);
            statusProgress.Alignment = ToolStripItemAlignment.Right;
            // These values give a 0–100 range until the first ProgressChanged event replaces
            // Maximum with the browser's own total.
            statusProgress.Maximum = 100;
            statusProgress.Minimum = 0;
            statusProgress.Value = 0;
            statusProgress.Margin = new Padding (3, 3, 10, 3);
            browser.StatusTextChanged += browser_StatusTextChanged;
        }

        /// <summary>
        /// Loads a document in the control.
        /// </summary>
        /// <param name="path">
        /// The path to load in the browser control.
        /// </param>
        public override bool LoadDocument(string path)
        {
            // Navigate returns before the page has loaded, so the true returned here only means
            // navigation started. Completion and errors are reported through the browser events.
            browser.Navigate(path);

            return true;
        }

        /// <summary>
        /// Required for the control to display the correct status bar
        /// information when it becomes active.
        /// </summary>
        public override void TabActivated ()
        {
            // The status items are passed in again every time the tab is activated, because the
            // status bar is shared by all document tabs.
            Configuration.StatusBar.SetStatusItems(new List<ToolStripItem> ()
            {
                statusLabel,
                statusProgress
            });
        }

        void browser_DocumentCompleted (object sender,
            WebBrowserDocumentCompletedEventArgs e)
        {
            // Title is read inside a try because browser.Document can be null or unreachable, for
            // example after a failed or cross-domain navigation. In that case the previous Title
            // stays and the status still ends at "Done".
            try {
                Title = browser.Document.Title;
            } catch (Exception) {
            }

            statusLabel.Text = "Done";
        }

        void browser_Navigating (object sender,
            WebBrowserNavigatingEventArgs e)
        {
            statusLabel.Text = string.Format ("Waiting for {0}", e.Url);
        }

        void browser_Navigated (object sender, WebBrowserNavigatedEventArgs e)
        {
        }

        void browser_ProgressChanged (object sender,
            WebBrowserProgressChangedEventArgs e)
        {
            // WebBrowser reports MaximumProgress and CurrentProgress as longs, so both are cast
            // down to int. Maximum is set before Value so that a new, larger value is not checked
            // against the previous range.
            statusProgress.Maximum = (int) e.MaximumProgress;

            // CurrentProgress can be negative, for example -1, so a negative value is skipped
            // because ToolStripProgressBar.Value rejects anything below Minimum (0). It rejects
            // anything above Maximum too, so a CurrentProgress past the new Maximum fills the bar.
            if (e.CurrentProgress >= 0)
                statusProgress.Value = (int) Math.Min (e.CurrentProgress, e.MaximumProgress);
        }

        void browser_StatusTextChanged (object sender, EventArgs e)
        {
            statusLabel.Text = browser.StatusText;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose ();

            if (disposing) {
                statusLabel.Dispose ();
                statusProgress.Dispose ();
            }

            base.Dispose (disposing);
        }

        #region Component Designer generated code
    
        void InitializeComponent ()
        {
            this.browser = new System.Windows.Forms.WebBrowser ();
            this.SuspendLayout ();

            //
            // browser
            //
            this.browser.AllowWebBrowserDrop = false;
            this.browser.Anchor =
                ((System.Windows.Forms.AnchorStyles) (((((System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right))));
            this.browser.Location = new System.Drawing.Point (0, 0);
            this.browser.MinimumSize = new System.Drawing.Size (20, 20);
            this.browser.Name = "browser";
            // Script errors on loaded pages are not shown as dialogs in the browser.
            this.browser.ScriptErrorsSuppressed = true;
            this.browser.Size = new System.Drawing.Size (575, 455);
            this.browser.TabIndex = 0;
            // With browser shortcuts turned off, keys such as refresh or back are not handled by
            // the WebBrowser itself.
            this.browser.WebBrowserShortcutsEnabled = false;
            this.browser.ProgressChanged += new System.Windows.Forms.WebBrowserProgressChangedEventHandler (this.browser_ProgressChanged);
            this.browser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler (this.browser_Navigating);
            this.browser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler (this.browser_DocumentCompleted);
            this.browser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler (this.browser_Navigated);

            //
            // BrowserDocumentControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add (this.browser);
            this.Name = "BrowserDocumentControl";
            this.Size = new System.Drawing.Size (575, 455);
            this.ResumeLayout (false);
        }
    
        #endregion
    }
}
