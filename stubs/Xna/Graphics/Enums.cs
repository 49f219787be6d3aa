// Stand-in for XNA 4.0's graphics enumerations: the values the code names (SpriteEffects keeps XNA's
// numbers, it is stored as an int).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipHorizontally = 1,
        FlipVertically = 2
    }

    public enum SpriteSortMode
    {
        Deferred,
        Immediate,
        Texture
    }

    public enum RenderTargetUsage
    {
        DiscardContents,
        PreserveContents
    }

    public enum SurfaceFormat
    {
        Color
    }

    public enum DepthFormat
    {
        None
    }

    public enum GraphicsProfile
    {
        Reach,
        HiDef
    }

    public enum PresentInterval
    {
        Default,
        One,
        Immediate
    }

    public enum FillMode
    {
        Solid
    }

    public enum Blend
    {
        One,
        Zero,
        SourceAlpha,
        InverseSourceAlpha
    }

    public enum BlendFunction
    {
        Add,
        Max
    }
}
