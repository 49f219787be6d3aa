using System;
using System.Collections.Generic;
using System.Drawing;

using TD.SandBar;

namespace Elvito.Plateau
{
    /// <summary>
    /// Provides menu and functionality for interacting with all
    /// <see cref="ToolBarItem"/> objects.
    /// </summary>
    public class ToolBar
    {
        /// <summary>
        /// Constructs the <see cref="ToolBar"/> class.
        /// </summary>
        /// <param name="configuration">The current application's configuration object.</param>
        /// <param name="title">The title of the toolbar.</param>
        /// <param name="identifier">The GUID identifier for this object.</param>
        public ToolBar(PlateauConfiguration configuration, string title, Guid identifier)
        {
            Configuration = configuration;
            ToolBarItems = new List<ToolBarItem>();
            // The Guid is set on the SandBar toolbar itself, so Identifier reads and writes that
            // same value rather than keeping its own copy.
            SandBarToolBar = new TD.SandBar.ToolBar { Text = title, Guid = identifier };
            // Top is the default placement. Floating is rejected by ShowStart, so this default
            // must stay a docked location.
            StartingLocation = DockLocation.Top;
            CreateViewMenuItem = true;
            // The toolbar is handed to the manager as soon as it is built, before any items are
            // registered. It is placed into a dock only later, when ShowStart runs.
            Configuration.SandBarManager.AddToolbar(SandBarToolBar);
        }

        /// <summary>
        /// Gets the current configuration for the application.
        /// </summary>
        public PlateauConfiguration Configuration { get; private set; }

        /// <summary>
        /// This is the underlying SandBar control. Every property in the Sandbar region reads and
        /// writes it directly, with no stored copy in this class.
        /// </summary>
        internal TD.SandBar.ToolBar SandBarToolBar { get; set; }

        /// <summary>
        /// Gets or sets the GUID identifier associated with this object.
        /// </summary>
        public Guid Identifier
        {
            get { return SandBarToolBar.Guid; }
            set { SandBarToolBar.Guid = value; }
        }

        /// <summary>
        /// Gets or sets the starting location for the toolbar to appear in
        /// the DockSite.
        /// </summary>
        public DockLocation StartingLocation { get; set; }


        /// <summary>
        /// Gets or sets a value that determines whether a
        /// corresponding item is created in the View menu.
        /// </summary>
        public bool CreateViewMenuItem { get; set; }

        /// <summary>
        /// Gets or sets the collection of toolbar items for this window.
        /// </summary>
        internal List<ToolBarItem> ToolBarItems { get; set; }

        #region Sandbar Properties

        /// <summary>
        /// Gets or sets the text headline for this toolbar.
        /// </summary>
        public string Title
        {
            get { return SandBarToolBar.Text; }
            set { SandBarToolBar.Text = value; }
        }

        /// <summary>
        /// Gets or sets whether this toolbar can be closed by the user.
        /// </summary>
        public bool Closable
        {
            get { return SandBarToolBar.Closable; }
            set { SandBarToolBar.Closable = value; }
        }

        /// <summary>
        /// Gets or sets whether this toolbar can be placed in a vertical docking column.
        /// </summary>
        public bool AllowVerticalDock
        {
            get { return SandBarToolBar.AllowVerticalDock; }
            set { SandBarToolBar.AllowVerticalDock = value; }
        }

        /// <summary>
        /// Gets or sets whether this toolbar can be placed in a horizontal docking row.
        /// </summary>
        public bool AllowHorizontalDock
        {
            get { return SandBarToolBar.AllowHorizontalDock; }
            set { SandBarToolBar.AllowHorizontalDock = value; }
        }

        /// <summary>
        /// Gets or sets a zero-based index of the line in the docking column or row
        /// where this toolbar is located if it is docked.
        /// </summary>
        public int DockLine
        {
            get { return SandBarToolBar.DockLine; }
            set { SandBarToolBar.DockLine = value; }
        }

        /// <summary>
        /// Gets or sets pixel position where this toolbar is located if it is docked.
        /// </summary>
        public int DockOffset
        {
            get { return SandBarToolBar.DockOffset; }
            set { SandBarToolBar.DockOffset = value; }
        }

        /// <summary>
        /// Gets or sets the maximum sizze of a floating window created by this toolbar.
        /// </summary>
        public Size MaximumFloatingSize
        {
            get { return SandBarToolBar.MaximumFloatingSize; }
            set { SandBarToolBar.MaximumFloatingSize = value; }
        }

        /// <summary>
        /// Gets or sets the minimum size of a floating window created by this toolbar.
        /// </summary>
        public Size MinimumFloatingSize
        {
            get { return SandBarToolBar.MinimumFloatingSize; }
            set { SandBarToolBar.MinimumFloatingSize = value; }
        }

        /// <summary>
        /// Gets or sets whether this toolbar can be moved by the user.
        /// </summary>
        public bool Movable
        {
            get { return SandBarToolBar.Movable; }
            set { SandBarToolBar.Movable = value; }
        }

        /// <summary>
        /// Gets or sets whether toolbar items can be stretched to occupy free space.
        /// </summary>
        public bool Stretch
        {
            get { return SandBarToolBar.Stretch; }
            set { SandBarToolBar.Stretch = value; }
        }

        /// <summary>
        /// Gets or sets whether this toolbar can be floated by the user.
        /// </summary>
        public bool Tearable
        {
            get { return SandBarToolBar.Tearable; }
            set { SandBarToolBar.Tearable = value; }
        }

        /// <summary>
        /// Gets or sets whether this toolbar is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return SandBarToolBar.Enabled; }
            set { SandBarToolBar.Enabled = value; }
        }

        #endregion

        #region ToolBarItem Collection Functions

        /// <summary>
        /// Registers a <see cref="ToolBarLabel"/> object with the user interface.
        /// </summary>
        /// <param name="title">The non-localized title of this object used to
        /// provide keyboard localization. The title can be modified or localized
        /// later.</param>
        /// <param name="image">The image associated with the label.</param>
        /// <param name="beginGroup">Whether this object should be separated by
        /// a line from other commands in this window.</param>
        /// <returns>The <see cref="ToolBarLabel"/> object.</returns>
        public ToolBarLabel RegisterLabel(string title, Image image, bool beginGroup)
        {
            // Every Register method keeps two lists in step. The wrapper goes into ToolBarItems
            // and its SandBar item goes into the control, both in the same order. Adding to only
            // one of them would leave the two collections out of line.
            ToolBarLabel item = new ToolBarLabel(Configuration, title);
            item.Image = image;
            item.BeginGroup = beginGroup;
            ToolBarItems.Add(item);
            SandBarToolBar.Items.Add(item.SandBarToolBarItem);
            return item;
        }

        /// <summary>
        /// Registers a <see cref="ToolBarLabel"/> object with the user interface.
        /// </summary>
        /// <param name="title">The non-localized title of this object used to
        /// provide keyboard localization. The title can be modified or localized
        /// later.</param>
        /// <returns>The <see cref="ToolBarLabel"/> object.</returns>
        public ToolBarLabel RegisterLabel(string title)
        {
            // The shorter overloads pass a null image and no group separator.
            return RegisterLabel(title, null, false);
        }

        /// <summary>
        /// Registers a <see cref="ToolBarLabel"/> object with the user interface.
        /// </summary>
        /// <param name="title">The non-localized title of this object used to
        /// provide keyboard localization. The title can be modified or localized
        /// later.</param>
        /// <param name="beginGroup">Whether this object should be separated by
        /// a line from other commands in this window.</param>
        /// <returns>The <see cref="ToolBarLabel"/> object.</returns>
        public ToolBarLabel RegisterLabel(string title, bool beginGroup)
        {
            return RegisterLabel(title, null, beginGroup);
        }

        /// <summary>
        /// Registers a <see cref="ToolBarLabel"/> object with the user interface.
        /// </summary>
        /// <param name="title">The non-localized title of this object used to
        /// provide keyboard localization. The title can be modified or localized
        /// later.</param>
        /// <param name="image">The image associated with the label.</param>
        /// <returns>The <see cref="ToolBarLabel"/> object.</returns>
        public ToolBarLabel RegisterLabel(string title, Image image)
        {
            return RegisterLabel(title, image, false);
        }        


        /// <summary>
        /// Registers a <see cref="ToolBarComboBox"/> object with the user interface.
        /// </summary>
        /// <param name="title">The non-localized title of this object used to
        /// provide keyboard localization. The title can be modified or localized
        /// later.</param>
        /// <param name="beginGroup">Whether this object should be separated by
        /// a line from other commands in this window.</param>
        /// <param name="width">The width of the combo box in pixels.</param>
        /// <returns>The <see cref="ToolBarComboBox"/> object.</returns>
        public ToolBarComboBox RegisterComboBox(string title, bool beginGroup, int width)
        {
            // The combo box is added to the control through its own SandBarComboBoxItem member,
            // not through SandBarToolBarItem as the labels and buttons are.
            ToolBarComboBox item = new ToolBarComboBox(Configuration, title);
            item.BeginGroup = beginGroup;
            item.Width = width;
            ToolBarItems.Add(item);
            SandBarToolBar.Items.Add(item.SandBarComboBoxItem);
            return item;
        }


        /// <summary>
        /// Registers a <see cref="ToolBarButton"/> object with the user interface.
        /// </summary>
        /// <param name="title">The non-localized title of this object used to
        /// provide keyboard localization. The title can be modified or localized
        /// later.</param>
        /// <param name="image">The image associated with the label.</param>
        /// <param name="beginGroup">Whether this object should be separated by
        /// a line from other commands in this window.</param>
        /// <param name="clickHandler">An <see cref="EventHandler"/> method that
        /// fires when this object is clicked.</param>
        /// <returns>The <see cref="ToolBarButton"/> object.</returns>
        public ToolBarButton RegisterButton(
            string title, Image image, bool beginGroup, EventHandler clickHandler)
        {
            // The click handler is stored on the wrapper before the item joins the toolbar. A null
            // handler is passed through unchanged by the shorter overloads that take one.
            ToolBarButton item = new ToolBarButton(Configuration, title);
            item.Image = image;
            item.BeginGroup = beginGroup;
            item.ClickHandler = clickHandler;
            ToolBarItems.Add(item);
            SandBarToolBar.Items.Add(item.SandBarToolBarItem);
            return item;
        }

        /// <summary>
        /// Registers a <see cref="ToolBarButton"/> object with the user interface.
        /// </summary>
        /// <param name="title">The non-localized title of this object used to
        /// provide keyboard localization. The title can be modified or localized
        /// later.</param>
        /// <param name="clickHandler">An <see cref="EventHandler"/> method that
        /// fires when this object is clicked.</param>
        /// <returns>The <see cref="ToolBarButton"/> object.</returns>
        public ToolBarButton RegisterButton(string title, EventHandler clickHandler)
        {
            // The shorter overloads pass a null image and no group separator when those arguments
            // are left out.
            return RegisterButton(title, null, false, clickHandler);
        }

        /// <summary>
        /// Registers a <see cref="ToolBarButton"/> object with the user interface.
        /// </summary>
        /// <param name="title">The non-localized title of this object used to
        /// provide keyboard localization. The title can be modified or localized
        /// later.</param>
        /// <param name="image">The image associated with the label.</param>
        /// <param name="clickHandler">An <see cref="EventHandler"/> method that
        /// fires when this object is clicked.</param>
        /// <returns>The <see cref="ToolBarButton"/> object.</returns>
        public ToolBarButton RegisterButton(string title, Image image,
            EventHandler clickHandler)
        {
            return RegisterButton(title, image, false, clickHandler);
        }

        /// <summary>
        /// Registers a <see cref="ToolBarButton"/> object with the user interface.
        /// </summary>
        /// <param name="title">The non-localized title of this object used to
        /// provide keyboard localization. The title can be modified or localized
        /// later.</param>
        /// <param name="beginGroup">Whether this object should be separated by
        /// a line from other commands in this window.</param>
        /// <param name="clickHandler">An <see cref="EventHandler"/> method that
        /// fires when this object is clicked.</param>
        /// <returns>The <see cref="ToolBarButton"/> object.</returns>
        public ToolBarButton RegisterButton(string title,
            bool beginGroup, EventHandler clickHandler)
        {
            return RegisterButton(title, null, beginGroup, clickHandler);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Displays the ToolBar as a floating window at the specified
        /// screen coordinates.
        /// </summary>
        /// <param name="location">The screen coordinates where the floating window
        /// (form) will appear.</param>
        public void Float(Point location)
        {
            // The toolbar floats under the manager it already belongs to. The constructor assigned
            // that manager, so Float relies on the toolbar having been built by this class.
            SandBarToolBar.Float(SandBarToolBar.Manager, location);
            return;
        }

        /// <summary>
        /// Shows the ToolBar as a docked window at the initially specified
        /// starting location. This is an internal method used to spawn
        /// ToolBar objects when the interface loads.
        /// </summary>
        internal void ShowStart()
        {
            // The toolbar is placed by adding it to the matching dock control on the main form. A
            // toolbar with an unrecognised location value is left undocked and no error is raised.
            switch (StartingLocation)
            {
                case DockLocation.Top:
                    Configuration.Window.MainForm.topSandBarDock.Controls.
                        Add(SandBarToolBar);
                    return;
                case DockLocation.Bottom:
                    Configuration.Window.MainForm.bottomSandBarDock.Controls.
                        Add(SandBarToolBar);
                    return;
                case DockLocation.Left:
                    Configuration.Window.MainForm.leftSandBarDock.Controls.
                        Add(SandBarToolBar);
                    return;
                case DockLocation.Right:
                    Configuration.Window.MainForm.rightSandBarDock.Controls.
                        Add(SandBarToolBar);
                    return;
                // A toolbar cannot be floated at startup, because there is no dock to add it to.
                // To float one, call Float once the interface has loaded.
                case DockLocation.Floating:
                    throw new NotSupportedException(
                        "ToolBars cannot be swawned at start with Floating location.");
                default:
                    return;
            }
        }

        /// <summary>
        /// Hides the <see cref="ToolBar"/> object.
        /// </summary>
        public void Hide()
        {
            SandBarToolBar.Hide();
            return;
        }

        /// <summary>
        /// Shows the <see cref="ToolBar"/> object.
        /// </summary>
        public void Show()
        {
            SandBarToolBar.Show();
            return;
        }

        #endregion
    }
}
