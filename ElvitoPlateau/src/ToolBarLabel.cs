using System.Drawing;

using TD.SandBar;

namespace Elvito.Plateau
{
    /// <summary>
    /// Represents a label item displayed on a <see cref="ToolBar"/>.
    /// </summary>
    public class ToolBarLabel : ToolBarItem
    {
        /// <summary>
        /// Constructs the <see cref="ToolBarLabel"/> class.
        /// </summary>
        /// <param name="configuration">The current application's configuration object.</param>
        /// <param name="title">The title for this label.</param>
        public ToolBarLabel(PlateauConfiguration configuration, string title)
            : base(configuration, title, new LabelItem())
        {
            // The base class holds the LabelItem passed in above. This class only exposes it again
            // with its concrete type.
            return;
        }

        internal LabelItem SandBarLabelItem
        {
            // This cast always succeeds, because the constructor always supplies a LabelItem.
            get { return SandBarToolBarItem as LabelItem; }
        }

        /// <summary>
        /// Gets or sets the image displayed in
        /// the label surface.
        /// </summary>
        public Image Image
        {
            get { return SandBarLabelItem.Image; }
            set { SandBarLabelItem.Image = value; }
        }
    }
}
