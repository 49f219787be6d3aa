using System;
using System.Collections.Generic;

namespace Elvito.Plateau
{
    /// <summary>
    /// Gets or sets properties related to the <see cref="TipsForm"/>
    /// object.
    /// </summary>
    public sealed class Tips
    {
        /// <summary>
        /// Raised when the user requests help from the help menu or by
        /// clicking the help button.
        /// </summary>
        public event EventHandler RequestHelp;

        /// <summary>
        /// Handles the <see cref="RequestHelp"/> event.
        /// </summary>
        internal void OnRequestHelp()
        {
            if (RequestHelp != null)
                RequestHelp(this, EventArgs.Empty);
        }

        /// <summary>
        /// A method to create a new <see cref="Tips"/> object.
        /// </summary>
        /// <param name="configuration">The <see cref="PlateauConfiguration"/>
        /// object for this application.</param>
        internal Tips(PlateauConfiguration configuration)
        {
            Configuration = configuration;
            // Tips start disabled. Setup hides the Show Tip menu entry unless the host sets
            // Allowed to true before Setup runs.
            Allowed = false;
            // Name is inserted into the menu caption by Setup, so any change to it must be made
            // before Setup is called.
            Name = "Tip of the Day";
            ShowHelpButton = true;
        }


        /// <summary>
        /// Gets the <see cref="PlateauConfiguration"/>
        /// object for the current application.
        /// </summary>
        public PlateauConfiguration Configuration { get; private set; }


        /// <summary>
        /// Gets a particular tip message.
        /// </summary>
        public string this[int index]
        {
            // An index outside the range of registered tips throws from the list; it does not
            // return null.
            get { return Items[index]; }
        }

        private List<string> memberItems = new List<string>();

        /// <summary>
        /// Gets the collection of all tips messages.
        /// </summary>
        internal List<string> Items
        {
            get { return memberItems; }
        }


        /// <summary>
        /// Gets or sets whether the tips are a part of the
        /// current application.
        /// </summary>
        public bool Allowed { get; set; }

        /// <summary>
        /// Gets or sets the name of the control in the application.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets whether displaying the help button is
        /// allowed in the Tip of the Day dialog box.
        /// </summary>
        public bool ShowHelpButton { get; set; }

        /// <summary>
        /// Registers a new tip message.
        /// </summary>
        /// <param name="tip">The text to register.</param>
        public void Register(string tip)
        {
            Items.Add(tip);
        }

        /// <summary>
        /// Shows the Tip of the Day dialog box.
        /// </summary>
        public void Show()
        {
            TipsForm form = new TipsForm(Configuration);
            form.Show();
        }

        #region Internal Methods

        /// <summary>
        /// Sets up the Tips object. Disables it if it is not allowed or
        /// sets it up for use and initializes it.
        /// </summary>
        internal void Setup()
        {
            // Setup reads the Allowed flag of the configuration's own Tips object. When it is
            // false, the menu entry is hidden and the user cannot assign it a shortcut.
            if (!Configuration.Tips.Allowed)
            {
                Configuration.Menus[InternalMenuItem.ShowTip].AllowUserShortcutModification = false;
                Configuration.Menus[InternalMenuItem.ShowTip].Visible = false;
            }
            // The menu text is used as a format string with Name in slot {0}. If Setup ran twice,
            // the second call would find no placeholder left to fill.
            Configuration.Window.MainForm.menuTipOfTheDay.Text = String.Format(
                Configuration.Window.MainForm.menuTipOfTheDay.Text,
                Name);
            return;
        }

        #endregion
    }
}
