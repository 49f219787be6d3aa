/*
 * Keeps the main window's menus: built-in items already on the main form are registered under
 * InternalMenuItem keys, while items added by name go into a second table and are placed later
 * into the form's root menus by section. Every registration bumps a running count that is handed
 * to the new entry, and the lists built from both tables are sorted by SortOrder. Setup runs the
 * steps in a fixed order. It places the named items, hides the built-in edit commands if their
 * marker item is hidden, records the starting shortcuts, applies the shortcuts saved in a file
 * with repeated keys skipped, and hides separators left with no visible items. SaveShortcuts
 * writes the changeable shortcuts back to the same kind of file and keeps the entries it already
 * held.
 */
namespace Elvito.Plateau
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Elvito.Jade;

    /// <summary>
    /// The Menus class manages the application's menu.
    /// </summary>
    public sealed class Menus
    {
        #region Member Variables
        /// <summary>
        /// Running count bumped by every Register call and by RegisterSeparator. Each new MenuItem
        /// is built with the count as it stands, so later registrations carry larger numbers.
        /// </summary>
        private int itemCount;
        /// <summary>
        /// Location value handed to items that the root-taking Register adds straight under a root.
        /// It starts at 10000 and goes up by one for each such item, so each one gets its own
        /// value.
        /// </summary>
        private int nextRootItemLocation = 10000;
        /// <summary>
        /// Built-in items keyed by their enum value. Registering the same value again replaces the
        /// earlier entry.
        /// </summary>
        private Dictionary<InternalMenuItem, MenuItem> internalItems =
            new Dictionary<InternalMenuItem, MenuItem>();
        /// <summary>
        /// Named items keyed by the name given at registration. A second registration with the same
        /// name replaces the first in this table.
        /// </summary>
        private Dictionary<string, MenuItem> userItems =
            new Dictionary<string, MenuItem>();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Menus"/> class.
        /// </summary>
        /// <param name="configuration">Plateau's configuration settings.</param>
        internal Menus(PlateauConfiguration configuration)
        {
            // Stored first, because the arguments of every Register call below reach the main form
            // through it.
            this.Configuration = configuration;
            // Shortcuts stay allowed unless a caller turns this off before Setup, which is the
            // only place it is read.
            this.AllowShortcuts = true;

            /* File */
            this.Register(this.Configuration.Window.MainForm.menuNewFile, InternalMenuItem.NewFile,
                MenuItemLocation.FileNewSectionTop);
            // Each call bumps itemCount, so the built-ins are numbered in the order they are
            // listed here.
            this.Register(this.Configuration.Window.MainForm.menuOpenFile, InternalMenuItem.OpenFile, MenuItemLocation.FileOpenSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuCloseFile, InternalMenuItem.CloseFile, MenuItemLocation.FileCloseSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuCloseAllFiles, InternalMenuItem.CloseAllFiles, MenuItemLocation.FileCloseSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuCloseAllBrowsers, InternalMenuItem.CloseAllBrowsers, MenuItemLocation.FileCloseSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuSaveFile, InternalMenuItem.SaveFile, MenuItemLocation.FileSaveSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuSaveAs, InternalMenuItem.SaveFileAs, MenuItemLocation.FileSaveSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuSaveAllFiles, InternalMenuItem.SaveAllFiles, MenuItemLocation.FileSaveSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuPageSetup, InternalMenuItem.PageSetup, MenuItemLocation.FilePrintSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuPrintPreview, InternalMenuItem.PrintPreview, MenuItemLocation.FilePrintSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuPrint, InternalMenuItem.Print, MenuItemLocation.FilePrintSectionTop);
            // Register returns the new entry, so flags can be set on the same line. Entries set to
            // false here are skipped by both SaveShortcuts and LoadShortcuts.
            this.Register(this.Configuration.Window.MainForm.menuRecentFiles, InternalMenuItem.RecentFiles, MenuItemLocation.FileRecentSectionTop).AllowUserShortcutModification = false;
            this.Register(this.Configuration.Window.MainForm.menuQuit, InternalMenuItem.Quit, MenuItemLocation.FileQuitSectionTop);

            /* Edit */
            this.Register(this.Configuration.Window.MainForm.menuUndo, InternalMenuItem.Undo, MenuItemLocation.EditUndoRedoSectionTop).AllowUserShortcutModification = false;
            this.Register(this.Configuration.Window.MainForm.menuRedo, InternalMenuItem.Redo, MenuItemLocation.EditUndoRedoSectionTop).AllowUserShortcutModification = false;
            this.Register(this.Configuration.Window.MainForm.menuCut, InternalMenuItem.Cut, MenuItemLocation.EditClipboardSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuCopy, InternalMenuItem.Copy, MenuItemLocation.EditClipboardSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuPaste, InternalMenuItem.Paste, MenuItemLocation.EditClipboardSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuDelete, InternalMenuItem.Delete, MenuItemLocation.EditClipboardSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuSelectAll, InternalMenuItem.SelectAll, MenuItemLocation.EditSelectionSectionTop);
            // Stands for the built-in edit commands above, Undo to Select All: it sits on no menu,
            // and hiding it hides them in Setup.
            this.Register(new ToolStripMenuItem(), InternalMenuItem.Edit, MenuItemLocation.None).AllowUserShortcutModification = false;

            /* View */
            this.Register(this.Configuration.Window.MainForm.menuToolbars, InternalMenuItem.Toolbars, MenuItemLocation.ViewToolbarsSectionTop).AllowUserShortcutModification = false;
            this.Register(this.Configuration.Window.MainForm.menuHideAll, InternalMenuItem.HideAllWindows, MenuItemLocation.ViewToolWindowsSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuShowAll, InternalMenuItem.ShowAllWindows, MenuItemLocation.ViewToolWindowsSectionTop);

            /* Tools */
            this.Register(this.Configuration.Window.MainForm.menuKeyboardShortcuts, InternalMenuItem.KeyboardShortcuts, MenuItemLocation.ToolsGeneralSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuOptions, InternalMenuItem.Options, MenuItemLocation.ToolsOptionsSectionTop);

            /* Help */
            this.Register(this.Configuration.Window.MainForm.menuHelp, InternalMenuItem.Help, MenuItemLocation.HelpOpenHelpSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuTipOfTheDay, InternalMenuItem.ShowTip, MenuItemLocation.HelpOpenHelpSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuRegister, InternalMenuItem.RegisterApplication, MenuItemLocation.HelpRegisterSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuDonate, InternalMenuItem.Donate, MenuItemLocation.HelpRegisterSectionTop);
            this.Register(this.Configuration.Window.MainForm.menuAbout, InternalMenuItem.About, MenuItemLocation.HelpAboutSectionTop);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the Plateau configuration.
        /// </summary>
        /// <value>
        /// The Plateau configuration.
        /// </value>
        public PlateauConfiguration Configuration
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a menu by the internal menu enumerated item.
        /// </summary>
        /// <value>
        /// The menu item.
        /// </value>
        /// <param name="item">An enumerated internal menu item value.</param>
        /// <returns>The corresponding menu item.</returns>
        public MenuItem this[InternalMenuItem item]
        {
            get
            {
                // An item that was never registered throws KeyNotFoundException.
                return this.internalItems[item];
            }
        }

        /// <summary>
        /// Gets a menu item by the identifier.
        /// </summary>
        /// <param name="item">A string identifier for the menu item.</param>
        /// <returns>The corresponding menu item.</returns>
        /// <remarks>Internally, the user item string identifiers are the names of the menu strip property.</remarks>
        public MenuItem this[string item]
        {
            get
            {
                // A name that was never registered throws KeyNotFoundException.
                return this.userItems[item];
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to allow shortcuts.
        /// </summary>
        /// <value>
        /// <c>True</c> if allowing keyboard shortcuts; otherwise <c>false</c>.
        /// </value>
        public bool AllowShortcuts
        {
            get;
            set;
        }
        #endregion

        #region Menu Management
        /// <summary>
        /// Maps each root value to the matching top-level menu on the main form. Any other value
        /// falls through to null.
        /// </summary>
        public ToolStripMenuItem GetRootMenuItem(InternalRootMenu rootMenu)
        {
            switch (rootMenu)
            {
                case InternalRootMenu.File:
                    return this.Configuration.Window.MainForm.rootFile;
                case InternalRootMenu.Edit:
                    return this.Configuration.Window.MainForm.rootEdit;
                case InternalRootMenu.View:
                    return this.Configuration.Window.MainForm.rootView;
                case InternalRootMenu.Tools:
                    return this.Configuration.Window.MainForm.rootTools;
                case InternalRootMenu.Help:
                    return this.Configuration.Window.MainForm.rootHelp;
            }

            return null;
        }

        /// <summary>
        /// Creates a top-level menu with the given text and inserts it right after afterMenu in the
        /// main strip. It is returned so the caller can fill it, for example through the
        /// root-taking Register.
        /// </summary>
        public ToolStripMenuItem AddRootMenuItem(InternalRootMenu afterMenu, string text)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(text);
            // The root's position plus one lands right after it. For example, with File, Edit and
            // View at 0 to 2, afterMenu Edit inserts at 2, between Edit and View. A root not found
            // gives IndexOf -1, so the new menu goes first.
            Configuration.Window.MainForm.mainMenu.Items.Insert(Configuration.Window.MainForm.mainMenu.Items.IndexOf(GetRootMenuItem(afterMenu)) + 1, menuItem);
            return menuItem;
        }

        /// <summary>
        /// Returns every registered entry: built-ins sorted by SortOrder, then named items sorted
        /// by SortOrder. Separators are never stored, so they are not in the list.
        /// </summary>
        internal List<MenuItem> GetFlatMenuItems()
        {
            List<MenuItem> returnList = new List<MenuItem>();
            var internalItemsList = internalItems.Select(item => item.Value).ToList();
            internalItemsList.Sort((item1, item2) => item1.SortOrder.CompareTo(item2.SortOrder));
            var userItemsList = userItems.Select(item => item.Value).ToList();
            userItemsList.Sort((item1, item2) => item1.SortOrder.CompareTo(item2.SortOrder));
            // Appending after both sorts keeps the groups apart, so any built-in comes before any
            // named item whatever their numbers.
            returnList.AddRange(internalItemsList);
            returnList.AddRange(userItemsList);
            return returnList;
        }

        /// <summary>
        /// Creates a named item that is not yet on any menu. PushToMainForm inserts it at its
        /// location later, so it has to be registered before Setup to appear.
        /// </summary>
        public MenuItem Register(string name, string text, MenuItemLocation location, Image image, Keys shortcut, EventHandler clickHandler)
        {
            this.itemCount++;

            // The click handler is not given to this ToolStripMenuItem. It is only stored on the
            // MenuItem as ClickHandler.
            ToolStripMenuItem menuItem = new ToolStripMenuItem(text, image)
            {
                Name = name,
                ShortcutKeys = shortcut
            };

            MenuItem itemToRegister = new MenuItem(menuItem, location, itemCount)
                {
                    ClickHandler = clickHandler
                };

            // Indexer assignment, so a repeated name replaces the earlier entry instead of
            // throwing.
            this.userItems[name] = itemToRegister;
            return itemToRegister;
        }

        /// <summary>
        /// Wraps an item that already sits on the form's menus, so nothing is moved here.
        /// </summary>
        public MenuItem Register(ToolStripMenuItem item, InternalMenuItem internalItem, MenuItemLocation location)
        {
            this.itemCount++;
            MenuItem toRegister = new MenuItem(item, MenuItemLocation.None, itemCount)
                {
                    MenuItemLocation = location,
                };
            this.internalItems[internalItem] = toRegister;
            return toRegister;
        }

        /// <summary>
        /// Adds a named item to the end of root's drop-down at once, unlike the location-based
        /// overload. It is also stored by name, so GetFlatMenuItems and the shortcut save and load
        /// cover it.
        /// </summary>
        public MenuItem Register(
            ToolStripMenuItem root,
            string name, string text,
            Image image,
            Keys shortcut, 
            EventHandler clickHandler)
        {
            this.itemCount++;

            ToolStripMenuItem item = new ToolStripMenuItem(text, image, clickHandler, shortcut);
            // Mono's four-argument constructor drops the shortcut, so it is set again here.
            item.ShortcutKeys = shortcut;
            item.Name = name;
            // The location is the made-up value from nextRootItemLocation, not one of the named
            // sections.
            MenuItem toRegister = new MenuItem(item, (MenuItemLocation)this.nextRootItemLocation, itemCount)
                {
                    ClickHandler = clickHandler
                };

            this.userItems[name] = toRegister;

            root.DropDownItems.Add(item);
            // Bumped after use so the next root item gets the following value, e.g. 10000 then
            // 10001.
            this.nextRootItemLocation++;

            return toRegister;
        }

        /// <summary>
        /// Appends a separator to the end of root's drop-down. It goes into neither table, but it
        /// still bumps itemCount, so the next item's number skips one.
        /// </summary>
        public void RegisterSeparator(ToolStripMenuItem root)
        {
            this.itemCount++;
            root.DropDownItems.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// Inserts each named item into the root menu for its location, in ascending SortOrder;
        /// built-ins are left alone. A Top location inserts before the section's first built-in
        /// item, and a Bottom location inserts before the section's closing separator. The bottom
        /// of a menu's last section appends to the end of that menu.
        /// </summary>
        internal void PushToMainForm()
        {
            // Indexes are looked up at the moment of each insert, because every insert shifts the
            // items after it.
            Func<ToolStripItem, int> indexOfMenuItemInFile = item => this.Configuration.Window.MainForm.rootFile
                .DropDownItems.IndexOf(item);
            Func<ToolStripItem, int> indexOfMenuItemInEdit = item => this.Configuration.Window.MainForm.rootEdit
                .DropDownItems.IndexOf(item);
            Func<ToolStripItem, int> indexOfMenuItemInView = item => this.Configuration.Window.MainForm.rootView
                .DropDownItems.IndexOf(item);
            Func<ToolStripItem, int> indexOfMenuItemInTools = item => this.Configuration.Window.MainForm.rootTools
                .DropDownItems.IndexOf(item);
            Func<ToolStripItem, int> indexOfMenuItemInHelp = item => this.Configuration.Window.MainForm.rootHelp
                .DropDownItems.IndexOf(item);
            // Only named items are placed. Sorting makes items that share a location come out in
            // order of their numbers.
            List<MenuItem> flatSortedList = userItems.Select(item => item.Value).ToList();
            flatSortedList.Sort((item1, item2) => item1.SortOrder.CompareTo(item2.SortOrder));

            PlateauMainForm form = Configuration.Window.MainForm;

            // Inserting at the anchor's current index keeps that order. With New File at 0, item A
            // goes in at 0, giving A, New File. B then goes in at New File's new index 1, giving
            // A, B, New File.
            foreach (MenuItem item in flatSortedList)
            {
                // A location with no case here, such as None, is skipped, and the item stays where
                // it is.
                switch (item.MenuItemLocation)
                {
                        /* File */
                    case MenuItemLocation.FileNewSectionTop:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.menuNewFile), item.MenuStripItem);
                        break;
                    // The separator marks the end of the section, so an item inserted before it
                    // lands after the section's last item.
                    case MenuItemLocation.FileNewSectionBottom:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.separatorNewFile), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FileOpenSectionTop:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.menuOpenFile), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FileOpenSectionBottom:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.separatorOpenFile), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FileCloseSectionTop:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.menuCloseFile), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FileCloseSectionBottom:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.separatorClose), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FileSaveSectionTop:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.menuSaveFile), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FileSaveSectionBottom:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.separatorSave), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FilePrintSectionTop:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.menuPageSetup), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FilePrintSectionBottom:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.separatorPrint), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FileRecentSectionTop:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.menuRecentFiles), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FileRecentSectionBottom:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.separatorRecent), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FileQuitSectionTop:
                        form.rootFile
                            .DropDownItems.Insert(indexOfMenuItemInFile(form.menuQuit), item.MenuStripItem);
                        break;
                    case MenuItemLocation.FileQuitSectionBottom:
                        // Quit's section is the last in File, so the item is appended to the end
                        // of the menu.
                        form.rootFile
                            .DropDownItems.Add(item.MenuStripItem);
                        break;

                        /* Edit */
                    case MenuItemLocation.EditUndoRedoSectionTop:
                        form.rootEdit
                            .DropDownItems.Insert(indexOfMenuItemInEdit(form.menuUndo), item.MenuStripItem);
                        break;
                    case MenuItemLocation.EditUndoRedoSectionBottom:
                        form.rootEdit
                            .DropDownItems.Insert(indexOfMenuItemInEdit(form.separatorUndoRedo), item.MenuStripItem);
                        break;
                    case MenuItemLocation.EditClipboardSectionTop:
                        form.rootEdit
                            .DropDownItems.Insert(indexOfMenuItemInEdit(form.menuCut), item.MenuStripItem);
                        break;
                    case MenuItemLocation.EditClipboardSectionBottom:
                        form.rootEdit
                            .DropDownItems.Insert(indexOfMenuItemInEdit(form.separatorClipboard), item.MenuStripItem);
                        break;
                    case MenuItemLocation.EditSelectionSectionTop:
                        form.rootEdit
                            .DropDownItems.Insert(indexOfMenuItemInEdit(form.menuSelectAll), item.MenuStripItem);
                        break;
                    case MenuItemLocation.EditSelectionSectionBottom:
                        // Select All's section closes the Edit menu, so the item is appended.
                        form.rootEdit
                            .DropDownItems.Add(item.MenuStripItem);
                        break;

                        /* View */
                    case MenuItemLocation.ViewToolbarsSectionTop:
                        form.rootView
                            .DropDownItems.Insert(indexOfMenuItemInView(form.menuToolbars), item.MenuStripItem);
                        break;
                    case MenuItemLocation.ViewToolbarsSectionBottom:
                        form.rootView
                            .DropDownItems.Insert(indexOfMenuItemInView(form.separatorToolbars), item.MenuStripItem);
                        break;
                    case MenuItemLocation.ViewToolWindowsSectionTop:
                        form.rootView
                            .DropDownItems.Insert(indexOfMenuItemInView(form.menuHideAll), item.MenuStripItem);
                        break;
                    case MenuItemLocation.ViewToolWindowsSectionBottom:
                        form.rootView
                            .DropDownItems.Add(item.MenuStripItem);
                        break;

                        /* Tools */
                    case MenuItemLocation.ToolsGeneralSectionTop:
                        form.rootTools
                            .DropDownItems.Insert(indexOfMenuItemInTools(form.menuKeyboardShortcuts), item.MenuStripItem);
                        break;
                    case MenuItemLocation.ToolsGeneralSectionBottom:
                        form.rootTools
                            .DropDownItems.Insert(indexOfMenuItemInTools(form.separatorShortcuts), item.MenuStripItem);
                        break;
                    case MenuItemLocation.ToolsOptionsSectionTop:
                        form.rootTools
                            .DropDownItems.Insert(indexOfMenuItemInTools(form.menuOptions), item.MenuStripItem);
                        break;
                    case MenuItemLocation.ToolsOptionsSectionBottom:
                        form.rootTools
                            .DropDownItems.Add(item.MenuStripItem);
                        break;


                        /* Help */
                    case MenuItemLocation.HelpOpenHelpSectionTop:
                        form.rootHelp
                            .DropDownItems.Insert(indexOfMenuItemInHelp(form.menuHelp), item.MenuStripItem);
                        break;
                    case MenuItemLocation.HelpOpenHelpSectionBottom:
                        form.rootHelp
                            .DropDownItems.Insert(indexOfMenuItemInHelp(form.separatorHelp), item.MenuStripItem);
                        break;
                    case MenuItemLocation.HelpRegisterSectionTop:
                        form.rootHelp
                            .DropDownItems.Insert(indexOfMenuItemInHelp(form.menuRegister), item.MenuStripItem);
                        break;
                    case MenuItemLocation.HelpRegisterSectionBottom:
                        form.rootHelp
                            .DropDownItems.Insert(indexOfMenuItemInHelp(form.separatorRegister), item.MenuStripItem);
                        break;
                    case MenuItemLocation.HelpAboutSectionTop:
                        form.rootHelp
                            .DropDownItems.Insert(indexOfMenuItemInHelp(form.menuAbout), item.MenuStripItem);
                        break;
                    case MenuItemLocation.HelpAboutSectionBottom:
                        // About's section closes Help, so Add puts the item at the end of that
                        // menu.
                        form.rootHelp
                            .DropDownItems.Add(item.MenuStripItem);
                        break;
                }
            }

        }

        /// <summary>
        /// Writes each changeable item's shortcut to the XML file as a name mapped to key text,
        /// merged into what the file already holds.
        /// </summary>
        public void SaveShortcuts(string fileName)
        {
            // Doing this... since we might add to it
            SerializableDictionary<string, string> result =
                Serialize.DeserializeFromXmlFile<SerializableDictionary<string, string>>(fileName);

            // When Unavailable reports the read result unusable, the table starts empty instead.
            if (result.Unavailable())
            {
                result = new SerializableDictionary<string, string>();
            }

            List<MenuItem> flatMenuItems = this.GetFlatMenuItems();

            foreach (MenuItem item in flatMenuItems)
            {
                // Items barred from change are left out, so any entry the file already has for
                // them is kept as it was.
                if (item.AllowUserShortcutModification)
                {
                    // Keys is a flags enum, so Control+S is written as "S, Control", which
                    // Enum.Parse in LoadShortcuts reads back. A name that comes twice keeps the
                    // later value.
                    result[item.Name] = item.Shortcut.ToString();
                }
            }

            // The whole table is written back, including entries for names that no registered item
            // has.
            Serialize.SerializeToXmlFile(fileName, result);
        }

        /// <summary>
        /// Applies saved shortcuts to changeable items that have an entry, walking GetFlatMenuItems
        /// order. Built-ins therefore claim keys before named items, and a later item asking for a
        /// key already applied keeps its current shortcut.
        /// </summary>
        public void LoadShortcuts(string fileName)
        {
            // Used to get a set so we can avoid duplicate shortcuts
            HashSet<Keys> usedKeys = new HashSet<Keys>();

            SerializableDictionary<string, string> result =
                Serialize.DeserializeFromXmlFile<SerializableDictionary<string, string>>(fileName);

            // A file that cannot be used leaves every shortcut as it is.
            if (result.Unavailable())
            {
                result = new SerializableDictionary<string, string>();
            }

            List<MenuItem> flatMenuItems = this.GetFlatMenuItems();

            Keys key;

            foreach (MenuItem item in flatMenuItems)
            {
                if (item.AllowUserShortcutModification && result.ContainsKey(item.Name))
                {
                    // Text that Enum.Parse cannot read throws out of the method, with earlier
                    // items already changed.
                    key = (Keys)System.Enum.Parse(typeof(Keys), result[item.Name]);

                    // Stops the whole load, not just this item. Items earlier in the walk keep
                    // what was applied, and later ones keep their current shortcut.
                    if (key == (Keys.Control | Keys.Y) || key == (Keys.Control | Keys.Z))
                    {
                        // The shortcut files must be corrupt or from a newer version
                        return;
                    }
                    
                    // The set holds only keys applied in this call, so a loaded key can still
                    // match the current shortcut of an item without an entry. Keys.None counts as
                    // a key too: after the first item given None, others saved as None keep their
                    // shortcuts.
                    if (!usedKeys.Contains(key))
                    {
                        item.Shortcut = key;
                        // Mono registers a shortcut only when the item is added to its menu with
                        // it, or set once that menu is laid out, which at startup it is not yet:
                        // so the item is put in its place again.
                        ToolStrip menu = item.MenuStripItem.Owner;
                        menu.Items.Insert(menu.Items.IndexOf(item.MenuStripItem), item.MenuStripItem);
                        usedKeys.Add(key);
                    }
                }
            }
        }

        /// <summary>
        /// Records each item's current shortcut as its original. Setup calls this before
        /// LoadShortcuts, so the originals are the keys set in code, not the saved ones.
        /// </summary>
        internal void PopulateOriginalShortcuts()
        {
            foreach (MenuItem item in this.GetFlatMenuItems())
            {
                item.OriginalShortcut = item.Shortcut;
            }
        }

        #endregion

        /// <summary>
        /// Counts registered items whose location is any of the given ones. With no locations
        /// passed it returns 0.
        /// </summary>
        public int CountMenus(params MenuItemLocation[] locations)
        {
            int sum = 0;
            
            foreach (MenuItem item in this.GetFlatMenuItems())
            {
                foreach (MenuItemLocation location in locations)
                {
                    // For example, one item at FileSaveSectionTop, with FileSaveSectionTop passed
                    // twice, counts 1 because of the break.
                    if (item.MenuItemLocation == location)
                    {
                        sum++;
                        break; // Don't double count
                    }
                }
            }

            return sum;
        }

        /// <summary>
        /// Same count, limited to items whose Visible is true. The separator checks use it to tell
        /// whether a section is empty.
        /// </summary>
        public int CountVisibleMenus(params MenuItemLocation[] locations)
        {
            int sum = 0;

            foreach (MenuItem item in this.GetFlatMenuItems())
            {
                foreach (MenuItemLocation location in locations)
                {
                    if (item.MenuItemLocation == location && item.Visible)
                    {
                        sum++;
                        break;
                    }
                }
            }

            return sum;
        }

        #region Setup
        /// <summary>
        /// Sets up the menu.
        /// </summary>
        internal void Setup()
        {
            // Named items are placed first, so the visibility counts below and the Owner used by
            // LoadShortcuts find them on their menus.
            PushToMainForm();
            // Locking the seven commands' shortcuts here also makes LoadShortcuts and
            // SaveShortcuts pass them by.
            if (!this[InternalMenuItem.Edit].Visible)
            {
                foreach (InternalMenuItem item in new InternalMenuItem[] { InternalMenuItem.Undo, InternalMenuItem.Redo,
                    InternalMenuItem.Cut, InternalMenuItem.Copy, InternalMenuItem.Paste, InternalMenuItem.Delete, InternalMenuItem.SelectAll })
                {
                    this[item].AllowUserShortcutModification = false;
                    this[item].Visible = false;
                }
                // Without them the separator after the top section would end the menu.
                if (CountVisibleMenus(MenuItemLocation.EditClipboardSectionTop, MenuItemLocation.EditClipboardSectionBottom,
                    MenuItemLocation.EditSelectionSectionTop, MenuItemLocation.EditSelectionSectionBottom) == 0)
                {
                    this.Configuration.Window.MainForm.separatorUndoRedo.Visible = false;
                }
            }
            // Originals are taken before the saved shortcuts are applied.
            PopulateOriginalShortcuts();
            // The load runs whether or not AllowShortcuts is set.
            LoadShortcuts(this.Configuration.GetPath(ApplicationLocations.Shortcuts));

            // With shortcuts turned off, the Keyboard options page is removed and the Keyboard
            // Shortcuts item is hidden and locked.
            if (!AllowShortcuts)
            {
                this.Configuration.Options.Pages.Remove(this.Configuration.Options["Keyboard"]);
                this[InternalMenuItem.KeyboardShortcuts].AllowUserShortcutModification = false;
                this[InternalMenuItem.KeyboardShortcuts].Visible = false;
            }

            // Runs last, after every hiding step above, so it sees the final visibility.
            RefreshMenuSeparators();
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Hides each section's separator when no item in that section is visible. It never shows a
        /// separator again, so one hidden here stays hidden. The last section of each menu, which
        /// PushToMainForm appends to, is not checked.
        /// </summary>
        internal void RefreshMenuSeparators()
        {
            // For example, with Cut, Copy, Paste and Delete hidden and nothing visible at either
            // clipboard location, the count is 0 and the separator closing the clipboard section
            // is hidden.
            if (CountVisibleMenus(MenuItemLocation.EditClipboardSectionBottom, MenuItemLocation.EditClipboardSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorClipboard.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.EditUndoRedoSectionBottom, MenuItemLocation.EditUndoRedoSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorUndoRedo.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.FileCloseSectionBottom, MenuItemLocation.FileCloseSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorClose.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.FileNewSectionBottom, MenuItemLocation.FileNewSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorNewFile.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.FileOpenSectionBottom, MenuItemLocation.FileOpenSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorOpenFile.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.FilePrintSectionBottom, MenuItemLocation.FilePrintSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorPrint.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.FileRecentSectionBottom, MenuItemLocation.FileRecentSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorRecent.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.FileSaveSectionBottom, MenuItemLocation.FileSaveSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorSave.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.HelpOpenHelpSectionBottom, MenuItemLocation.HelpOpenHelpSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorHelp.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.HelpRegisterSectionBottom, MenuItemLocation.HelpRegisterSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorRegister.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.ToolsGeneralSectionBottom, MenuItemLocation.ToolsGeneralSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorShortcuts.Visible = false;
            }

            if (CountVisibleMenus(MenuItemLocation.ViewToolbarsSectionBottom, MenuItemLocation.ViewToolbarsSectionTop) == 0)
            {
                Configuration.Window.MainForm.separatorToolbars.Visible = false;
            }
        }
        #endregion
    }
}
