/*
 * Keeps a module's fonts and gives each accepted font the library's module as its parent.
 * Reference and dereference calls are forwarded to every font in the library.
 */
namespace Evnelin
{
    /// <summary>
    /// The fonts of a module, by name.
    /// </summary>
    public class GraphicFontLibrary : BaseEntityLibrary<GraphicFont>
    {
        public GraphicFontLibrary(Module module)
            : base(module)
        {
        }

        public override bool Add(GraphicFont item)
        {
            // A font the base library rejects returns false, and its parent is left unchanged.
            if (!base.Add(item))
                return false;

            item.memberParent = this.memberParent;
            return true;
        }

        internal override void ReferenceItems(EvnelinGame game, Module module)
        {
            foreach (GraphicFont font in this)
                font.Reference(game, module);
        }

        internal override void DereferenceItems()
        {
            foreach (GraphicFont font in this)
                font.Dereference();
        }
    }
}
