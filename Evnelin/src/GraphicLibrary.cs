namespace Evnelin
{
    /// <summary>
    /// The graphics of a module, by name.
    /// </summary>
    public class GraphicLibrary : BaseEntityLibrary<Graphic>
    {
        public GraphicLibrary()
            : base(null)
        {
        }

        internal override void ReferenceItems(EvnelinGame game, Module module)
        {
            foreach (Graphic graphic in this)
                graphic.memberParent = module;
        }

        internal override void DereferenceItems()
        {
            foreach (Graphic graphic in this)
                graphic.memberParent = null;
        }

        /// <summary>
        /// Disposes every graphic's texture and leaves the graphics without one.
        /// </summary>
        public void Release()
        {
            foreach (Graphic graphic in this)
            {
                if (graphic.memberTexture != null)
                {
                    graphic.memberTexture.Dispose();
                    graphic.memberTexture = null;
                }
            }
        }
    }
}
