/*
 * Wraps a SandDock DockableWindow so the rest of the program can create, place and show dockable
 * panels without touching SandDock directly. The constructor builds the wrapped window against the
 * configuration's SandDockManager, and nearly every property reads and writes straight through to
 * it. ShowStart places the window at startup, either grouped with another DockWindow or at its
 * StartingLocation. Show and Hide then open and close it afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TD.SandDock;

namespace Elvito.Plateau
{
    public class DockWindow
    {
        public DockWindow
        (
            PlateauConfiguration configuration,
            string title,
            Guid identifier,
            Image tabImage,
            Control control
        )
        {
            Configuration = configuration;
            // Reading configuration.SandDockManager means a null configuration throws
            // NullReferenceException before any window exists.
            DockableWindow = new DockableWindow( configuration.SandDockManager, control, title )
              {
                Guid = identifier,
                TabImage = tabImage
              };
            // Every window gets a view menu item unless a caller sets this to false after
            // construction.
            this.CreateViewMenuItem = true;
        }

        public PlateauConfiguration Configuration { get; private set; }

        internal DockableWindow DockableWindow { get; set; }

        /// <summary>
        /// These properties keep no state of their own, so a change made through SandDock is seen
        /// here and the reverse.
        /// </summary>
        public Guid Identifier
        {
            get { return DockableWindow.Guid; }
            set { DockableWindow.Guid = value; }
        }

        public Image TabImage
        {
            get { return DockableWindow.TabImage; }
            set { DockableWindow.TabImage = value; }
        }

        public string Title
        {
            get { return DockableWindow.Text; }
            set { DockableWindow.Text = value; }
        }

        /// <summary>
        /// Defines the window size when it is floating
        /// </summary>
        public Size FloatingSize
        {
            get { return DockableWindow.FloatingSize; }
            set { DockableWindow.FloatingSize = value; }
        }

        public Point FloatingLocation
        {
            get { return DockableWindow.FloatingLocation; }
            set { DockableWindow.FloatingLocation = value; }
        }

        /// <summary>
        /// ShowStart reads this only when StartGroupedWith does not pass Available().
        /// </summary>
        public DockLocation StartingLocation { get; set; }

        public DockWindow StartGroupedWith { get; set; }

        /// <summary>
        /// Defines whether a view menu item should be generated for this window
        /// </summary>
        public bool CreateViewMenuItem { get; set; }

        public void Float()
        {
            this.DockableWindow.OpenFloating();
        }

        internal void ShowStart()
        {
            // Grouping wins over StartingLocation, so the window opens as a neighbour of the other
            // window's DockableWindow.
            if ( StartGroupedWith.Available() )
            {
                this.DockableWindow.OpenWith( StartGroupedWith.DockableWindow );
                return;
            }

            // A StartingLocation outside these five cases leaves the window unopened. Docked cases
            // use OpenOrActivate, which does not ask for focus the way Show does.
            switch ( this.StartingLocation )
            {
                case DockLocation.Top:
                this.DockableWindow.OpenDocked(ContainerDockLocation.Top,WindowOpenMethod.OpenOrActivate);
                return;

                case DockLocation.Bottom:
                this.DockableWindow.OpenDocked(ContainerDockLocation.Bottom,WindowOpenMethod.OpenOrActivate);
                return;

                case DockLocation.Left:
                this.DockableWindow.OpenDocked(ContainerDockLocation.Left,WindowOpenMethod.OpenOrActivate);
                return;

                case DockLocation.Right:
                this.DockableWindow.OpenDocked(ContainerDockLocation.Right,WindowOpenMethod.OpenOrActivate);
                return;

                case DockLocation.Floating:
                this.DockableWindow.OpenFloating();
                return;
            }
        }

        public void Hide()
        {
            this.DockableWindow.Close();
        }


        /// <summary>
        /// Opens the window again after Hide, or brings it forward and gives it focus if it is
        /// already open.
        /// </summary>
        public void Show()
        {
            this.DockableWindow.Open(WindowOpenMethod.OpenOrActivateAndFocus);
        }
    }
}
