// Stand-in for the commercial TD.SandBar toolbar library, which cannot be had here: a toolbar that
// hosts a WinForms ToolStrip. Only the members Elvito.Plateau calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
    /// <summary>
    /// A toolbar as big as its ToolStrip. Its ToolBarContainer places it by DockLine and
    /// DockOffset; Float shows it in a small tool window.
    /// </summary>
    public class ToolBar : Control
    {
        private readonly ToolStrip memberStrip = new ToolStrip();
        private int memberDockLine;
        private int memberDockOffset;
        private bool memberShown = true;

        public ToolBar()
        {
            memberStrip.Dock = DockStyle.Fill;
            memberStrip.AutoSize = false;
            memberStrip.GripStyle = ToolStripGripStyle.Hidden;
            // Items added, retitled or hidden lay the strip out again: the toolbar takes its new size.
            memberStrip.Layout += delegate { Size = memberStrip.GetPreferredSize(Size.Empty); };
            Controls.Add(memberStrip);
            Items = new ToolbarItemCollection(memberStrip);
        }

        public Guid Guid { get; set; }

        public bool Closable { get; set; }

        public bool AllowVerticalDock { get; set; }

        public bool AllowHorizontalDock { get; set; }

        public bool Movable { get; set; }

        public bool Stretch { get; set; }

        public bool Tearable { get; set; }

        public int DockLine
        {
            get { return memberDockLine; }
            set
            {
                memberDockLine = value;
                LayoutParent();
            }
        }

        public int DockOffset
        {
            get { return memberDockOffset; }
            set
            {
                memberDockOffset = value;
                LayoutParent();
            }
        }

        public Size MaximumFloatingSize { get; set; }

        public Size MinimumFloatingSize { get; set; }

        public ToolbarItemCollection Items { get; private set; }

        public SandBarManager Manager { get; internal set; }

        // Whether the toolbar is meant to show; Visible also reads false while the form is hidden.
        public bool Shown
        {
            get { return memberShown; }
        }

        internal void SetVertical(bool vertical)
        {
            memberStrip.LayoutStyle = vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
        }

        protected override void SetVisibleCore(bool value)
        {
            memberShown = value;
            base.SetVisibleCore(value);
            LayoutParent();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutParent();
        }

        private void LayoutParent()
        {
            if (Parent != null)
                Parent.PerformLayout();
        }

        /// <summary>
        /// Shows the toolbar in a small tool window at that screen point. Closing the window puts
        /// the toolbar back, hidden, where it was docked.
        /// </summary>
        public void Float(SandBarManager manager, Point location)
        {
            Control dock = Parent;
            Form form = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                Location = location,
                Text = Text,
                Owner = manager.OwnerForm,
                MinimumSize = MinimumFloatingSize,
                MaximumSize = MaximumFloatingSize
            };
            SetVertical(false);
            form.Controls.Add(this);
            Location = Point.Empty;
            form.ClientSize = Size;
            form.FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (e.CloseReason != CloseReason.UserClosing)
                    return;
                Hide();
                form.Controls.Remove(this);
                if (dock != null)
                    dock.Controls.Add(this);
            };
            Show();
            form.Show();
        }
    }

    /// <summary>
    /// The items of a toolbar: each goes onto the ToolStrip after its group separator.
    /// </summary>
    public class ToolbarItemCollection
    {
        private readonly ToolStrip memberStrip;

        internal ToolbarItemCollection(ToolStrip strip)
        {
            memberStrip = strip;
        }

        public void Add(ToolbarItemBase item)
        {
            memberStrip.Items.Add(item.Separator);
            memberStrip.Items.Add(item.Item);
        }
    }
}
