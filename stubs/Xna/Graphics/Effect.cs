// Stand-in for XNA 4.0's Effect and BasicEffect: hold the values they are given and never render.
namespace Microsoft.Xna.Framework.Graphics
{
    public class Effect : GraphicsResource
    {
        protected Effect(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
        }
    }

    public class BasicEffect : Effect
    {
        public BasicEffect(GraphicsDevice device)
            : base(device)
        {
        }

        public bool VertexColorEnabled { get; set; }
        public Matrix Projection { get; set; }
    }
}
