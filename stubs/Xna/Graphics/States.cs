// Stand-in for XNA 4.0's BlendState, SamplerState, DepthStencilState and RasterizerState: plain
// holders of the settings the code reads or sets, and the shared instances it names.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Only the blend factors are real. Sampler, depth-stencil and rasterizer instances carry no
    /// filter, depth or cull settings, unlike XNA's, so CullNone and CullCounterClockwise differ
    /// only by reference.
    /// </summary>
    public class BlendState
    {
        public Blend ColorSourceBlend { get; set; }
        public Blend ColorDestinationBlend { get; set; }
        public BlendFunction ColorBlendFunction { get; set; }
        public Blend AlphaSourceBlend { get; set; }
        public Blend AlphaDestinationBlend { get; set; }
        public BlendFunction AlphaBlendFunction { get; set; }

        static BlendState Create(Blend source, Blend destination)
        {
            return new BlendState { ColorSourceBlend = source, AlphaSourceBlend = source, ColorDestinationBlend = destination, AlphaDestinationBlend = destination };
        }

        /// <summary>Premultiplied alpha: One, InverseSourceAlpha.</summary>
        public static readonly BlendState AlphaBlend = Create(Blend.One, Blend.InverseSourceAlpha);
        public static readonly BlendState Additive = Create(Blend.SourceAlpha, Blend.One);
        public static readonly BlendState Opaque = Create(Blend.One, Blend.Zero);
    }

    public class SamplerState
    {
        public static readonly SamplerState LinearClamp = new SamplerState();
        public static readonly SamplerState PointClamp = new SamplerState();
    }

    public class DepthStencilState
    {
        public static readonly DepthStencilState None = new DepthStencilState();
        public static readonly DepthStencilState Default = new DepthStencilState();
    }

    public class RasterizerState
    {
        public bool ScissorTestEnable { get; set; }
        public FillMode FillMode { get; set; }

        public static readonly RasterizerState CullCounterClockwise = new RasterizerState();
        public static readonly RasterizerState CullNone = new RasterizerState();
    }
}
