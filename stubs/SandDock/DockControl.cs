// Stand-in for the commercial TD.SandDock docking library, which cannot be had here: dock windows
// and tabbed documents. Plain WinForms, only the members Elvito.Plateau calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
    /// <summary>
    /// A tab that holds one control. It shows in an area of the manager or floats in a small tool
    /// window; closed, it remembers where it was, so a later Open puts it back there.
    /// </summary>
    public class DockControl : ContainerControl
    {
        private Image memberTabImage;
        private ContainerDockLocation memberLocation;
        private bool memberFloating;
        private Form memberFloatingForm;

        internal DockControl(SandDockManager manager, Control control, string text, ContainerDockLocation location, DockControlCloseAction closeAction)
        {
            Manager = manager;
            memberLocation = location;
            CloseAction = closeAction;
            FloatingSize = new Size(250, 400);
            Text = text;
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }

        internal SandDockManager Manager { get; private set; }

        public Guid Guid { get; set; }

        public Image TabImage
        {
            get { return memberTabImage; }
            set
            {
                memberTabImage = value;
                if (Area != null)
                    Area.Refresh(this);
            }
        }

        public Size FloatingSize { get; set; }

        public Point FloatingLocation { get; set; }

        /// <summary>
        /// True while the control shows, in an area or floating.
        /// </summary>
        public bool IsOpen
        {
            get { return Parent != null; }
        }

        /// <summary>
        /// The area the control shows in, or showed in last when it floats or is closed.
        /// </summary>
        public ContainerDockLocation DockLocation
        {
            get { return memberLocation; }
        }

        /// <summary>
        /// What Close does after the tab is gone: keep the control for a later Open, or dispose it.
        /// </summary>
        public DockControlCloseAction CloseAction { get; set; }

        public event DockControlClosingEventHandler Closing;

        public event EventHandler Closed;

        // The area the control shows in now, or null when it floats or is closed.
        private DockArea Area
        {
            get { return Parent is TabPage && !memberFloating ? Manager.GetArea(memberLocation) : null; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Area != null)
                Area.Refresh(this);
            else if (memberFloatingForm != null)
                memberFloatingForm.Text = Text;
        }

        public void Open()
        {
            Open(WindowOpenMethod.OpenOrActivate);
        }

        public void Open(WindowOpenMethod method)
        {
            if (Parent == null)
            {
                if (memberFloating)
                    ShowFloating();
                else
                    Manager.GetArea(memberLocation).Add(this);
            }
            if (memberFloating)
                memberFloatingForm.Activate();
            else
                Area.Select(this);
            if (method == WindowOpenMethod.OpenOrActivateAndFocus)
                SelectNextControl(null, true, true, true, false);
        }

        public void Activate()
        {
            Open(WindowOpenMethod.OpenOrActivateAndFocus);
        }

        public void OpenDocked(ContainerDockLocation location, WindowOpenMethod method)
        {
            Remove();
            memberFloating = false;
            memberLocation = location;
            Open(method);
        }

        public void OpenWith(DockControl control)
        {
            OpenDocked(control.memberLocation, WindowOpenMethod.OpenOrActivate);
        }

        public void OpenFloating()
        {
            Remove();
            memberFloating = true;
            Open(WindowOpenMethod.OpenOrActivate);
        }

        /// <summary>
        /// Raises Closing, which may cancel; then takes the tab away, raises Closed and the
        /// manager's DockControlRemoved, and disposes the control if CloseAction says so.
        /// </summary>
        public void Close()
        {
            if (Parent == null)
                return;
            DockControlClosingEventArgs e = new DockControlClosingEventArgs();
            if (Closing != null)
                Closing(this, e);
            if (e.Cancel)
                return;
            Remove();
            if (Closed != null)
                Closed(this, EventArgs.Empty);
            Manager.OnDockControlRemoved(this);
            if (CloseAction == DockControlCloseAction.Dispose)
                Dispose();
        }

        private void Remove()
        {
            if (memberFloatingForm != null)
            {
                FloatingLocation = memberFloatingForm.Location;
                FloatingSize = memberFloatingForm.Size;
                memberFloatingForm.Controls.Remove(this);
                memberFloatingForm.Dispose();
                memberFloatingForm = null;
            }
            else if (Area != null)
            {
                Area.Remove(this);
            }
        }

        private void ShowFloating()
        {
            memberFloatingForm = new Form
            {
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                Location = FloatingLocation,
                Size = FloatingSize,
                Text = Text,
                Owner = Manager.OwnerForm
            };
            Dock = DockStyle.Fill;
            memberFloatingForm.Controls.Add(this);
            // The user's close only closes this control; the form goes once it is empty.
            memberFloatingForm.FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    BeginInvoke(new MethodInvoker(Close));
                }
            };
            memberFloatingForm.Show();
        }
    }

    /// <summary>
    /// A tool window for a side area of the manager (Right until it is docked elsewhere); closing
    /// it only hides it.
    /// </summary>
    public class DockableWindow : DockControl
    {
        public DockableWindow(SandDockManager manager, Control control, string text)
            : base(manager, control, text, ContainerDockLocation.Right, DockControlCloseAction.HideOnly)
        {
        }
    }

    /// <summary>
    /// A tab of the manager's document area; closing it disposes it.
    /// </summary>
    public class TabbedDocument : DockControl
    {
        public TabbedDocument(SandDockManager manager, Control control, string text)
            : base(manager, control, text, ContainerDockLocation.Center, DockControlCloseAction.Dispose)
        {
        }
    }
}
