/*
 * Wraps SandBar toolbar items behind Plateau's own classes. The abstract base keeps the
 * configuration and the underlying item, and forwards title, enabled state, visibility, grouping,
 * stretch and tooltip straight to that item. Each subclass creates a ButtonItem or ComboBoxItem,
 * passes it to the base, and casts the stored item back to that type for its own properties.
 */
using TD.SandBar;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Elvito.Plateau
{
    public abstract class ToolBarItem
    {
        public ToolBarItem(PlateauConfiguration configuration, string title, ToolbarItemBase item)
        {
            Configuration = configuration;
            SandBarToolBarItem = item;
            // The item is stored before its text is set, because Title reads and writes through
            // the stored item.
            SandBarToolBarItem.Text = title;
        }

        public PlateauConfiguration Configuration { get; private set; }

        internal ToolbarItemBase SandBarToolBarItem { get; set; }


        public string Title
        {
            get { return SandBarToolBarItem.Text; }
            set { SandBarToolBarItem.Text = value; }
        }

        public bool Enabled
        {
            get { return SandBarToolBarItem.Enabled; }
            set { SandBarToolBarItem.Enabled = value; }
        }

        public bool Visible
        {
            get { return SandBarToolBarItem.Visible; }
            set { SandBarToolBarItem.Visible = value; }
        }

        public bool BeginGroup
        {
            get { return SandBarToolBarItem.BeginGroup; }
            set { SandBarToolBarItem.BeginGroup = value; }
        }

        public bool Stretch
        {
            get { return SandBarToolBarItem.Stretch; }
            set { SandBarToolBarItem.Stretch = value; }
        }

        public string ToolTip
        {
            get { return SandBarToolBarItem.ToolTipText; }
            set { SandBarToolBarItem.ToolTipText = value; }
        }

        /// <summary>
        /// Each set adds another Activate subscription rather than replacing the earlier one, and a
        /// null value is ignored. There is no getter, and XmlIgnore keeps the property out of XML
        /// serialization.
        /// </summary>
        [XmlIgnore]
        public System.EventHandler ClickHandler
        {
            set { if (value != null) SandBarToolBarItem.Activate += value; }
        }

        public void Hide()
        {
            SandBarToolBarItem.Visible = false;
        }

        public void Show()
        {
            SandBarToolBarItem.Visible = true;
        }
    }

    public class ToolBarButton : ToolBarItem
    {
        public ToolBarButton(PlateauConfiguration configuration, string title)
            : base(configuration, title, new ButtonItem())
        {
        }

        internal ButtonItem SandBarButtonItem
        {
            // The cast holds because the constructor always passes a new ButtonItem, as long as
            // SandBarToolBarItem is not reassigned afterwards.
            get { return (ButtonItem)SandBarToolBarItem; }
        }

        public Image Image
        {
            get { return SandBarButtonItem.Image; }
            set { SandBarButtonItem.Image = value; }
        }

        public bool Checked
        {
            get { return SandBarButtonItem.Checked; }
            set { SandBarButtonItem.Checked = value; }
        }

        public bool AutoToggle
        {
            // True maps to CheckOnClick and false to None, so any other AutoToggleType value on
            // the item reads as false.
            get { return SandBarButtonItem.AutoToggle == AutoToggleType.CheckOnClick; }
            set { SandBarButtonItem.AutoToggle = value ? AutoToggleType.CheckOnClick : AutoToggleType.None; }
        }
    }

    public class ToolBarComboBox : ToolBarItem
    {
        public ToolBarComboBox(PlateauConfiguration configuration, string title)
            : base(configuration, title, new ComboBoxItem())
        {
        }

        public ComboBox ComboBox
        {
            get { return SandBarComboBoxItem.ComboBox; }
        }

        internal ComboBoxItem SandBarComboBoxItem
        {
            get { return (ComboBoxItem)SandBarToolBarItem; }
        }

        public int Width
        {
            // Width reads and writes the item's minimum control width rather than a fixed width.
            get { return SandBarComboBoxItem.MinimumControlWidth; }
            set { SandBarComboBoxItem.MinimumControlWidth = value; }
        }

        /// <summary>
        /// This is the combo box's control text, separate from Title, which is the item's own
        /// label.
        /// </summary>
        public string Text
        {
            get { return SandBarComboBoxItem.ControlText; }
            set { SandBarComboBoxItem.ControlText = value; }
        }

        public ComboBox.ObjectCollection Items
        {
            get { return SandBarComboBoxItem.Items; }
        }
    }
}
