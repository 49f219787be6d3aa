// Stand-in for the commercial TD.SandBar toolbar library, which cannot be had here: the manager
// that owns a form's toolbars, and the renderer classes (accepted, they change nothing). Plain
// WinForms, only the members Elvito.Plateau calls.
using System.ComponentModel;
using System.Windows.Forms;

namespace TD.SandBar
{
    public class SandBarManager : Component
    {
        public SandBarManager(IContainer container)
        {
            container.Add(this);
        }

        public Form OwnerForm { get; set; }

        public RendererBase Renderer { get; set; }

        public void AddToolbar(ToolBar toolBar)
        {
            toolBar.Manager = this;
        }
    }

    public abstract class RendererBase
    {
    }

    public class WhidbeyRenderer : RendererBase
    {
    }
}
