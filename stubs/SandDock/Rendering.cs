// Stand-in for the commercial TD.SandDock docking library, which cannot be had here: its renderer
// classes. They are accepted and change nothing; the areas draw as plain WinForms tabs.
namespace TD.SandDock.Rendering
{
    public abstract class RendererBase
    {
    }

    public class Office2007Renderer : RendererBase
    {
    }
}
