/*
 * Holds the application's shared state in one static class: the UI framework configuration, the
 * network client and server, the dock windows, the toolbar buttons, and the current drawing color
 * and tool. Launch registers menus, dock windows, toolbars and main-form events, then hands
 * control to Configuration.Launch. When the form loads, MainForm_Load creates Client and Server
 * through Initialize and builds an off-screen XNA graphics device and game. It then starts a 16 ms
 * tick timer that pumps Client.Update and a one-second timer that regenerates art previews. Menu
 * items and toolbar buttons route into SetTool, Connect/Disconnect, Listen/StopListening and frame
 * navigation on the active SceneDocument, while SetEnabledToolbars recomputes which buttons are
 * usable from login and permission state. On close, FormClosing raises ShuttingDown and FormClosed
 * calls Shutdown, which stops the preview timer, disconnects, saves settings and closes the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvito.Lapis;
using Elvito.Jade;
using System.Drawing;
using System.Windows.Forms;
using Elvito.Diamond;
using PixelArtWhiteboard.NetworkMessages;
using Elvito.Plateau;
using Elvito.Emerald;
using WellaTo.Support;
using Elvito.Onyx;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Evnelin;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using Timer = System.Windows.Forms.Timer;
using MenuItem = Elvito.Plateau.MenuItem;
using ToolBar = Elvito.Plateau.ToolBar;
using ToolBarButton = Elvito.Plateau.ToolBarButton;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// Every member is static, so there is one copy of this state per process. Launch must run
    /// before anything reads Configuration or the toolbar fields, and MainForm_Load must run before
    /// Client, Server, Services, Game or ContentManager are used.
    /// </summary>
    public static class Hub
    {
        /// <summary>
        /// The same constant serves as the configuration name, the product name, the site update
        /// identifier, and the title of the busy and notice dialogs.
        /// </summary>
        public const string ProductName = "PixelArtWhiteboard";

        /// <summary>
        /// The default drawing color is white at half alpha (128 of 255).
        /// </summary>
        public static System.Drawing.Color Color = System.Drawing.Color.FromArgb(128, 255, 255, 255);
        /// <summary>
        /// Pencil is the starting tool, which is why Launch marks ScenePencil as checked. Within
        /// this class only SetTool assigns it afterwards.
        /// </summary>
        public static DrawingTool Tool = DrawingTool.Pencil;

        public static Form GameForm;
        /// <summary>
        /// Loaded in Initialize and saved in Shutdown. It supplies the ListenWindow, LoginWindow
        /// and Accounts objects that the dialogs edit.
        /// </summary>
        public static ServerSettings Settings;
        /// <summary>
        /// Launch stores the raw command line here before it builds the configuration.
        /// </summary>
        public static string[] Arguments;
        public static PlateauConfiguration Configuration;
        /// <summary>
        /// Set to true in MainForm_FormClosing. Nothing in this class resets it to false.
        /// </summary>
        public static bool ShuttingDown;

        /// <summary>
        /// Client and Server stay null until Initialize runs inside MainForm_Load. CanEdit,
        /// CanAdminister and SetEnabledToolbars test Client for null because MainForm_Load calls
        /// SetEnabledToolbars before Initialize.
        /// </summary>
        public static ClientApplication Client;
        public static ServerApplication Server;

        /// <summary>
        /// Each dock window is constructed and registered in Launch. Other code reaches the windows
        /// through these fields, for example Disconnect resets the swatch, users and art docks.
        /// </summary>
        public static LogDockWindow LogDock;
        public static UsersDockWindow UsersDock;
        public static ArtDockWindow ArtDock;
        public static ChatDockWindow ChatDock;
        public static SwatchDockWindow SwatchDock;
        public static FramesDockWindow FramesDock;
        public static PreviewDockWindow PreviewDock;

        /// <summary>
        /// A 16x16 bitmap created in Launch and used as the color picker button's image.
        /// UpdateColorPicker repaints it in place whenever the color changes.
        /// </summary>
        public static Bitmap ColorPickerBitmap;
        /// <summary>
        /// The checkerboard image that UpdateColorPicker draws beneath the color, so that
        /// translucent colors are visible on the button.
        /// </summary>
        public static Image Checkers;

        /// <summary>
        /// Launch fills in these toolbar and button references. Later code changes their Image,
        /// Title, Checked and Enabled values to reflect the connection and the selected tool.
        /// </summary>
        public static ToolBar ConnectionToolbar;
        public static ToolBarButton ConnectionConnect;
        public static ToolBarButton ConnectionListen;
        public static ToolBarButton ConnectionQuick;
        public static ToolBarButton ConnectionServerBrowser;
        public static ToolBar AdministrationToolbar;
        public static ToolBarButton AdministrationEditAccounts;
        public static ToolBarButton AdministrationOpenArtFolder;
        public static ToolBar SceneToolbar;
        public static ToolBarButton ScenePencil;
        public static ToolBarButton SceneLine;
        public static ToolBarButton SceneFill;
        public static ToolBarButton SceneRectangle;
        public static ToolBarButton SceneRectangleFilled;
        public static ToolBarButton SceneOval;
        public static ToolBarButton SceneOvalFilled;
        public static ToolBarButton SceneSelect;
        public static ToolBarButton SceneStamp;
        public static ToolBarButton SceneClear;
        public static ToolBarButton SceneColorPicker;
        public static ToolBarButton SceneToggleCheckers;
        public static ToolBarButton SceneResetCamera;
        public static ToolBar AnimationToolbar;
        public static ToolBarLabel AnimationFramesLabel;
        public static ToolBarComboBox AnimationFrames;
        public static ToolBar CommunityToolbar;
        public static ToolBarButton CommunityReportBug;
        public static ToolBarButton CommunityDisccusion;




        public delegate void ArtCurrentFrameIndexChangedEventHandler(object sender, HubArtCurrentFrameIndexChangedEventArgs e);
        /// <summary>
        /// Carries the Art whose current frame index changed. The reference is stored as given and
        /// exposed read-only.
        /// </summary>
        public class HubArtCurrentFrameIndexChangedEventArgs : EventArgs
        {
            private Art memberArt;



            public HubArtCurrentFrameIndexChangedEventArgs(Art art)
            {
                memberArt = art;
            }



            public Art Art
            {
                get { return memberArt; }
            }
        }
        /// <summary>
        /// A static event keeps every subscriber reachable for the life of the process, so handlers
        /// added by short-lived objects stay attached until they are removed.
        /// </summary>
        public static event ArtCurrentFrameIndexChangedEventHandler ArtCurrentFrameIndexChanged;
        /// <summary>
        /// The events are static, so sender is always null. Read the art from the event args
        /// instead.
        /// </summary>
        public static void OnArtCurrentFrameIndexChanged(Art art)
        {
            // The check skips raising the event when nothing has subscribed, because invoking a
            // null delegate would throw.
            if (ArtCurrentFrameIndexChanged != null)
            {
                ArtCurrentFrameIndexChanged(null, new HubArtCurrentFrameIndexChangedEventArgs(art));
            }
        }

        public delegate void ArtPreviewGeneratedEventHandler(object sender, HubArtPreviewGeneratedEventArgs e);
        /// <summary>
        /// Carries the ArtFrame whose preview was just generated, stored as given and exposed
        /// read-only.
        /// </summary>
        public class HubArtPreviewGeneratedEventArgs : EventArgs
        {
            private ArtFrame memberArtFrame;



            public HubArtPreviewGeneratedEventArgs(ArtFrame artFrame)
            {
                memberArtFrame = artFrame;
            }



            public ArtFrame ArtFrame
            {
                get { return memberArtFrame; }
            }
        }
        public static event ArtPreviewGeneratedEventHandler ArtPreviewGenerated;
        /// <summary>
        /// Raised the same way as OnArtCurrentFrameIndexChanged, with a null sender and the frame
        /// in the event args.
        /// </summary>
        public static void OnArtPreviewGenerated(ArtFrame artFrame)
        {
            if (ArtPreviewGenerated != null)
            {
                ArtPreviewGenerated(null, new HubArtPreviewGeneratedEventArgs(artFrame));
            }
        }

        /// <summary>
        /// Assigned only in MainForm_Load from the hidden graphics control's service container.
        /// Outside this class it is read-only through Services.
        /// </summary>
        private static ServiceContainer memberServices;
        public static ServiceContainer Services
        {
            get { return memberServices; }
        }

        /// <summary>
        /// MainForm_Load creates the game on top of the designer graphics device. The public setter
        /// lets other code replace it afterwards.
        /// </summary>
        private static EvnelinGame memberGame;
        public static EvnelinGame Game
        {
            get { return memberGame; }
            set { memberGame = value; }
        }

        /// <summary>
        /// Created in MainForm_Load with the "Content" root folder and the graphics services, then
        /// handed to the game.
        /// </summary>
        private static ContentManager memberContentManager;
        public static ContentManager ContentManager
        {
            get { return memberContentManager; }
            set { memberContentManager = value; }
        }

        /// <summary>
        /// SetTool and HandleClearTool use this as their gate, and the Edit menu uses it to grey
        /// out the tool items while it is open.
        /// </summary>
        public static bool CanEdit
        {
            get
            {
                // The && chain short-circuits, so Client.Me is only read after the client is
                // connected and logged in.
                return (Client != null && Client.IsConnected && Client.LoggedIn && Client.Me.CanEdit);
            }
        }

        /// <summary>
        /// Uses the same connected-and-logged-in chain as CanEdit, but tests the art administration
        /// right instead of the edit right.
        /// </summary>
        public static bool CanAdminister
        {
            get
            {
                return (Client != null && Client.IsConnected && Client.LoggedIn && Client.Me.CanAdministerArt);
            }
        }

        /// <summary>
        /// Everything is registered on Configuration before Configuration.Launch, which is called
        /// last.
        /// </summary>
        public static void Launch(string[] args)
        {
            // The arguments are kept on Hub and are also passed to Configuration.Launch at the end
            // of this method.
            Arguments = args;
            // The application icon is read from a resource embedded in the Program assembly, under
            // the name given here.
            Configuration = new PlateauConfiguration()
            {
                Name = ProductName,
                ApplicationIcon = WellaTo.Support.AssemblyExtensions.GetEmbeddedIcon(typeof(Program).Assembly, "PixelArtWhiteboard.MainIcon.ico")
            };

            // 800x600 is only the default size used by the window configuration.
            Configuration.Window.DefaultSize = new Size(800, 600);
            Configuration.TrayIcon.AllowMinimizeToTray = true;
            // Help, the splash screen, printing, file handling and recent files are all switched
            // off, so the framework adds none of those features.
            Configuration.Help.Allowed = false;
            Configuration.About.LargeImage = PixelArtWhiteboard.Properties.Resources.AboutImage;
            Configuration.SplashScreen.Allowed = false;
            Configuration.Style = UserInterfaceStyle.FlatSilver;
            Configuration.AllowPrint = false;
            Configuration.AllowFileHandling = false;
            Configuration.Registration.Mechanism = RegistrationMechanism.None;
            Configuration.ApplicationType = PlateauApplicationType.Trial;
            // Unhandled exceptions are ignored and error reports are deferred, while error
            // reporting itself stays allowed, with its target set on the following lines.
            Configuration.Exceptions.ErrorReportMethod = ErrorReportMethod.Defer;
            Configuration.Exceptions.HandlingAction = ExceptionHandlingAction.Ignore;
            Configuration.Exceptions.AllowErrorReporting = true;
            Configuration.Exceptions.Address = "admin@whiteboard-vendor.example";
            Configuration.RecentFiles.Allowed = false;



            // These settings feed the About dialog and update checks in the support library. The
            // about text is an RTF resource embedded in this assembly under the given name.
            WellaToApplication.AboutRTFAssembly = typeof(Hub).Assembly;
            WellaToApplication.AboutIcon = PixelArtWhiteboard.Properties.Resources.About256;
            WellaToApplication.AboutRTFNamespace = "PixelArtWhiteboard.AboutInformation.rtf";
            WellaToApplication.ApplicationFriendlyName = "PixelArt Whiteboard";
            WellaToApplication.ApplicationProductName = ProductName;
            WellaToApplication.ApplicationWebAddressAbsolute = "http://www.whiteboard-vendor.example/Posts/Show/PixelArtWhiteboard/";
            WellaToApplication.ReleaseDate = new DateTime(2012, 7, 7);
            WellaToApplication.SiteUpdateIdentifier = ProductName;

            Configuration.Menus[InternalMenuItem.Edit].Visible = false;


            // These File menu items call HandleConnect and HandleListen, the same handlers as the
            // Connect and Listen toolbar buttons.
            MenuItem connectMenu = Configuration.Menus.Register("ConnectTo", "Connect", MenuItemLocation.File, PixelArtWhiteboard.Properties.Resources.Disconnected, Keys.None, HandleConnect);
            MenuItem listenMenu = Configuration.Menus.Register("Listen", "Listen", MenuItemLocation.File, PixelArtWhiteboard.Properties.Resources.NotListening, Keys.None, HandleListen);
            // The File menu copies the Connect and Listen toolbar buttons each time it opens, so
            // the text, image and enabled state always match the current connection.
            Configuration.Menus.GetRootMenuItem(InternalRootMenu.File).DropDownOpening += (s, e) =>
            {
                // ConnectionConnect and ConnectionListen are assigned further down in Launch. This
                // lambda only reads them when the menu opens, which happens after Launch has
                // finished.
                connectMenu.Text = ConnectionConnect.Title;
                connectMenu.Enabled = ConnectionConnect.Enabled;
                connectMenu.Image = ConnectionConnect.Image;

                listenMenu.Text = ConnectionListen.Title;
                listenMenu.Enabled = ConnectionListen.Enabled;
                listenMenu.Image = ConnectionListen.Image;
            };
            // The items are enabled again on close so their shortcut keys keep working. WinForms
            // does not fire shortcuts on disabled menu items, and the handlers check state
            // themselves.
            Configuration.Menus.GetRootMenuItem(InternalRootMenu.File).DropDownClosed += (s, e) =>
            {
                connectMenu.Enabled = true;
                listenMenu.Enabled = true;
            };


            // The Animation menu holds the frame navigation items. Ctrl+Q and Ctrl+W step backward
            // and forward, and the Jump To submenu picks a frame directly.
            ToolStripMenuItem animationMenu = Configuration.Menus.AddRootMenuItem(InternalRootMenu.Tools, "Animation");
            MenuItem previousFrameMenu = Configuration.Menus.Register(animationMenu, "PreviousFrame", "Previous Frame", PixelArtWhiteboard.Properties.Resources.PreviousFrame, Keys.Control | Keys.Q, HandlePreviousFrame);
            MenuItem nextFrameMenu = Configuration.Menus.Register(animationMenu, "NextFrame", "Next Frame", PixelArtWhiteboard.Properties.Resources.NextFrame, Keys.Control | Keys.W, HandleNextFrame);
            Configuration.Menus.RegisterSeparator(animationMenu);
            // Jump To has no handler of its own and only acts as the parent of the ten frame
            // items.
            MenuItem jumpTo = Configuration.Menus.Register(animationMenu, "JumpTo", "Jump To", null, Keys.None, null);
            // Ctrl+1 to Ctrl+9 select frames 1 to 9, and Ctrl+0 selects frame 10. Each handler
            // passes JumpToFrame a 0-based index one less than its label.
            MenuItem jumpTo1 = Configuration.Menus.Register(jumpTo.MenuStripItem, "Frame01", "Jump to Frame 1", null, Keys.Control | Keys.D1, HandleJumpFrame1);
            MenuItem jumpTo2 = Configuration.Menus.Register(jumpTo.MenuStripItem, "Frame02", "Jump to Frame 2", null, Keys.Control | Keys.D2, HandleJumpFrame2);
            MenuItem jumpTo3 = Configuration.Menus.Register(jumpTo.MenuStripItem, "Frame03", "Jump to Frame 3", null, Keys.Control | Keys.D3, HandleJumpFrame3);
            MenuItem jumpTo4 = Configuration.Menus.Register(jumpTo.MenuStripItem, "Frame04", "Jump to Frame 4", null, Keys.Control | Keys.D4, HandleJumpFrame4);
            MenuItem jumpTo5 = Configuration.Menus.Register(jumpTo.MenuStripItem, "Frame05", "Jump to Frame 5", null, Keys.Control | Keys.D5, HandleJumpFrame5);
            MenuItem jumpTo6 = Configuration.Menus.Register(jumpTo.MenuStripItem, "Frame06", "Jump to Frame 6", null, Keys.Control | Keys.D6, HandleJumpFrame6);
            MenuItem jumpTo7 = Configuration.Menus.Register(jumpTo.MenuStripItem, "Frame07", "Jump to Frame 7", null, Keys.Control | Keys.D7, HandleJumpFrame7);
            MenuItem jumpTo8 = Configuration.Menus.Register(jumpTo.MenuStripItem, "Frame08", "Jump to Frame 8", null, Keys.Control | Keys.D8, HandleJumpFrame8);
            MenuItem jumpTo9 = Configuration.Menus.Register(jumpTo.MenuStripItem, "Frame09", "Jump to Frame 9", null, Keys.Control | Keys.D9, HandleJumpFrame9);
            MenuItem jumpTo10 = Configuration.Menus.Register(jumpTo.MenuStripItem, "Frame10", "Jump to Frame 10", null, Keys.Control | Keys.D0, HandleJumpFrame10);

            // maximumFrames stays 0 when no document is open, which disables every frame item.
            // With 3 frames and CurrentFrameIndex 1, Previous and Next are both enabled and only
            // Jump 1 to 3 are enabled.
            animationMenu.DropDownOpening += (s, a) =>
                {
                    int maximumFrames = 0;
                    if (Configuration.Documents.ActiveDocument != null)
                    {
                        // The active document is assumed to be a SceneDocument. Any other document
                        // type would make this cast produce null.
                        maximumFrames = (Configuration.Documents.ActiveDocument as SceneDocument).Art.FrameCount;
                    }

                    previousFrameMenu.Enabled = (Configuration.Documents.ActiveDocument != null && (Configuration.Documents.ActiveDocument as SceneDocument).Art.CurrentFrameIndex > 0);
                    // With a single frame, maximumFrames - 1 is 0, so Next is disabled at index 0.
                    // With no document open, the null test short-circuits before the cast is
                    // tried.
                    nextFrameMenu.Enabled = (Configuration.Documents.ActiveDocument != null && (Configuration.Documents.ActiveDocument as SceneDocument).Art.CurrentFrameIndex < (maximumFrames - 1));

                    // An art with more than ten frames leaves all ten items enabled, since none of
                    // them can reach past frame 10.
                    jumpTo1.Enabled = maximumFrames >= 1;
                    jumpTo2.Enabled = maximumFrames >= 2;
                    jumpTo3.Enabled = maximumFrames >= 3;
                    jumpTo4.Enabled = maximumFrames >= 4;
                    jumpTo5.Enabled = maximumFrames >= 5;
                    jumpTo6.Enabled = maximumFrames >= 6;
                    jumpTo7.Enabled = maximumFrames >= 7;
                    jumpTo8.Enabled = maximumFrames >= 8;
                    jumpTo9.Enabled = maximumFrames >= 9;
                    jumpTo10.Enabled = maximumFrames >= 10;
                };
            // This is the same re-enabling as the File menu, so Ctrl+Q, Ctrl+W and the jump
            // shortcuts still reach their handlers. JumpToFrame and the Previous and Next handlers
            // do their own range checks.
            animationMenu.DropDownClosed += (s, e) =>
            {
                previousFrameMenu.Enabled = true;
                nextFrameMenu.Enabled = true;

                jumpTo1.Enabled = true;
                jumpTo2.Enabled = true;
                jumpTo3.Enabled = true;
                jumpTo4.Enabled = true;
                jumpTo5.Enabled = true;
                jumpTo6.Enabled = true;
                jumpTo7.Enabled = true;
                jumpTo8.Enabled = true;
                jumpTo9.Enabled = true;
                jumpTo10.Enabled = true;
            };

            // Hiding the Tools root menu happens only after the Animation menu has been added.
            Configuration.Menus.GetRootMenuItem(InternalRootMenu.Tools).Visible = false;


            // F1 to F9 select the nine drawing tools and call the same handlers as the matching
            // toolbar buttons. Clear, the color picker and the camera reset have no menu item.
            MenuItem pencilMenu = Configuration.Menus.Register("Pencil", "Pencil Tool", MenuItemLocation.Edit, PixelArtWhiteboard.Properties.Resources.DrawPencil, Keys.F1, HandlePencilTool);
            MenuItem lineMenu = Configuration.Menus.Register("Line", "Line Tool", MenuItemLocation.Edit, PixelArtWhiteboard.Properties.Resources.DrawLine, Keys.F2, HandleLineTool);
            MenuItem rectMenu = Configuration.Menus.Register("Rectangle", "Rectangle tool", MenuItemLocation.Edit, PixelArtWhiteboard.Properties.Resources.DrawRectangle, Keys.F3, HandleRectangleTool);
            MenuItem filledRectMenu = Configuration.Menus.Register("FilledRectangle", "Filled Rectangle Tool", MenuItemLocation.Edit, PixelArtWhiteboard.Properties.Resources.DrawFilledRectangle, Keys.F4, HandleRectangleFilledTool);
            MenuItem ovalMenu = Configuration.Menus.Register("Oval", "Oval tool", MenuItemLocation.Edit, PixelArtWhiteboard.Properties.Resources.Oval, Keys.F5, HandleOvalTool);
            MenuItem filledOvalMenu = Configuration.Menus.Register("FilledOval", "Filled Oval Tool", MenuItemLocation.Edit, PixelArtWhiteboard.Properties.Resources.OvalFilled, Keys.F6, HandleOvalFilledTool);
            MenuItem fillMenu = Configuration.Menus.Register("Fill", "Flood Fill Tool", MenuItemLocation.Edit, PixelArtWhiteboard.Properties.Resources.FloodFill, Keys.F7, HandleFillTool);
            MenuItem selectMenu = Configuration.Menus.Register("Select", "Select Tool", MenuItemLocation.Edit, PixelArtWhiteboard.Properties.Resources.SelectTool, Keys.F8, HandleSelectTool);
            MenuItem stampMenu = Configuration.Menus.Register("Stamp", "Stamp Tool", MenuItemLocation.Edit, PixelArtWhiteboard.Properties.Resources.StampTool, Keys.F9, HandleStampTool);
            // The tool items are greyed out only while the menu is shown. They are re-enabled on
            // close so F1 to F9 still fire, and SetTool ignores them when CanEdit is false.
            Configuration.Menus.GetRootMenuItem(InternalRootMenu.Edit).DropDownOpening += (s, e) =>
                {
                    // The chained assignment evaluates CanEdit once and gives the same value to
                    // all nine items.
                    pencilMenu.Enabled = lineMenu.Enabled = rectMenu.Enabled = filledRectMenu.Enabled = ovalMenu.Enabled = filledOvalMenu.Enabled = fillMenu.Enabled = selectMenu.Enabled = stampMenu.Enabled = CanEdit;
                };
            Configuration.Menus.GetRootMenuItem(InternalRootMenu.Edit).DropDownClosed += (s, e) =>
            {
                pencilMenu.Enabled = lineMenu.Enabled = rectMenu.Enabled = filledRectMenu.Enabled = ovalMenu.Enabled = filledOvalMenu.Enabled = fillMenu.Enabled = selectMenu.Enabled = stampMenu.Enabled = true;
            };
            // The About item's click handler is replaced so it opens the support library's about
            // dialog instead.
            Configuration.Menus[InternalMenuItem.About].ClickHandler = delegate(object sender, EventArgs e)
            {
                WellaToApplication.ShowAboutDialog();
            };
            Configuration.Menus[InternalMenuItem.Help].Shortcut = Keys.None;



            // Each dock is stored in its static field first and then registered with a fixed Guid,
            // an icon and a default dock side: Chat and Log at the bottom, Art, Users, Swatch and
            // Preview on the right, Frames on the left.
            ChatDock = new ChatDockWindow();
            Configuration.DockWindows.Register("Chat", new Guid("{916918F4-8B72-4D86-A624-9C8AC9A48433}"), PixelArtWhiteboard.Properties.Resources.Chat, ChatDock, DockLocation.Bottom);

            LogDock = new LogDockWindow();
            Configuration.DockWindows.Register("Log", new Guid("{FDBB075C-BAD4-41F6-9F12-699FAE832C42}"), PixelArtWhiteboard.Properties.Resources.LogDock, LogDock, DockLocation.Bottom);

            ArtDock = new ArtDockWindow();
            Configuration.DockWindows.Register("Art", new Guid("{CCF4ACD4-5D9F-418F-85B6-CE0E6D04E5AE}"), PixelArtWhiteboard.Properties.Resources.ArtBoards, ArtDock, DockLocation.Right);

            UsersDock = new UsersDockWindow();
            Configuration.DockWindows.Register("Users", new Guid("{DDEAEDFF-6373-41C1-B7CA-2372C7E02B22}"), PixelArtWhiteboard.Properties.Resources.Users, UsersDock, DockLocation.Right);

            SwatchDock = new SwatchDockWindow();
            Configuration.DockWindows.Register("Swatch", new Guid("{3E1BB3F5-097B-4E8D-BEAC-78B8EF8FB122}"), PixelArtWhiteboard.Properties.Resources.Swatch, SwatchDock, DockLocation.Right);

            FramesDock = new FramesDockWindow();
            Configuration.DockWindows.Register("Frames", new Guid("{5DFB2F63-E942-494A-A674-48218470FAC7}"), PixelArtWhiteboard.Properties.Resources.Frames, FramesDock, DockLocation.Left);

            PreviewDock = new PreviewDockWindow();
            Configuration.DockWindows.Register("Preview", new Guid("{3F743F14-8DB6-4484-A9AC-6F644F47060D}"), PixelArtWhiteboard.Properties.Resources.Preview, PreviewDock, DockLocation.Right);



            ConnectionToolbar = Configuration.ToolBars.Register("Connection", new Guid("{099AD5DE-00F4-45C9-BBCC-48186B5A5BF6}"), DockLocation.Top);
            ConnectionToolbar.DockLine = 0;
            ConnectionToolbar.DockOffset = 0;
            // The Connect button's Image and Title are swapped by Connect, ConnectDirect and
            // Disconnect, and the File menu item copies them when it opens.
            ConnectionConnect = ConnectionToolbar.RegisterButton("Connect to Server", PixelArtWhiteboard.Properties.Resources.Disconnected, false, HandleConnect);
            ConnectionConnect.ToolTip = "Connect to Server";
            ConnectionListen = ConnectionToolbar.RegisterButton("Listen", PixelArtWhiteboard.Properties.Resources.NotListening, false, HandleListen);
            ConnectionListen.ToolTip = "Listen for Connections";
            // The server browser button's Enabled value is recomputed by SetEnabledToolbars.
            ConnectionServerBrowser = ConnectionToolbar.RegisterButton("Server List", PixelArtWhiteboard.Properties.Resources.ServerList, true, HandleServerList);
            ConnectionServerBrowser.ToolTip = "Browse Public Servers";

            AdministrationToolbar = Configuration.ToolBars.Register("Administration", new Guid("{9A39261A-870D-4DBD-8402-94D63842A73A}"), DockLocation.Top);
            AdministrationToolbar.DockLine = 0;
            AdministrationToolbar.DockOffset = 1;
            // Connect and ConnectDirect disable Edit Accounts, and Disconnect enables it again.
            AdministrationEditAccounts = AdministrationToolbar.RegisterButton("Edit Accounts", PixelArtWhiteboard.Properties.Resources.Users, false, HandleEditAccounts);
            AdministrationEditAccounts.ToolTip = "Edit Accounts";
            AdministrationOpenArtFolder = AdministrationToolbar.RegisterButton("Open Art Folder", PixelArtWhiteboard.Properties.Resources.OpenArt, false, HandleOpenArt);
            AdministrationOpenArtFolder.ToolTip = "Open server folder where artwork is kept";

            CommunityToolbar = Configuration.ToolBars.Register("Community", new Guid("{E1FA9735-0C85-477B-965D-32102449209D}"), DockLocation.Top);
            CommunityToolbar.DockLine = 0;
            CommunityToolbar.DockOffset = 3;
            // Both Community buttons only open web pages through Miscellaneous.GotoWebsite and
            // touch no application state.
            CommunityDisccusion = CommunityToolbar.RegisterButton("Discussion Forums", PixelArtWhiteboard.Properties.Resources.DiscussionForums, true, delegate(object s, EventArgs e)
                {
                    Miscellaneous.GotoWebsite("http://www.whiteboard-vendor.example/forums/forum/pixelartwhiteboard");
                });
            CommunityReportBug = CommunityToolbar.RegisterButton("Report Bug", PixelArtWhiteboard.Properties.Resources.ReportBug, false, delegate(object s, EventArgs e)
            {
                Miscellaneous.GotoWebsite("http://www.whiteboard-vendor.example/forums/forum/pixelartwhiteboardsupport");
            });

            SceneToolbar = Configuration.ToolBars.Register("Tools", new Guid("{C0A80E28-334B-443D-A85C-1FC671671C9F}"), DockLocation.Top);
            SceneToolbar.DockLine = 0;
            SceneToolbar.DockOffset = 2;

            // Every Scene button is registered with an empty title, so its tooltip is the only
            // text that identifies it.
            SceneResetCamera = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.CameraZeroZero, false, HandleCameraZeroZero);
            SceneResetCamera.ToolTip = "Reset Camera";

            SceneToggleCheckers = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.Checkers, true, HandleToggleCheckers);
            SceneToggleCheckers.ToolTip = "Toggle Checkerboard";

            // The bitmap and the checker image are both prepared before the button is registered.
            // The button shows ColorPickerBitmap, and UpdateColorPicker draws Checkers into it.
            ColorPickerBitmap = new Bitmap(16, 16);
            Checkers = PixelArtWhiteboard.Properties.Resources.Checkers;
            SceneColorPicker = SceneToolbar.RegisterButton("", ColorPickerBitmap, false, HandleColorPicker);
            SceneColorPicker.ToolTip = "Color Picker";

            ScenePencil = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.DrawPencil, true, HandlePencilTool);
            ScenePencil.ToolTip = "Pencil Tool";
            // This checked state matches the starting value of Tool. From here on, SetTool keeps
            // the tool buttons in step with Tool.
            ScenePencil.Checked = true;
            SceneLine = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.DrawLine, true, HandleLineTool);
            SceneLine.ToolTip = "Line Tool";
            SceneRectangle = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.DrawRectangle, false, HandleRectangleTool);
            SceneRectangle.ToolTip = "Rectangle Tool";
            SceneRectangleFilled = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.DrawFilledRectangle, false, HandleRectangleFilledTool);
            SceneRectangleFilled.ToolTip = "Filled Rectangle Tool";
            SceneOval = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.Oval, false, HandleOvalTool);
            SceneOval.ToolTip = "Oval Tool";
            SceneOvalFilled = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.OvalFilled, false, HandleOvalFilledTool);
            SceneOvalFilled.ToolTip = "Filled Oval Tool";
            SceneFill = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.FloodFill, false, HandleFillTool);
            SceneFill.ToolTip = "Fill Tool";
            SceneSelect = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.SelectTool, true, HandleSelectTool);
            SceneSelect.ToolTip = "Select Tool";
            SceneStamp = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.StampTool, false, HandleStampTool);
            SceneStamp.ToolTip = "Select Stamp Tool";
            // Clear is an action rather than a tool, so SetTool never touches its Checked state.
            SceneClear = SceneToolbar.RegisterButton("", PixelArtWhiteboard.Properties.Resources.ClearTool, true, HandleClearTool);
            SceneClear.ToolTip = "Clear Frame";
            // This call has to come after SceneColorPicker is created, because UpdateColorPicker
            // assigns its Image.
            UpdateColorPicker();

            // The form events are hooked up before Configuration.Launch, so Load, FormClosing and
            // FormClosed reach this class. Load does the runtime setup.
            Configuration.Window.MainForm.Load += new EventHandler(MainForm_Load);
            Configuration.Window.MainForm.FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            Configuration.Window.MainForm.FormClosed += new FormClosedEventHandler(MainForm_FormClosed);

            Configuration.Launch(args);
        }

        /// <summary>
        /// Assigning Hub.Color directly would skip the repaint. Going through this method keeps the
        /// button swatch in step with the color.
        /// </summary>
        public static void ChangeColor(Color color)
        {
            Color = color;
            UpdateColorPicker();
        }

        /// <summary>
        /// Draws into the existing ColorPickerBitmap rather than creating a new bitmap, then forces
        /// the button to redraw.
        /// </summary>
        public static void UpdateColorPicker()
        {
            using (Graphics gfx = Graphics.FromImage(ColorPickerBitmap))
            {
                // The order matters. The checkerboard is drawn first so a translucent Color shows
                // through it, and the border is drawn last so the fill cannot cover it.
                gfx.DrawImageUnscaled(Checkers, 0, 0, ColorPickerBitmap.Width, ColorPickerBitmap.Height);
                using (SolidBrush brush = new SolidBrush(Color))
                {
                    gfx.FillRectangle(brush, new Rectangle(0, 0, ColorPickerBitmap.Width, ColorPickerBitmap.Height));
                }
                // The width and height are reduced by 1 because DrawRectangle includes the right
                // and bottom edges. A 16x16 bitmap gets its outline on pixels 0 to 15.
                gfx.DrawRectangle(Pens.Black, new Rectangle(0, 0, ColorPickerBitmap.Width - 1, ColorPickerBitmap.Height - 1));
            }

            // Assigning the image to itself makes the toolbar redraw the button, because the
            // bitmap was changed in place and the reference never changes.
            SceneColorPicker.Image = SceneColorPicker.Image; // invoke the refresh
        }

        /// <summary>
        /// Created when the class is initialized but only started in MainForm_Load. A Windows Forms
        /// timer raises Tick on the UI thread.
        /// </summary>
        private static Timer tickTimer = new Timer();

        /// <summary>
        /// The same handler both starts and stops the server. Stopping asks for confirmation, and
        /// starting first shows the listen settings dialog.
        /// </summary>
        public static void HandleListen(object sender, EventArgs e)
        {
            if (Server.IsListening)
            {
                if (Elvito.Jade.MessageBoxes.AskYesNoQuestion("Listening", "Server is running, do you want to close it and shut down all connections?"))
                {
                    StopListening();
                }
            }
            else
            {
                // Listen runs only when the dialog returns OK. The port is taken from
                // Settings.ListenWindow.
                if (new ObjectEditorDialog()
                {
                    SelectedObject = Settings.ListenWindow,
                    OKButtonText = "Listen"
                }.ShowDialog() == DialogResult.OK)
                {
                    Listen();
                }
            }
        }

        public static void Listen()
        {
            // Listen itself does not check IsListening. HandleListen and HandleQuickConnect test
            // it before calling.
            Server.Listen(Settings.ListenWindow.Port, 10);
            ConnectionListen.Image = PixelArtWhiteboard.Properties.Resources.Listening;
            ConnectionListen.Title = "Stop Listening";
        }

        /// <summary>
        /// All connections are dropped before the listening socket is closed, and then the Listen
        /// button goes back to its idle image and title.
        /// </summary>
        public static void StopListening()
        {
            Server.DisconnectAll();
            Server.Close();
            ConnectionListen.Image = PixelArtWhiteboard.Properties.Resources.NotListening;
            ConnectionListen.Title = "Listen";
        }

        public static void HandleQuickConnect(object sender, EventArgs e)
        {
            // Quick connect needs both the server and the client idle, because it starts both
            // itself.
            if (Server.IsListening || Client.State != ClientState.Disconnected)
            {
                Elvito.Jade.MessageBoxes.AlertExclamation("Already Running", "Client or server are already running.");
                return;
            }

            // Listen runs before Connect so the local server is already accepting when the client
            // tries to reach it.
            Listen();
            Connect();
        }

        /// <summary>
        /// Like HandleListen, this toggles: while the client is connecting or connected it offers
        /// to disconnect, and otherwise it shows the login settings dialog.
        /// </summary>
        public static void HandleConnect(object sender, EventArgs e)
        {
            if (Client.State != ClientState.Disconnected)
            {
                if (Elvito.Jade.MessageBoxes.AskYesNoQuestion("Connected/Connecting", "Client is currently busy connecting or connected to a server. Do you want to close the connection?"))
                {
                    Disconnect(true);
                }
            }
            else
            {
                if (new ObjectEditorDialog()
                {
                    SelectedObject = Settings.LoginWindow,
                    OKButtonText = "Connect"
                }.ShowDialog() == DialogResult.OK)
                {
                    Connect();
                }
            }
        }

        /// <summary>
        /// The server address and port come from Settings.LoginWindow, so callers update that
        /// object before calling.
        /// </summary>
        public static void Connect()
        {
            // Editing accounts is blocked while a client connection exists. Disconnect enables it
            // again.
            AdministrationEditAccounts.Enabled = false;
            Client.Connect(Settings.LoginWindow.ServerAddress, Settings.LoginWindow.ServerPort);
            Log("Attempting to connect to server, please wait...", LogType.Client);
            ConnectionConnect.Image = PixelArtWhiteboard.Properties.Resources.Connected;
            ConnectionConnect.Title = "Disconnect";
            // This runs after Client.Connect, so the enabled states are computed from the client's
            // state after the call.
            SetEnabledToolbars();
        }

        /// <summary>
        /// Takes the address and port directly and leaves Settings.LoginWindow as it is. It changes
        /// the account button and the Connect button, but neither logs nor recomputes the toolbars.
        /// </summary>
        public static void ConnectDirect(string serverAddress, short port)
        {
            AdministrationEditAccounts.Enabled = false;
            Client.Connect(serverAddress, port);
            ConnectionConnect.Image = PixelArtWhiteboard.Properties.Resources.Connected;
            ConnectionConnect.Title = "Disconnect";
        }

        /// <summary>
        /// Pass shutSocket as false when the socket is already gone; only the UI is then reset.
        /// When logged in, an Exit message carrying our identifier is sent before closing, and
        /// otherwise the socket is just closed.
        /// </summary>
        public static void Disconnect(bool shutSocket)
        {
            // Edit Accounts is enabled again first, whether or not the socket is shut here.
            AdministrationEditAccounts.Enabled = true;
            if (shutSocket)
            {
                if (Client.LoggedIn)
                {
                    // The Exit message carries the identifier of the logged-in user and is sent
                    // through Client before the connection closes.
                    Exit exit = new Exit();
                    exit.Identifier = Client.Me.Identifier;
                    exit.SendAndClose(Client);
                }
                else
                {
                    Client.Close();
                }
            }
            // The docks and toolbars are reset whether or not the socket was shut here, so the UI
            // always returns to its disconnected state.
            ConnectionConnect.Image = PixelArtWhiteboard.Properties.Resources.Disconnected;
            ConnectionConnect.Title = "Connect to Server";
            // The swatch and art docks are reset and then have their enabled state refreshed,
            // while the users dock is only reset.
            SwatchDock.Reset();
            SwatchDock.SetEnabled();
            UsersDock.Reset();
            ArtDock.Reset();
            ArtDock.SetEnabled();
            SetEnabledToolbars();
        }

        /// <summary>
        /// The browser is given the protocol version and a filter list and returns null when
        /// nothing is chosen, in which case nothing changes.
        /// </summary>
        public static void HandleServerList(object sender, EventArgs e)
        {
            ServerItem server = WellaToApplication.ShowServerBrowser(VersionManager.LapisProtocolVersion.ToString(), new string[] { "Creative" }, ClientType.Clients);
            if (server != null)
            {
                // The dialog edits a copy, so cancelling leaves Settings.LoginWindow unchanged.
                // The copy replaces it only on OK.
                LoginWindow properties = Settings.LoginWindow.Copy();
                properties.ServerAddress = server.IpAddress;
                properties.ServerPort = server.Port;

                if (new ObjectEditorDialog()
                {
                    SelectedObject = properties,
                    OKButtonText = "Connect"
                }.ShowDialog() == DialogResult.OK)
                {
                    Settings.LoginWindow = properties;
                    Connect();
                }
            }
        }

        /// <summary>
        /// Tool changes are ignored unless the user can edit. Every tool button is updated on each
        /// call, so exactly one of them stays checked.
        /// </summary>
        public static void SetTool(DrawingTool tool)
        {
            // When the user cannot edit, both Tool and the button states are left untouched.
            if (CanEdit)
            {
                Tool = tool;
                SceneFill.Checked = tool == DrawingTool.FloodFill;
                SceneLine.Checked = tool == DrawingTool.Line;
                SceneRectangleFilled.Checked = tool == DrawingTool.FilledRectangle;
                SceneRectangle.Checked = tool == DrawingTool.Rectangle;
                SceneSelect.Checked = tool == DrawingTool.Select;
                ScenePencil.Checked = tool == DrawingTool.Pencil;
                SceneStamp.Checked = tool == DrawingTool.Stamp;
                SceneOval.Checked = tool == DrawingTool.Oval;
                SceneOvalFilled.Checked = tool == DrawingTool.FilledOval;
            }
        }

        public static void HandlePencilTool(object sender, EventArgs e)
        {
            SetTool(DrawingTool.Pencil);
        }

        public static void HandleFillTool(object sender, EventArgs e)
        {
            SetTool(DrawingTool.FloodFill);
        }

        public static void HandleRectangleTool(object sender, EventArgs e)
        {
            SetTool(DrawingTool.Rectangle);
        }

        public static void HandleRectangleFilledTool(object sender, EventArgs e)
        {
            SetTool(DrawingTool.FilledRectangle);
        }

        public static void HandleOvalTool(object sender, EventArgs e)
        {
            SetTool(DrawingTool.Oval);
        }

        public static void HandleOvalFilledTool(object sender, EventArgs e)
        {
            SetTool(DrawingTool.FilledOval);
        }

        public static void HandleStampTool(object sender, EventArgs e)
        {
            SetTool(DrawingTool.Stamp);
        }

        public static void HandleSelectTool(object sender, EventArgs e)
        {
            SetTool(DrawingTool.Select);
        }

        public static void HandleLineTool(object sender, EventArgs e)
        {
            SetTool(DrawingTool.Line);
        }

        public static void HandleClearTool(object sender, EventArgs e)
        {
            // Clearing needs edit rights, an open document and a yes answer to a confirmation that
            // names the art.
            if (CanEdit)
            {
                if (Configuration.Documents.ActiveDocument != null)
                {
                    // The active document is assumed to be a SceneDocument, the same as in the
                    // other frame and camera handlers.
                    SceneDocument scene = Configuration.Documents.ActiveDocument as SceneDocument;
                    Art art = scene.Art;
                    if (Elvito.Jade.MessageBoxes.AskYesNoQuestion("Clear Frame?", "Are you sure you want to clear to active document {0} to the selected color?", art.Name))
                    {
                        Rect rectangle = new Rect();
                        rectangle.ArtName = art.Name;
                        // Holding Shift clears the frame to fully transparent (alpha 0) instead of
                        // to the current color.
                        rectangle.Color = Keyboard.IsAnyShiftKeyPressed ? Color.FromArgb(0, 0, 0, 0) : Color;
                        rectangle.Frame = art.CurrentFrameIndex;
                        rectangle.Filled = true;
                        // The rectangle covers the whole art, from 0,0 to Width by Height, so one
                        // filled Rect message clears the entire frame.
                        rectangle.Area = new Rectangle(0, 0, art.Width, art.Height);
                        // The clear is only sent to the server. The local frame changes when the
                        // server's result comes back, like any other drawing message.
                        rectangle.Send(Client);
                    }
                }
            }
        }


        /// <summary>
        /// Each click creates a new picker seeded with the current Color.
        /// </summary>
        public static void HandleColorPicker(object sender, EventArgs e)
        {
            // The picker is shown modeless, so the chosen color is read in FormClosed instead of
            // from a return value.
            PopupColorPicker colorPicker = new PopupColorPicker(Color);
            colorPicker.FormClosed += new FormClosedEventHandler(popup_FormClosed);
            colorPicker.Show();
        }

        static void popup_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The sender is the picker that just closed, so its WasPicked and SelectedColor values
            // describe this session.
            PopupColorPicker colorPicker = sender as PopupColorPicker;

            // Color only changes when the user actually picked one. Closing the picker any other
            // way keeps the previous color.
            if (colorPicker.WasPicked)
            {
                ChangeColor(colorPicker.SelectedColor);
            }
            colorPicker.FormClosed += new FormClosedEventHandler(popup_FormClosed);
        }


        /// <summary>
        /// The checkerboard is a per-document setting on the scene control, so toggling it affects
        /// only the active document.
        /// </summary>
        public static void HandleToggleCheckers(object sender, EventArgs e)
        {
            if (Configuration.Documents.ActiveDocument != null)
            {
                SceneDocument doc = Configuration.Documents.ActiveDocument as SceneDocument;
                doc.SceneControl.CheckersEnabled = !doc.SceneControl.CheckersEnabled;
            }
            else
            {
                Elvito.Jade.MessageBoxes.AlertInformation("No Art Selected", "Please select an artwork first.");
            }
        }

        /// <summary>
        /// Resets the zoom through ResetScale and moves the scroll offset back to the origin.
        /// </summary>
        public static void HandleCameraZeroZero(object sender, EventArgs e)
        {
            if (Configuration.Documents.ActiveDocument != null)
            {
                SceneDocument doc = Configuration.Documents.ActiveDocument as SceneDocument;
                doc.SceneControl.ResetScale();
                doc.SceneControl.ScrollOffset = new Vector2(0, 0);
            }
            else
            {
                Elvito.Jade.MessageBoxes.AlertInformation("No Art Selected", "Please select an artwork first.");
            }
        }

        public static void HandlePreviousFrame(object sender, EventArgs e)
        {
            if (Configuration.Documents.ActiveDocument != null)
            {
                SceneDocument doc = Configuration.Documents.ActiveDocument as SceneDocument;
                Art art = doc.Art;
                // With a single frame nothing happens, because there is no other frame to move to.
                if (art.FrameCount > 1)
                {
                    // The clamp keeps the index in range. At frame 0 the result is Clamp(-1, 0,
                    // FrameCount - 1) = 0, so the index never wraps.
                    art.CurrentFrameIndex = Evnelin.Mathematics.Clamp(art.CurrentFrameIndex - 1, 0, art.FrameCount - 1);
                }
            }
        }

        public static void HandleNextFrame(object sender, EventArgs e)
        {
            if (Configuration.Documents.ActiveDocument != null)
            {
                SceneDocument doc = Configuration.Documents.ActiveDocument as SceneDocument;
                Art art = doc.Art;
                if (art.FrameCount > 1)
                {
                    // At the last frame of a 4-frame art the result is Clamp(4, 0, 3) = 3, so the
                    // index stays put.
                    art.CurrentFrameIndex = Evnelin.Mathematics.Clamp(art.CurrentFrameIndex + 1, 0, art.FrameCount - 1);
                }
            }
        }

        public static void HandleJumpFrame1(object sender, EventArgs e)
        {
            JumpToFrame(0);
        }

        public static void HandleJumpFrame2(object sender, EventArgs e)
        {
            JumpToFrame(1);
        }

        public static void HandleJumpFrame3(object sender, EventArgs e)
        {
            JumpToFrame(2);
        }

        public static void HandleJumpFrame4(object sender, EventArgs e)
        {
            JumpToFrame(3);
        }

        public static void HandleJumpFrame5(object sender, EventArgs e)
        {
            JumpToFrame(4);
        }

        public static void HandleJumpFrame6(object sender, EventArgs e)
        {
            JumpToFrame(5);
        }

        public static void HandleJumpFrame7(object sender, EventArgs e)
        {
            JumpToFrame(6);
        }

        public static void HandleJumpFrame8(object sender, EventArgs e)
        {
            JumpToFrame(7);
        }

        public static void HandleJumpFrame9(object sender, EventArgs e)
        {
            JumpToFrame(8);
        }

        public static void HandleJumpFrame10(object sender, EventArgs e)
        {
            JumpToFrame(9);
        }

        /// <summary>
        /// index is 0-based, and HandleJumpFrame1 passes 0. Requests past the end are ignored, so
        /// with 3 frames only indexes 0 to 2 change the frame.
        /// </summary>
        public static void JumpToFrame(int index)
        {
            if (Configuration.Documents.ActiveDocument != null)
            {
                SceneDocument doc = Configuration.Documents.ActiveDocument as SceneDocument;
                Art art = doc.Art;
                // Only an index below FrameCount is applied. Jump to Frame 10 (index 9) needs at
                // least 10 frames.
                if (art.FrameCount > index)
                {
                    art.CurrentFrameIndex = index;
                }
            }
        }

        /// <summary>
        /// Every art held by the client regenerates all of its frame previews. The one-second timer
        /// calls this, so Client must already exist.
        /// </summary>
        public static void UpdateAllArtPreviews()
        {
            foreach (Art art in Client.ArtManager.AllArt)
            {
                art.GenerateAllPreviews();
            }
        }

        /// <summary>
        /// Null whenever no scheduled updater is running, which is the state
        /// StopScheduledPreviewUpdater tests.
        /// </summary>
        private static Timer artPreviewUpdateTimer;
        public static void StartScheduledPreviewUpdater()
        {
            // Any existing timer is stopped first, so calling this twice never leaves two timers
            // generating previews.
            StopScheduledPreviewUpdater();
            artPreviewUpdateTimer = new Timer();
            // The interval is 1000 ms, so every art regenerates all its previews once per second.
            artPreviewUpdateTimer.Interval = (int)TimeSpan.FromSeconds(1).TotalMilliseconds;
            // The handler only forwards to UpdateAllArtPreviews, so one Tick regenerates every
            // art's previews.
            artPreviewUpdateTimer.Tick += new EventHandler(artPreviewUpdateTimer_Tick);
            artPreviewUpdateTimer.Start();
        }

        private static void artPreviewUpdateTimer_Tick(object sender, EventArgs e)
        {
            UpdateAllArtPreviews();
        }

        public static void StopScheduledPreviewUpdater()
        {
            if (artPreviewUpdateTimer != null)
            {
                // Unsubscribing with a new delegate works because delegate equality compares the
                // target and method.
                artPreviewUpdateTimer.Tick -= new EventHandler(artPreviewUpdateTimer_Tick);
                artPreviewUpdateTimer.Stop();
                // Disposing and clearing the field lets a later call to
                // StopScheduledPreviewUpdater return without doing anything.
                artPreviewUpdateTimer.Dispose();
                artPreviewUpdateTimer = null;
            }
        }

        /// <summary>
        /// connected means logged in, not just that the socket is open. Drawing tools also need
        /// edit rights, while the camera and checker toggles only need a session.
        /// </summary>
        public static void SetEnabledToolbars()
        {
            // Example: with Client null, connected, canEdit and connecting are all false, so the
            // drawing, camera and checker buttons are disabled and the server browser is enabled.
            bool connected = (Client != null && Client.IsConnected && Client.LoggedIn);
            bool canEdit = connected && Client.Me.CanEdit;
            bool admin = connected && Client.Me.CanAdministerArt;

            // connecting is tested separately because connected also requires a login, which a
            // client still connecting does not have.
            bool connecting = (Client != null && Client.State == ClientState.Connecting);


            // EnableToolBars
            ScenePencil.Enabled = SceneLine.Enabled = SceneFill.Enabled = SceneRectangle.Enabled = SceneRectangleFilled.Enabled = SceneOval.Enabled = SceneOvalFilled.Enabled = SceneSelect.Enabled = SceneStamp.Enabled = SceneClear.Enabled = SceneColorPicker.Enabled = canEdit;

            // Checker and camera buttons only need a logged-in session, not edit rights.
            SceneToggleCheckers.Enabled = connected;
            SceneResetCamera.Enabled = connected;


            // The server browser stays disabled while a connection attempt is in progress, so a
            // second Connect cannot start on top of it.
            ConnectionServerBrowser.Enabled = (!connected && !connecting);
        }

        /// <summary>
        /// The dialog is given Settings.Accounts and is disposed by the using block once it closes.
        /// The accounts are saved with Settings in Shutdown.
        /// </summary>
        public static void HandleEditAccounts(object sender, EventArgs e)
        {
            using (FormEditAccounts popup = new FormEditAccounts(Settings.Accounts))
            {
                popup.ShowDialog();
            }
        }

        /// <summary>
        /// The server's art folder path is handed to Process.Start, which opens it with the shell's
        /// default handler for folders.
        /// </summary>
        public static void HandleOpenArt(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(Server.ArtManager.GetFolder());
        }


        private static void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The busy dialog is only shown when Shutdown actually closed something, and never
            // under a debugger.
            if (Shutdown())
            {
                if (!System.Diagnostics.Debugger.IsAttached)
                {
                    // The busy dialog only shows two timed status messages, pausing 1000 ms and
                    // then 500 ms, so closing waits about 1.5 seconds.
                    BusyDialog.Show(ProductName, "Shutting down", (updateStatus) =>
                        {
                            updateStatus("Shutting down, please wait...");
                            Thread.Sleep(1000);
                            updateStatus("Complete...");
                            Thread.Sleep(500);
                        });
                }
            }
        }

        private static void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ShuttingDown is set in FormClosing, which fires before FormClosed runs Shutdown.
            ShuttingDown = true;
        }

        /// <summary>
        /// The order matters. The docks and toolbars are set to their disconnected state,
        /// Initialize creates Client and Server, the graphics device and game are built, and then
        /// the timers start.
        /// </summary>
        private static void MainForm_Load(object sender, EventArgs e)
        {
            // This engine flag is set before the graphics control below creates its device.
            Engine.ForceReach = true;

            // SetEnabledToolbars runs here while Client is still null, which is why its checks
            // test Client for null.
            SwatchDock.Reset();
            SwatchDock.SetEnabled();
            ArtDock.Reset();
            ArtDock.SetEnabled();
            SetEnabledToolbars();

            // Initialize must run before the graphics setup below, because it creates Client and
            // Server.
            Initialize(Configuration.Window.MainForm);
            Configuration.Window.MainForm.Text = "PixelArt Whiteboard";

            // The graphics control exists only to own an XNA GraphicsDevice. It sits at -1,-1 with
            // size 1x1 so it stays off the visible area.
            GraphicsDeviceControl graphicsDevice = new GraphicsDeviceControl();
            graphicsDevice.SetBounds(-1, -1, 1, 1);

            Configuration.Window.MainForm.Controls.Add(graphicsDevice);
            // CreateControl has to run before Services and GraphicsDevice are read below.
            graphicsDevice.CreateControl();

            memberServices = graphicsDevice.Services;

            Engine.SetupDesigner(graphicsDevice.GraphicsDevice);

            // Content is loaded from the "Content" folder through the graphics device's services.
            memberContentManager = new NoneTrackingContentManager(memberServices, "Content");
            // The game is built on the designer device set up by Engine.SetupDesigner, and its
            // project is assigned before SetupRenderer is called.
            memberGame = new EvnelinGame(Engine.DesignerGraphicsDevice, memberContentManager);
            memberGame.SetProject(new EvnelinProject());
            memberGame.Project.ClearColor = Microsoft.Xna.Framework.Color.Black;
            memberGame.SetupRenderer();

            // A module named "Main" is added to the game, and Reference links it back to the game.
            Module module = new Module("Main", 1);
            memberGame.Modules.Add(module);
            module.Reference(memberGame);

            // The large checker texture is read from a PNG embedded in this assembly, using the
            // game's graphics device.
            var checkersTexture = Texture2D.FromStream(Game.GraphicsDevice, typeof(Hub).Assembly.GetManifestResourceStream("PixelArtWhiteboard.Images.BigCheckers.png"));
            // The checkers sprite is tiled and kept in the internal field so other classes in the
            // assembly can draw it.
            checkers = Evnelin.SpriteActor.Create(checkersTexture);
            checkers.Mode = SpriteActorMode.Tiled;
            // With checkersScale = 10 the location is -(10 / 2) * 512 = -2560 on both axes.
            // Changing checkersScale moves the offset as well.
            var checkersScale = 10;
            checkers.Scale = new Vector2(checkersScale, checkersScale);
            checkers.Location = new Vector2(-(checkersScale / 2) * 512, -(checkersScale / 2) * 512);

            // The welcome line shows the product version reported by Windows Forms.
            LogDock.WriteLine(LogType.System, "Welcome to PixelArt Whiteboard v" + System.Windows.Forms.Application.ProductVersion.ToString());

            state = UpdateState.CreateRealTimeUpdateState(memberGame);

            tickTimer.Tick += new EventHandler(tickTimer_Tick);
            // An interval of 16 ms gives roughly 60 ticks a second.
            tickTimer.Interval = 16;
            tickTimer.Start();
            // The preview updater starts only after Initialize, because its tick reads
            // Client.ArtManager.
            StartScheduledPreviewUpdater();

            // Under a debugger the app starts its own server and connects to it straight away.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // HandleQuickConnect does not read its sender or event arguments, so passing nulls
                // is fine.
                HandleQuickConnect(null, null);
            }





            // The startup notice is shown last, after the client, server and game exist. It is an
            // RTF resource from the Program assembly, and the dialog offers to skip it on later
            // starts.
            WellaTo.Support.WellaToApplication.ShowNoticeDialog("Welcome to Pixel Art Whiteboard", "PixelArt Whiteboard is DEMANDWARE", "Please read the following notice carefully, because if you enjoy using this application and it's useful to you in any way then this information will be very important to you.", typeof(Program).Assembly, "PixelArtWhiteboard.Notice.rtf", ProductName, "Notice", "Do not display this notice again at startup", false);
        }

        public static void AddEditor(Art art)
        {

        }

        /// <summary>
        /// Created in MainForm_Load from the game as a real-time update state.
        /// </summary>
        static UpdateState state;

        private static void tickTimer_Tick(object sender, EventArgs e)
        {
            Tick();
        }

        /// <summary>
        /// Assigned in MainForm_Load. It stays null before the form has loaded.
        /// </summary>
        internal static SpriteActor checkers;

        /// <summary>
        /// Runs on every 16 ms tick: the game's CleanUp first, then Update pumps the client.
        /// </summary>
        public static void Tick()
        {
            memberGame.CleanUp();
            Update();
        }

        /// <summary>
        /// Only the client is updated here. The server is not pumped by this timer.
        /// </summary>
        public static void Update()
        {
            Client.Update();
        }

        /// <summary>
        /// Called from MainForm_Load with the main form, which must already exist for the invokers
        /// to marshal through it.
        /// </summary>
        public static void Initialize(Form form)
        {
            // Settings are loaded before Client and Server are created, so Settings is ready by
            // the time any handler reads it.
            Settings = ServerSettings.Load();

            // Both Client and Server marshal their callbacks through the form, so network events
            // run on the UI thread.
            Client = new ClientApplication(new MultiThreadedInvoker(form));
            Client.EnablePingPong = true;
            // A ping is sent every 10 seconds, and a missing reply also times out after 10
            // seconds.
            Client.PingInterval = TimeSpan.FromSeconds(10);
            Client.PingTimeout = TimeSpan.FromSeconds(10);
            Server = new ServerApplication(new MultiThreadedInvoker(form));
        }

        /// <summary>
        /// Returns true only if a client connection or a listening server had to be closed.
        /// Settings are saved in both cases.
        /// </summary>
        public static bool Shutdown()
        {
            // The preview timer is stopped first so no preview generation runs while connections
            // are torn down.
            StopScheduledPreviewUpdater();
            // result turns true if either the client was disconnected or the server was closed.
            bool result = false;

            if (Client.IsConnected)
            {
                Disconnect(true);
                result = true;
            }
            // Settings are saved between the client disconnect and the server close, whether or
            // not either one was active.
            Settings.Save();

            if (Server.IsListening)
            {
                Server.DisconnectAll();
                Server.Close();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Entries without a type are logged as LogType.Text.
        /// </summary>
        public static void Log(string text, LogType type = LogType.Text)
        {
            // Writes straight to the log dock, so LogDock must already be created, which Launch
            // does.
            LogDock.WriteLine(type, text);
        }
    }
}
