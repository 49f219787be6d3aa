/*
 * Main application window. It hosts the menu bar, status strip, tabbed-document docking manager,
 * toolbar containers and tray icon. Almost every command is handed to the PlateauConfiguration
 * given to the constructor, which must be stored before InitializeComponent wires the events. Edit
 * commands find the innermost focused control with GetTrueActiveControl and call a method of the
 * same name on it by reflection. Two one-shot timers started in Load delay the tip and the startup
 * content until after the window appears, and the layout is saved once the form has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Elvito.Emerald;
using Elvito.Jade;
using Elvito.Onyx;
using TD.SandDock;
using TD.SandBar;

namespace Elvito.Plateau
{
    /// <summary>
    /// Derives from SingleInstanceForm, whose NewCommandLineArguments hook is overridden here to
    /// receive the arguments of a later launch.
    /// </summary>
    public class PlateauMainForm : SingleInstanceForm
    {
        #region Private Properties

        /// <summary>
        /// Assigned once in the constructor and never changed here. Handlers read it through
        /// Configuration without a null check, so a null argument first fails with a
        /// NullReferenceException in Load.
        /// </summary>
        private PlateauConfiguration memberConfiguration;

        #endregion

        #region Form Designer

        /// <summary>
        /// Holds the components created with it (the two timers, recentFiles, persister,
        /// sandBarManager, notify and notifyContext). Child controls in Controls are not in it;
        /// they are disposed through base.Dispose.
        /// </summary>
        private IContainer components;
        
        /// <summary>
        /// Disposes the designer container, which holds the timers, the tray icon and the other
        /// components.
        /// </summary>
        protected override void 
            Dispose(bool disposing)
        {
            // When disposing is false the call comes from finalization, and managed components are
            // left alone.
            if (disposing && components != null) {
                components.Dispose();
            }
            
            // Runs in both cases so the form releases its window handle and child controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// New File, Close File, Close All Files, Save File, Save As and Save All Files get no
        /// Click handler in InitializeComponent, so clicking them does nothing from this class.
        /// </summary>
        internal MenuStrip mainMenu;
        internal ToolStripMenuItem menuNewFile;
        internal ToolStripMenuItem menuOpenFile;
        internal ToolStripMenuItem menuCloseFile;
        internal ToolStripMenuItem menuCloseAllFiles;
        internal ToolStripMenuItem menuCloseAllBrowsers;
        internal ToolStripMenuItem menuSaveFile;
        internal ToolStripMenuItem menuSaveAs;
        internal ToolStripMenuItem menuSaveAllFiles;
        internal ToolStripMenuItem menuPageSetup;
        internal ToolStripMenuItem menuPrintPreview;
        internal ToolStripMenuItem menuPrint;
        internal ToolStripMenuItem menuRecentFiles;
        internal ToolStripMenuItem menuQuit;
        internal ToolStripMenuItem menuUndo;
        internal ToolStripMenuItem menuRedo;
        internal ToolStripMenuItem menuCut;
        internal ToolStripMenuItem menuCopy;
        internal ToolStripMenuItem menuPaste;
        internal ToolStripMenuItem menuDelete;
        internal ToolStripMenuItem menuSelectAll;
        internal ToolStripMenuItem menuToolbars;
        internal ToolStripMenuItem menuHideAll;
        internal ToolStripMenuItem menuShowAll;
        internal ToolStripMenuItem menuKeyboardShortcuts;
        internal ToolStripMenuItem menuOptions;
        internal ToolStripMenuItem menuRegister;
        internal ToolStripMenuItem menuAbout;
        internal ToolStripComboBox menuBarSearch;
        internal ToolStripMenuItem menuHelp;
        internal ToolStripMenuItem rootFile;
        internal ToolStripMenuItem rootEdit;
        internal ToolStripMenuItem rootView;
        internal ToolStripMenuItem rootTools;
        internal ToolStripMenuItem rootHelp;
        internal ToolStripSeparator separatorNewFile;
        internal ToolStripSeparator separatorOpenFile;
        internal ToolStripSeparator separatorClose;
        internal ToolStripSeparator separatorSave;
        internal ToolStripSeparator separatorPrint;
        internal ToolStripSeparator separatorRecent;
        internal ToolStripSeparator separatorUndoRedo;
        internal ToolStripSeparator separatorClipboard;
        internal ToolStripSeparator separatorToolbars;
        internal ToolStripSeparator separatorShortcuts;
        internal ToolStripSeparator separatorRegister;
        internal ToolStripSeparator separatorHelp;
        internal ToolStripMenuItem menuTipOfTheDay;
        /// <summary>
        /// Interval 600 ms against 650 ms for startupPresentContent, so when Load starts both, the
        /// tip tick comes about 50 ms before the startup content tick.
        /// </summary>
        private Timer showTipTimer;
        private Timer startupPresentContent;
        /// <summary>
        /// Bound to menuRecentFiles and set to load and save its list through application settings
        /// by itself.
        /// </summary>
        internal RecentFilesList recentFiles;
        internal SandDockManager sandDockManager;
        internal ToolStripMenuItem menuDonate;
        internal StatusStrip statusStrip;
        internal ToolStripStatusLabel simpleStatus;
        /// <summary>
        /// Attached to this form with automatic settings load and save, so the window's stored
        /// placement is handled outside this class.
        /// </summary>
        internal FormPersist persister;
        internal SandBarManager sandBarManager;
        /// <summary>
        /// Four edge containers share sandBarManager. Each starts with zero width or height and
        /// takes space only when a toolbar is docked into it.
        /// </summary>
        internal ToolBarContainer leftSandBarDock;
        internal ToolBarContainer rightSandBarDock;
        internal ToolBarContainer bottomSandBarDock;
        internal ToolBarContainer topSandBarDock;
        /// <summary>
        /// Its only context item, Show Window, calls RestoreFromTray. Minimizing to the tray
        /// happens in PlateauMainForm_SizeChanged.
        /// </summary>
        internal NotifyIcon notify;
        private ContextMenuStrip notifyContext;
        private ToolStripMenuItem restoreApplicationToolStripMenuItem;

        /// <summary>
        /// Designer-generated. Menu texts that contain {0} are formatted elsewhere. The SandBar
        /// dock Guids identify toolbar containers in saved layouts, so changing them loses the
        /// saved toolbar positions.
        /// </summary>
        private void 
            InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlateauMainForm));
            this.sandDockManager = new TD.SandDock.SandDockManager();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.simpleStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.rootFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNewFile = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorNewFile = new System.Windows.Forms.ToolStripSeparator();
            this.menuOpenFile = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorOpenFile = new System.Windows.Forms.ToolStripSeparator();
            this.menuCloseFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCloseAllFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCloseAllBrowsers = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorClose = new System.Windows.Forms.ToolStripSeparator();
            this.menuSaveFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSaveAllFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorSave = new System.Windows.Forms.ToolStripSeparator();
            this.menuPageSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorPrint = new System.Windows.Forms.ToolStripSeparator();
            this.menuRecentFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorRecent = new System.Windows.Forms.ToolStripSeparator();
            this.menuQuit = new System.Windows.Forms.ToolStripMenuItem();
            this.rootEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorUndoRedo = new System.Windows.Forms.ToolStripSeparator();
            this.menuCut = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorClipboard = new System.Windows.Forms.ToolStripSeparator();
            this.menuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.rootView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuToolbars = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorToolbars = new System.Windows.Forms.ToolStripSeparator();
            this.menuHideAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuShowAll = new System.Windows.Forms.ToolStripMenuItem();
            this.rootTools = new System.Windows.Forms.ToolStripMenuItem();
            this.menuKeyboardShortcuts = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorShortcuts = new System.Windows.Forms.ToolStripSeparator();
            this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.rootHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTipOfTheDay = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorHelp = new System.Windows.Forms.ToolStripSeparator();
            this.menuRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDonate = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorRegister = new System.Windows.Forms.ToolStripSeparator();
            this.menuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBarSearch = new System.Windows.Forms.ToolStripComboBox();
            this.showTipTimer = new System.Windows.Forms.Timer(this.components);
            this.startupPresentContent = new System.Windows.Forms.Timer(this.components);
            this.recentFiles = new Elvito.Onyx.RecentFilesList(this.components);
            this.persister = new Elvito.Onyx.FormPersist(this.components);
            this.sandBarManager = new TD.SandBar.SandBarManager(this.components);
            this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
            this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
            this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
            this.topSandBarDock = new TD.SandBar.ToolBarContainer();
            this.notify = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.restoreApplicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.notifyContext.SuspendLayout();
            this.SuspendLayout();
            // 
            // sandDockManager
            // 
            this.sandDockManager.DockSystemContainer = this;
            this.sandDockManager.OwnerForm = this;
            this.sandDockManager.Renderer = new TD.SandDock.Rendering.Office2007Renderer();
            this.sandDockManager.SerializeTabbedDocuments = true;
            this.sandDockManager.ActiveTabbedDocumentChanged += new System.EventHandler(this.sandDockManager_ActiveTabbedDocumentChanged);
            this.sandDockManager.DockControlRemoved += new TD.SandDock.DockControlEventHandler(this.sandDockManager_DockControlRemoved);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.simpleStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 292);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(464, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip1";
            // 
            // simpleStatus
            // 
            this.simpleStatus.BackColor = System.Drawing.SystemColors.Control;
            this.simpleStatus.Name = "simpleStatus";
            this.simpleStatus.Size = new System.Drawing.Size(35, 17);
            this.simpleStatus.Text = "Idle...";
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rootFile,
            this.rootEdit,
            this.rootView,
            this.rootTools,
            this.rootHelp,
            this.menuBarSearch});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(464, 27);
            this.mainMenu.TabIndex = 4;
            this.mainMenu.Text = "menuStrip1";
            // 
            // rootFile
            // 
            this.rootFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNewFile,
            this.separatorNewFile,
            this.menuOpenFile,
            this.separatorOpenFile,
            this.menuCloseFile,
            this.menuCloseAllFiles,
            this.menuCloseAllBrowsers,
            this.separatorClose,
            this.menuSaveFile,
            this.menuSaveAs,
            this.menuSaveAllFiles,
            this.separatorSave,
            this.menuPageSetup,
            this.menuPrintPreview,
            this.menuPrint,
            this.separatorPrint,
            this.menuRecentFiles,
            this.separatorRecent,
            this.menuQuit});
            this.rootFile.Name = "rootFile";
            this.rootFile.Size = new System.Drawing.Size(37, 23);
            this.rootFile.Text = "&File";
            // 
            // menuNewFile
            // 
            this.menuNewFile.Image = global::Elvito.Plateau.Properties.Resources.NewFile;
            this.menuNewFile.Name = "menuNewFile";
            this.menuNewFile.Size = new System.Drawing.Size(195, 22);
            this.menuNewFile.Text = "&New File";
            // 
            // separatorNewFile
            // 
            this.separatorNewFile.Name = "separatorNewFile";
            this.separatorNewFile.Size = new System.Drawing.Size(192, 6);
            // 
            // menuOpenFile
            // 
            this.menuOpenFile.Image = global::Elvito.Plateau.Properties.Resources.OpenFile;
            this.menuOpenFile.Name = "menuOpenFile";
            this.menuOpenFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
            this.menuOpenFile.Size = new System.Drawing.Size(195, 22);
            this.menuOpenFile.Text = "&Open File...";
            this.menuOpenFile.Click += new System.EventHandler(this.menuOpenFile_Click);
            // 
            // separatorOpenFile
            // 
            this.separatorOpenFile.Name = "separatorOpenFile";
            this.separatorOpenFile.Size = new System.Drawing.Size(192, 6);
            // 
            // menuCloseFile
            // 
            this.menuCloseFile.Name = "menuCloseFile";
            this.menuCloseFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Control)));
            this.menuCloseFile.Size = new System.Drawing.Size(195, 22);
            this.menuCloseFile.Text = "&Close File";
            // 
            // menuCloseAllFiles
            // 
            this.menuCloseAllFiles.Image = global::Elvito.Plateau.Properties.Resources.CloseAllFiles;
            this.menuCloseAllFiles.Name = "menuCloseAllFiles";
            this.menuCloseAllFiles.ShortcutKeys = System.Windows.Forms.Keys.F12;
            this.menuCloseAllFiles.Size = new System.Drawing.Size(195, 22);
            this.menuCloseAllFiles.Text = "Close &All Files";
            // 
            // menuCloseAllBrowsers
            // 
            this.menuCloseAllBrowsers.Image = global::Elvito.Plateau.Properties.Resources.CloseAllBrowsers;
            this.menuCloseAllBrowsers.Name = "menuCloseAllBrowsers";
            this.menuCloseAllBrowsers.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.menuCloseAllBrowsers.Size = new System.Drawing.Size(195, 22);
            this.menuCloseAllBrowsers.Text = "Close All &Browsers";
            this.menuCloseAllBrowsers.Click += new System.EventHandler(this.menuCloseAllBrowsers_Click);
            // 
            // separatorClose
            // 
            this.separatorClose.Name = "separatorClose";
            this.separatorClose.Size = new System.Drawing.Size(192, 6);
            // 
            // menuSaveFile
            // 
            this.menuSaveFile.Image = global::Elvito.Plateau.Properties.Resources.SaveFile;
            this.menuSaveFile.Name = "menuSaveFile";
            this.menuSaveFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
            this.menuSaveFile.Size = new System.Drawing.Size(195, 22);
            this.menuSaveFile.Text = "&Save File";
            // 
            // menuSaveAs
            // 
            this.menuSaveAs.Image = global::Elvito.Plateau.Properties.Resources.SaveFileAs;
            this.menuSaveAs.Name = "menuSaveAs";
            this.menuSaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control)));
            this.menuSaveAs.Size = new System.Drawing.Size(195, 22);
            this.menuSaveAs.Text = "Save File &As...";
            // 
            // menuSaveAllFiles
            // 
            this.menuSaveAllFiles.Image = global::Elvito.Plateau.Properties.Resources.SaveAllFiles;
            this.menuSaveAllFiles.Name = "menuSaveAllFiles";
            this.menuSaveAllFiles.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
            this.menuSaveAllFiles.Size = new System.Drawing.Size(195, 22);
            this.menuSaveAllFiles.Text = "Save All Fi&les";
            // 
            // separatorSave
            // 
            this.separatorSave.Name = "separatorSave";
            this.separatorSave.Size = new System.Drawing.Size(192, 6);
            // 
            // menuPageSetup
            // 
            this.menuPageSetup.Name = "menuPageSetup";
            this.menuPageSetup.Size = new System.Drawing.Size(195, 22);
            this.menuPageSetup.Text = "Page S&etup...";
            this.menuPageSetup.Click += new System.EventHandler(this.menuPageSetup_Click);
            // 
            // menuPrintPreview
            // 
            this.menuPrintPreview.Image = global::Elvito.Plateau.Properties.Resources.PrintPreview;
            this.menuPrintPreview.Name = "menuPrintPreview";
            this.menuPrintPreview.Size = new System.Drawing.Size(195, 22);
            this.menuPrintPreview.Text = "Print Previe&w...";
            this.menuPrintPreview.Click += new System.EventHandler(this.menuPrintPreview_Click);
            // 
            // menuPrint
            // 
            this.menuPrint.Image = global::Elvito.Plateau.Properties.Resources.Print;
            this.menuPrint.Name = "menuPrint";
            this.menuPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.menuPrint.Size = new System.Drawing.Size(195, 22);
            this.menuPrint.Text = "Prin&t...";
            this.menuPrint.Click += new System.EventHandler(this.menuPrint_Click);
            // 
            // separatorPrint
            // 
            this.separatorPrint.Name = "separatorPrint";
            this.separatorPrint.Size = new System.Drawing.Size(192, 6);
            // 
            // menuRecentFiles
            // 
            this.menuRecentFiles.Name = "menuRecentFiles";
            this.menuRecentFiles.Size = new System.Drawing.Size(195, 22);
            this.menuRecentFiles.Text = "Recent &Files";
            // 
            // separatorRecent
            // 
            this.separatorRecent.Name = "separatorRecent";
            this.separatorRecent.Size = new System.Drawing.Size(192, 6);
            // 
            // menuQuit
            // 
            this.menuQuit.Name = "menuQuit";
            this.menuQuit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
            this.menuQuit.Size = new System.Drawing.Size(195, 22);
            this.menuQuit.Text = "&Quit {0}";
            this.menuQuit.Click += new System.EventHandler(this.menuQuit_Click);
            // 
            // rootEdit
            // 
            this.rootEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUndo,
            this.menuRedo,
            this.separatorUndoRedo,
            this.menuCut,
            this.menuCopy,
            this.menuPaste,
            this.menuDelete,
            this.separatorClipboard,
            this.menuSelectAll});
            this.rootEdit.Name = "rootEdit";
            this.rootEdit.Size = new System.Drawing.Size(39, 23);
            this.rootEdit.Text = "&Edit";
            // 
            // menuUndo
            // 
            this.menuUndo.Image = global::Elvito.Plateau.Properties.Resources.Undo;
            this.menuUndo.Name = "menuUndo";
            this.menuUndo.Size = new System.Drawing.Size(164, 22);
            this.menuUndo.Text = "&Undo";
            this.menuUndo.Click += new System.EventHandler(this.menuUndo_Click);
            // 
            // menuRedo
            // 
            this.menuRedo.Image = global::Elvito.Plateau.Properties.Resources.Redo;
            this.menuRedo.Name = "menuRedo";
            this.menuRedo.Size = new System.Drawing.Size(164, 22);
            this.menuRedo.Text = "&Redo";
            this.menuRedo.Click += new System.EventHandler(this.menuRedo_Click);
            // 
            // separatorUndoRedo
            // 
            this.separatorUndoRedo.Name = "separatorUndoRedo";
            this.separatorUndoRedo.Size = new System.Drawing.Size(161, 6);
            // 
            // menuCut
            // 
            this.menuCut.Image = global::Elvito.Plateau.Properties.Resources.Cut;
            this.menuCut.Name = "menuCut";
            this.menuCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.menuCut.Size = new System.Drawing.Size(164, 22);
            this.menuCut.Text = "Cu&t";
            this.menuCut.Click += new System.EventHandler(this.menuCut_Click);
            // 
            // menuCopy
            // 
            this.menuCopy.Image = global::Elvito.Plateau.Properties.Resources.Copy;
            this.menuCopy.Name = "menuCopy";
            this.menuCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.menuCopy.Size = new System.Drawing.Size(164, 22);
            this.menuCopy.Text = "&Copy";
            this.menuCopy.Click += new System.EventHandler(this.menuCopy_Click);
            // 
            // menuPaste
            // 
            this.menuPaste.Image = global::Elvito.Plateau.Properties.Resources.Paste;
            this.menuPaste.Name = "menuPaste";
            this.menuPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.menuPaste.Size = new System.Drawing.Size(164, 22);
            this.menuPaste.Text = "&Paste";
            this.menuPaste.Click += new System.EventHandler(this.menuPaste_Click);
            // 
            // menuDelete
            // 
            this.menuDelete.Image = global::Elvito.Plateau.Properties.Resources.Delete;
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.Size = new System.Drawing.Size(164, 22);
            this.menuDelete.Text = "&Delete";
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // separatorClipboard
            // 
            this.separatorClipboard.Name = "separatorClipboard";
            this.separatorClipboard.Size = new System.Drawing.Size(161, 6);
            // 
            // menuSelectAll
            // 
            this.menuSelectAll.Name = "menuSelectAll";
            this.menuSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.menuSelectAll.Size = new System.Drawing.Size(164, 22);
            this.menuSelectAll.Text = "Select &All";
            this.menuSelectAll.Click += new System.EventHandler(this.menuSelectAll_Click);
            // 
            // rootView
            // 
            this.rootView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuToolbars,
            this.separatorToolbars,
            this.menuHideAll,
            this.menuShowAll});
            this.rootView.Name = "rootView";
            this.rootView.Size = new System.Drawing.Size(44, 23);
            this.rootView.Text = "&View";
            // 
            // menuToolbars
            // 
            this.menuToolbars.Name = "menuToolbars";
            this.menuToolbars.Size = new System.Drawing.Size(235, 22);
            this.menuToolbars.Text = "&Toolbars";
            // 
            // separatorToolbars
            // 
            this.separatorToolbars.Name = "separatorToolbars";
            this.separatorToolbars.Size = new System.Drawing.Size(232, 6);
            // 
            // menuHideAll
            // 
            this.menuHideAll.Image = global::Elvito.Plateau.Properties.Resources.HideAllWindows;
            this.menuHideAll.Name = "menuHideAll";
            this.menuHideAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt)));
            this.menuHideAll.Size = new System.Drawing.Size(235, 22);
            this.menuHideAll.Text = "&Hide All Windows";
            this.menuHideAll.Click += new System.EventHandler(this.menuHideAll_Click);
            // 
            // menuShowAll
            // 
            this.menuShowAll.Image = global::Elvito.Plateau.Properties.Resources.ShowAllWindows;
            this.menuShowAll.Name = "menuShowAll";
            this.menuShowAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt)));
            this.menuShowAll.Size = new System.Drawing.Size(235, 22);
            this.menuShowAll.Text = "&Show All Windows";
            this.menuShowAll.Click += new System.EventHandler(this.menuShowAll_Click);
            // 
            // rootTools
            // 
            this.rootTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuKeyboardShortcuts,
            this.separatorShortcuts,
            this.menuOptions});
            this.rootTools.Name = "rootTools";
            this.rootTools.Size = new System.Drawing.Size(48, 23);
            this.rootTools.Text = "&Tools";
            // 
            // menuKeyboardShortcuts
            // 
            this.menuKeyboardShortcuts.Image = global::Elvito.Plateau.Properties.Resources.KeyboardShortcuts;
            this.menuKeyboardShortcuts.Name = "menuKeyboardShortcuts";
            this.menuKeyboardShortcuts.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Control)));
            this.menuKeyboardShortcuts.Size = new System.Drawing.Size(227, 22);
            this.menuKeyboardShortcuts.Text = "&Keyboard Shortcuts...";
            this.menuKeyboardShortcuts.Click += new System.EventHandler(this.menuKeyboardShortcuts_Click);
            // 
            // separatorShortcuts
            // 
            this.separatorShortcuts.Name = "separatorShortcuts";
            this.separatorShortcuts.Size = new System.Drawing.Size(224, 6);
            // 
            // menuOptions
            // 
            this.menuOptions.Image = global::Elvito.Plateau.Properties.Resources.Options;
            this.menuOptions.Name = "menuOptions";
            this.menuOptions.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control)));
            this.menuOptions.Size = new System.Drawing.Size(227, 22);
            this.menuOptions.Text = "&Options...";
            this.menuOptions.Click += new System.EventHandler(this.menuOptions_Click);
            // 
            // rootHelp
            // 
            this.rootHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelp,
            this.menuTipOfTheDay,
            this.separatorHelp,
            this.menuRegister,
            this.menuDonate,
            this.separatorRegister,
            this.menuAbout});
            this.rootHelp.Name = "rootHelp";
            this.rootHelp.Size = new System.Drawing.Size(44, 23);
            this.rootHelp.Text = "&Help";
            // 
            // menuHelp
            // 
            this.menuHelp.Image = global::Elvito.Plateau.Properties.Resources.Help;
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control)));
            this.menuHelp.Size = new System.Drawing.Size(247, 22);
            this.menuHelp.Text = "Help";
            this.menuHelp.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menuTipOfTheDay
            // 
            this.menuTipOfTheDay.Image = global::Elvito.Plateau.Properties.Resources.Tip;
            this.menuTipOfTheDay.Name = "menuTipOfTheDay";
            this.menuTipOfTheDay.Size = new System.Drawing.Size(247, 22);
            this.menuTipOfTheDay.Text = "Show {0}...";
            this.menuTipOfTheDay.Click += new System.EventHandler(this.menuTipOfTheDay_Click);
            // 
            // separatorHelp
            // 
            this.separatorHelp.Name = "separatorHelp";
            this.separatorHelp.Size = new System.Drawing.Size(244, 6);
            // 
            // menuRegister
            // 
            this.menuRegister.Image = global::Elvito.Plateau.Properties.Resources.Register;
            this.menuRegister.Name = "menuRegister";
            this.menuRegister.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
            this.menuRegister.Size = new System.Drawing.Size(247, 22);
            this.menuRegister.Text = "&Register {0} Application...";
            this.menuRegister.Click += new System.EventHandler(this.menuRegister_Click);
            // 
            // menuDonate
            // 
            this.menuDonate.Image = global::Elvito.Plateau.Properties.Resources.Donate;
            this.menuDonate.Name = "menuDonate";
            this.menuDonate.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
            this.menuDonate.Size = new System.Drawing.Size(247, 22);
            this.menuDonate.Text = "Donate...";
            this.menuDonate.Click += new System.EventHandler(this.menuDonate_Click);
            // 
            // separatorRegister
            // 
            this.separatorRegister.Name = "separatorRegister";
            this.separatorRegister.Size = new System.Drawing.Size(244, 6);
            // 
            // menuAbout
            // 
            this.menuAbout.Image = global::Elvito.Plateau.Properties.Resources.About;
            this.menuAbout.Name = "menuAbout";
            this.menuAbout.Size = new System.Drawing.Size(247, 22);
            this.menuAbout.Text = "&About {0}...";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuBarSearch
            // 
            this.menuBarSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.menuBarSearch.ForeColor = System.Drawing.Color.Gray;
            this.menuBarSearch.Name = "menuBarSearch";
            this.menuBarSearch.Size = new System.Drawing.Size(160, 23);
            // 
            // showTipTimer
            // 
            this.showTipTimer.Interval = 600;
            this.showTipTimer.Tick += new System.EventHandler(this.showTipTimer_Tick);
            // 
            // startupPresentContent
            // 
            this.startupPresentContent.Interval = 650;
            this.startupPresentContent.Tick += new System.EventHandler(this.startupPresentContent_Tick);
            // 
            // recentFiles
            // 
            this.recentFiles.AttachedForm = this;
            this.recentFiles.AutoLoadSaveApplicationSettings = true;
            this.recentFiles.ToolStripMenuItem = this.menuRecentFiles;
            // 
            // persister
            // 
            this.persister.AttachedForm = this;
            this.persister.AutoLoadSaveApplicationSettings = true;
            // 
            // sandBarManager
            // 
            this.sandBarManager.OwnerForm = this;
            this.sandBarManager.Renderer = new TD.SandBar.WhidbeyRenderer();
            // 
            // leftSandBarDock
            // 
            this.leftSandBarDock.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftSandBarDock.Guid = new System.Guid("f01ba120-6b11-4ed0-8da3-20e3b957d081");
            this.leftSandBarDock.Location = new System.Drawing.Point(0, 27);
            this.leftSandBarDock.Manager = this.sandBarManager;
            this.leftSandBarDock.Name = "leftSandBarDock";
            this.leftSandBarDock.Size = new System.Drawing.Size(0, 265);
            this.leftSandBarDock.TabIndex = 5;
            // 
            // rightSandBarDock
            // 
            this.rightSandBarDock.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightSandBarDock.Guid = new System.Guid("b9820ff1-72b8-48a5-a340-7936f96c5fee");
            this.rightSandBarDock.Location = new System.Drawing.Point(464, 27);
            this.rightSandBarDock.Manager = this.sandBarManager;
            this.rightSandBarDock.Name = "rightSandBarDock";
            this.rightSandBarDock.Size = new System.Drawing.Size(0, 265);
            this.rightSandBarDock.TabIndex = 6;
            // 
            // bottomSandBarDock
            // 
            this.bottomSandBarDock.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomSandBarDock.Guid = new System.Guid("bc0966a8-30ac-49bb-8188-b7305efb321e");
            this.bottomSandBarDock.Location = new System.Drawing.Point(0, 292);
            this.bottomSandBarDock.Manager = this.sandBarManager;
            this.bottomSandBarDock.Name = "bottomSandBarDock";
            this.bottomSandBarDock.Size = new System.Drawing.Size(464, 0);
            this.bottomSandBarDock.TabIndex = 7;
            // 
            // topSandBarDock
            // 
            this.topSandBarDock.Dock = System.Windows.Forms.DockStyle.Top;
            this.topSandBarDock.Guid = new System.Guid("38d2f6bb-e3f4-478f-a6c1-a6ecd4ce2bab");
            this.topSandBarDock.Location = new System.Drawing.Point(0, 27);
            this.topSandBarDock.Manager = this.sandBarManager;
            this.topSandBarDock.Name = "topSandBarDock";
            this.topSandBarDock.Size = new System.Drawing.Size(464, 0);
            this.topSandBarDock.TabIndex = 8;
            // 
            // notify
            // 
            this.notify.ContextMenuStrip = this.notifyContext;
            // 
            // notifyContext
            // 
            this.notifyContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restoreApplicationToolStripMenuItem});
            this.notifyContext.Name = "notifyContext";
            this.notifyContext.Size = new System.Drawing.Size(155, 48);
            // 
            // restoreApplicationToolStripMenuItem
            // 
            this.restoreApplicationToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.restoreApplicationToolStripMenuItem.Name = "restoreApplicationToolStripMenuItem";
            this.restoreApplicationToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.restoreApplicationToolStripMenuItem.Text = "Show Window";
            this.restoreApplicationToolStripMenuItem.Click += new System.EventHandler(this.restoreApplicationToolStripMenuItem_Click);
            // 
            // PlateauMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.ClientSize = new System.Drawing.Size(464, 314);
            this.Controls.Add(this.leftSandBarDock);
            this.Controls.Add(this.rightSandBarDock);
            this.Controls.Add(this.bottomSandBarDock);
            this.Controls.Add(this.topSandBarDock);
            this.Controls.Add(this.mainMenu);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(480, 350);
            this.Name = "PlateauMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Plateau";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PlateauMainForm_FormClosed);
            this.Load += new System.EventHandler(this.PlateauMainForm_Load);
            this.SizeChanged += new System.EventHandler(this.PlateauMainForm_SizeChanged);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.notifyContext.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #region Initialization

        /// <summary>
        /// The configuration object is the only dependency. The form keeps the reference and does
        /// not create or dispose it.
        /// </summary>
        public 
            PlateauMainForm(PlateauConfiguration configuration)
        {
            // Stored before InitializeComponent because designer-wired events such as SizeChanged
            // can fire during layout and read Configuration.
            memberConfiguration = configuration;

            // Builds every control and wires all designer event handlers, including Load,
            // SizeChanged and FormClosed.
            InitializeComponent();
            
            // Required for OnKeyDown and OnKeyUp to receive keys while a child control has focus.
            KeyPreview = true;
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Read-only, so every handler in the form uses the same configuration instance.
        /// </summary>
        public PlateauConfiguration 
            Configuration {
            get { return memberConfiguration; }
        }

        #endregion
        #region Standard Window Functionality

        /// <summary>
        /// Shows no dialog of its own; loading is done entirely by Configuration.Documents.
        /// </summary>
        public void
            OpenFile()
        {
            Configuration.Documents.Load();
        }

        /// <summary>
        /// Close raises FormClosed, which runs Configuration.SaveLayout, so quitting through the
        /// menu saves the layout too.
        /// </summary>
        public void 
            CloseApplication()
        {
            Close();
        }

        /// <summary>
        /// Print, PrintSetup and PrintPreview forward straight to the configuration, which decides
        /// which document is printed.
        /// </summary>
        public void
            Print()
        {
            Configuration.OnPrint();
        }

        public void
            PrintSetup()
        {
            Configuration.OnPrintSetup();
        }

        public void
            PrintPreview()
        {
            Configuration.OnPrintPreview();
        }

        #endregion
        #region Standalone

        /// <summary>
        /// Used when a single control replaces the docked workspace. The fill control is brought to
        /// the front so that docking gives it the space left over by the menu, toolbars and status
        /// strip.
        /// </summary>
        internal void
            SetStandaloneApplication(Control control)
        {
            // Replaces the AppWorkspace background, which is meant for an empty document area.
            BackColor = SystemColors.Control;

            // Setting Dock before Add means the control is laid out as fill as soon as it joins
            // Controls.
            control.Dock = DockStyle.Fill;
            control.Visible = true;
            Controls.Add(control);
            control.BringToFront();
        }

        #endregion
        #region Undo/Redo Helpers

        /// <summary>
        /// Calls a parameterless method chosen by name on the control. The lookup ignores case and
        /// includes non-public methods, so any control that exposes Undo, Copy and so on works
        /// without a shared interface. The result is false when no such method exists, when the
        /// control is null, or when the method throws, because the catch swallows every exception.
        /// </summary>
        private Boolean
            CallMethodOnControl(Control control, String methodName)
        {
            // The single try covers a null control too: control.GetType() throws
            // NullReferenceException, the catch swallows it, and the result is false.
            try {
                // If a name matches more than one overload, GetMethod throws
                // AmbiguousMatchException. The catch turns that into false, just like a missing
                // method.
                MethodInfo info = control.GetType().GetMethod(methodName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                if (info != null) {
                    // The arguments are null, so only methods that take no parameters can succeed;
                    // any other signature throws inside the try and gives false.
                    info.Invoke(control, null);
                    // Any return value of the invoked method is ignored. For example, if a
                    // control's Undo returns false because nothing was undone, this still returns
                    // true.
                    return(true);
                }
            } catch {
            }
            // Reached when the method is missing, the control is null or any exception was thrown.
            return(false);
        }

        /// <summary>
        /// Reports only that a method with this name exists. It does not check whether the control
        /// currently has anything to undo or redo.
        /// </summary>
        private Boolean
            CanCallMethodOnControl(Control control, String methodName)
        {
            // Uses the same lookup flags as CallMethodOnControl, so a name that can be called by
            // name is also reported as callable.
            try {
                MethodInfo info = control.GetType().GetMethod(methodName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                if (info != null) {
                    // A method that takes parameters still gives true here, even though
                    // CallMethodOnControl would fail on it.
                    return (true);
                }
            }
            catch {
            }
            // A null control also ends here, because the NullReferenceException is caught.
            return (false);
        }


        /// <summary>
        /// True means an Undo method was found and ran without throwing, not that anything changed.
        /// </summary>
        public Boolean
            Undo() {
            Control control = GetTrueActiveControl();
            return CallMethodOnControl(control, "Undo");
        }

        /// <summary>
        /// Same contract as Undo, with the name Redo.
        /// </summary>
        public Boolean
            Redo() {
            Control control = GetTrueActiveControl();
            return CallMethodOnControl(control, "Redo");
        }

        /// <summary>
        /// The explicit null check is needed because GetTrueActiveControl returns null when nothing
        /// is focused.
        /// </summary>
        public Boolean
            CanIntegralUndo() {
            Control control = GetTrueActiveControl();
            if (control == null) return (false);

            // The null case has already returned, so any remaining false comes from a missing or
            // ambiguous method.
            return CanCallMethodOnControl(control, "Undo");
        }

        public Boolean
            CanIntegralRedo() {
            Control control = GetTrueActiveControl();
            if (control == null) return (false);

            // Same contract as CanIntegralUndo, with the name Redo.
            return CanCallMethodOnControl(control, "Redo");
        }
        #endregion

        #region Actions

        /// <summary>
        /// Stopped first so that the one-shot tip is not shown again on every later interval.
        /// </summary>
        private void
            showTipTimer_Tick(object sender, EventArgs e)
        {
            showTipTimer.Stop();
            Configuration.Tips.Show();
        }

        /// <summary>
        /// Stopped first, making the startup content a one-time action.
        /// </summary>
        private void
            startupPresentContent_Tick(object sender, EventArgs e)
        {
            startupPresentContent.Stop();
            Configuration.OnStartupPresentContent();
        }

        /// <summary>
        /// The layout is saved after the form has closed, so it reflects the final docking state.
        /// </summary>
        private void 
            PlateauMainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Configuration.SaveLayout();
        }

        /// <summary>
        /// Both popups are deferred to timer ticks so that they appear after the main window has
        /// been shown, rather than during Load. The tip timer is started only when tips are allowed
        /// and enabled in the settings.
        /// </summary>
        private void
            PlateauMainForm_Load(object sender, EventArgs e)
        {
            // Allowed is tested first, so the user setting is read only when the tips feature is
            // available.
            if (Configuration.Tips.Allowed && Configuration.Settings.ShowTipsOnStartup) {
                showTipTimer.Start();
            }

            // Started on every launch, with no setting checked, unlike the tip timer.
            startupPresentContent.Start();
        }

        /// <summary>
        /// A tab's content is taken to be its first child, a DocumentControl. The status bar is
        /// reset before the tab is told it is active, so the tab can write its own status
        /// afterwards.
        /// </summary>
        private void 
            sandDockManager_ActiveTabbedDocumentChanged(object sender, EventArgs e) {
            TabbedDocument document = (TabbedDocument)sandDockManager.ActiveTabbedDocument;
            if (document.Available()) {
                // The cast and Controls[0] throw if a tab has no children or its first child is
                // not a DocumentControl.
                DocumentControl control = (DocumentControl)document.Controls[0];

                Configuration.StatusBar.ResetStatusBar();
                control.TabActivated();
            }
        }

        /// <summary>
        /// Resets the status bar only when the last tabbed document is removed, so stale text from
        /// a closed document does not remain.
        /// </summary>
        private void 
            sandDockManager_DockControlRemoved(object sender, DockControlEventArgs e) {
            if (e.DockControl is TabbedDocument) {
                // The count is taken while handling the removal, so reaching zero here means no
                // document controls remain.
                if (Configuration.Documents.GetAllDocumentControls().Count == 0) {
                    Configuration.StatusBar.ResetStatusBar();
                }
            }
        }

        #endregion

        /// <summary>
        /// The result is discarded. With no focused control the call gives false, and the menu item
        /// silently does nothing.
        /// </summary>
        private void menuPaste_Click(object sender, EventArgs e)
        {
            Control control = GetTrueActiveControl();
            CallMethodOnControl(control , "Paste");
        }

        /// <summary>
        /// Same pattern as Paste: the focused leaf control's Copy method is called by name if it
        /// exists.
        /// </summary>
        private void menuCopy_Click(object sender, EventArgs e)
        {
            Control control = GetTrueActiveControl();
            CallMethodOnControl(control, "Copy");
        }

        /// <summary>
        /// Same pattern, using the focused control's Cut method.
        /// </summary>
        private void menuCut_Click(object sender, EventArgs e)
        {
            Control control = GetTrueActiveControl();
            CallMethodOnControl(control, "Cut");
        }

        /// <summary>
        /// Same pattern, using the focused control's Delete method.
        /// </summary>
        private void menuDelete_Click(object sender, EventArgs e)
        {
            Control control = GetTrueActiveControl();
            CallMethodOnControl(control, "Delete");
        }

        /// <summary>
        /// Same pattern, using the focused control's SelectAll method.
        /// </summary>
        private void menuSelectAll_Click(object sender, EventArgs e)
        {
            Control control = GetTrueActiveControl();
            CallMethodOnControl(control, "SelectAll");
        }

        private void menuUndo_Click(object sender, EventArgs e)
        {
            // The Boolean result is ignored, so a failed undo gives no feedback.
            Undo();
        }

        private void menuRedo_Click(object sender, EventArgs e)
        {
            Redo();
        }

        private void menuAbout_Click(object sender, EventArgs e)
        {
            Configuration.ShowAbout();
        }

        private void menuOpenFile_Click(object sender, EventArgs e)
        {
            OpenFile();
        }

        private void menuRegister_Click(object sender, EventArgs e)
        {
        }

        private void menuHelp_Click(object sender, EventArgs e)
        {
            Configuration.Help.Show();
        }

        private void menuOptions_Click(object sender, EventArgs e)
        {
            Configuration.ShowOptions();
        }

        private void menuKeyboardShortcuts_Click(object sender, EventArgs e)
        {
            Configuration.ShowKeyboardShortcuts();
        }

        private void menuTipOfTheDay_Click(object sender, EventArgs e)
        {
            Configuration.Tips.Show();
        }

        private void menuQuit_Click(object sender, EventArgs e)
        {
            CloseApplication();
        }

        private void menuPageSetup_Click(object sender, EventArgs e)
        {
            PrintSetup();
        }

        private void menuPrintPreview_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }

        private void menuPrint_Click(object sender, EventArgs e)
        {
            Print();
        }

        private void menuDonate_Click(object sender, EventArgs e)
        {
            Configuration.Registration.Donate();
        }

        private void menuCloseAllBrowsers_Click(object sender, EventArgs e)
        {
            Configuration.Documents.CloseAllBrowsers();
        }

        private void menuHideAll_Click(object sender, EventArgs e)
        {
            Configuration.DockWindows.HideAll();
        }

        private void menuShowAll_Click(object sender, EventArgs e)
        {
            Configuration.DockWindows.ShowAll();
        }

        /// <summary>
        /// Walks down through nested ContainerControl.ActiveControl links until it reaches a
        /// control that is not a container, so that the Edit commands reach the focused leaf
        /// control rather than a user control or split container. The result is null when nothing
        /// inside a container has focus.
        /// </summary>
        public Control GetTrueActiveControl() {
            // Example: the form's ActiveControl is a UserControl whose ActiveControl is a TextBox.
            // The first pass moves control to the TextBox, the while test fails because a TextBox
            // is not a ContainerControl, and the TextBox is returned.
            Control control = ActiveControl;

            do {
                // The do/while body runs once, so a non-container ActiveControl, or a null one, is
                // returned as it is without being dereferenced.
                if (!(control is ContainerControl)) break;
                // A container with no focused child yields null here, which ends the loop and is
                // returned.
                control = ((ContainerControl)control).ActiveControl;
            }

            while (control != null && control is ContainerControl);

            return (control);
        }

        /// <summary>
        /// Called when a second launch hands its arguments to this running instance. The window is
        /// brought forward and restored from minimized before the arguments are processed, so any
        /// document they open is visible.
        /// </summary>
        public override void NewCommandLineArguments(String[] args) {
            // BringToFront, Focus and Activate are all called. Activate is what asks the system to
            // give this window the foreground.
            BringToFront();
            Focus();
            Activate();

            // A minimized window stays minimized after Activate, so its state is set back to
            // Normal here.
            if (WindowState == FormWindowState.Minimized) {
                WindowState = FormWindowState.Normal;
            }

            // Runs last, so documents opened from the arguments appear in a window that is already
            // visible.
            Configuration.OnSingleInstanceCommandLine(args);
        }

        /// <summary>
        /// SizeChanged is also raised when the window is minimized. Tray minimizing happens only
        /// when the platform allows it and the user setting is on.
        /// </summary>
        private void PlateauMainForm_SizeChanged(object sender, EventArgs e) {
            // AllowMinimizeToTray is checked before the user setting, and the check only runs
            // while the window is minimized.
            if (WindowState == FormWindowState.Minimized && Configuration.TrayIcon.AllowMinimizeToTray && Configuration.Settings.MinimizeToTray) {
                Configuration.Window.MinimizeToTray();
            }
        }

        private void restoreApplicationToolStripMenuItem_Click(object sender, EventArgs e) {
            // The only action in the tray icon's context menu.
            Configuration.Window.RestoreFromTray();
        }

        /// <summary>
        /// With KeyPreview set, the form sees Ctrl+Y and Ctrl+Z before the focused control does,
        /// and sends them through the configured Redo and Undo menu handlers. Returning early skips
        /// base.OnKeyDown, so the form's KeyDown event is not raised for these keys.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e) {
            // Modifiers must equal Control exactly. Ctrl+Shift+Z has Modifiers Control|Shift,
            // matches neither test, and reaches base.OnKeyDown.
            if (e.Modifiers == Keys.Control || e.Modifiers == Keys.ControlKey) {
                if (e.KeyCode == Keys.Y) {
                    // Goes through the configured menu handler rather than calling Redo directly.
                    // The handler receives the form as sender and a null EventArgs.
                    Configuration.Menus[InternalMenuItem.Redo].ClickHandler(this, null);
                    return;
                } else if (e.KeyCode == Keys.Z) {
                    // e.Handled is left false, so the focused control still receives the key after
                    // this handler runs.
                    Configuration.Menus[InternalMenuItem.Undo].ClickHandler(this, null);
                    return;
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Mirrors OnKeyDown so that the key-up for the same Ctrl+Y and Ctrl+Z combinations is also
        /// kept from the form's KeyUp event.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e) {
            // Uses the same exact-modifier test as OnKeyDown, so only plain Ctrl+Y and Ctrl+Z are
            // held back.
            if (e.Modifiers == Keys.Control || e.Modifiers == Keys.ControlKey) {
                if (e.KeyCode == Keys.Y) {
                    return;
                } else if (e.KeyCode == Keys.Z) {
                    return;
                }
            }
            // All other key-ups, including Ctrl+Shift+Z, raise the form's KeyUp event as usual.
            base.OnKeyUp(e);
        }
    }
}
