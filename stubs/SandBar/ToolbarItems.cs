// Stand-in for the commercial TD.SandBar toolbar library, which cannot be had here: the toolbar
// items, each over a WinForms ToolStripItem. Only the members Elvito.Plateau calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
    public enum AutoToggleType
    {
        None,
        CheckOnClick
    }

    /// <summary>
    /// An item over one ToolStripItem: Activate is its Click, BeginGroup shows a separator before
    /// it.
    /// </summary>
    public abstract class ToolbarItemBase
    {
        private bool memberVisible = true;
        private bool memberBeginGroup;

        protected ToolbarItemBase(ToolStripItem item)
        {
            Item = item;
            Separator = new ToolStripSeparator { Visible = false };
            Item.Click += delegate
            {
                if (Activate != null)
                    Activate(this, EventArgs.Empty);
            };
        }

        internal ToolStripItem Item { get; private set; }

        internal ToolStripSeparator Separator { get; private set; }

        public virtual string Text
        {
            get { return Item.Text; }
            set { Item.Text = value; }
        }

        public bool Enabled
        {
            get { return Item.Enabled; }
            set { Item.Enabled = value; }
        }

        public bool Visible
        {
            get { return memberVisible; }
            set
            {
                memberVisible = value;
                Item.Visible = value;
                Separator.Visible = value && memberBeginGroup;
            }
        }

        public bool BeginGroup
        {
            get { return memberBeginGroup; }
            set
            {
                memberBeginGroup = value;
                Separator.Visible = memberVisible && value;
            }
        }

        public bool Stretch { get; set; }

        public string ToolTipText
        {
            get { return Item.ToolTipText; }
            set { Item.ToolTipText = value; }
        }

        public event EventHandler Activate;
    }

    public class ButtonItem : ToolbarItemBase
    {
        public ButtonItem()
            : base(new ToolStripButton())
        {
        }

        private ToolStripButton Button
        {
            get { return (ToolStripButton)Item; }
        }

        /// <summary>
        /// Repaints the button even when the same image is set again, so a bitmap drawn on in
        /// place shows its new pixels.
        /// </summary>
        public Image Image
        {
            get { return Button.Image; }
            set
            {
                Button.Image = value;
                Button.Invalidate();
            }
        }

        public bool Checked
        {
            get { return Button.Checked; }
            set { Button.Checked = value; }
        }

        public AutoToggleType AutoToggle
        {
            get { return Button.CheckOnClick ? AutoToggleType.CheckOnClick : AutoToggleType.None; }
            set { Button.CheckOnClick = value == AutoToggleType.CheckOnClick; }
        }
    }

    public class LabelItem : ToolbarItemBase
    {
        public LabelItem()
            : base(new ToolStripLabel())
        {
        }

        public Image Image
        {
            get { return Item.Image; }
            set { Item.Image = value; }
        }
    }

    public class ComboBoxItem : ToolbarItemBase
    {
        private string memberText;
        private int memberMinimumControlWidth;

        public ComboBoxItem()
            : base(new ToolStripComboBox())
        {
        }

        /// <summary>
        /// The item's caption; the text in the box is ControlText.
        /// </summary>
        public override string Text
        {
            get { return memberText; }
            set { memberText = value; }
        }

        public ComboBox ComboBox
        {
            get { return ((ToolStripComboBox)Item).ComboBox; }
        }

        public string ControlText
        {
            get { return ComboBox.Text; }
            set { ComboBox.Text = value; }
        }

        public int MinimumControlWidth
        {
            get { return memberMinimumControlWidth; }
            set
            {
                memberMinimumControlWidth = value;
                Item.Width = value;
            }
        }

        public ComboBox.ObjectCollection Items
        {
            get { return ComboBox.Items; }
        }
    }
}
