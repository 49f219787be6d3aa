// Stand-in for XNA 4.0's GraphicsResource, Texture, Texture2D and RenderTarget2D. A Texture2D keeps
// real RGBA pixels (new ones all transparent): GetData/SetData copy a row-major rectangle of them,
// FromStream decodes an image and SaveAsPng writes a 32-bit PNG, both through System.Drawing and
// without premultiplying. A render target is a texture that nothing draws into.
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Pixels live in a Color array made on first use. RenderTarget2D ignores its mipmap, format
    /// and usage arguments, and drawing never changes its pixels, whereas in XNA drawing into a set
    /// render target does.
    /// </summary>
    public abstract class GraphicsResource : IDisposable
    {
        public GraphicsDevice GraphicsDevice { get; internal set; }

        public virtual void Dispose()
        {
        }
    }

    public abstract class Texture : GraphicsResource
    {
    }

    public class Texture2D : Texture
    {
        int width;
        int height;
        Color[] pixels;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            GraphicsDevice = graphicsDevice;
            this.width = width;
            this.height = height;
        }

        public int Width { get { return width; } }
        public int Height { get { return height; } }

        Color[] Pixels { get { return pixels ?? (pixels = new Color[width * height]); } }

        /// <summary>
        /// The level and elementCount arguments are ignored, and pixels are copied straight from
        /// the Color array, so T must be Color for the copy to work.
        /// </summary>
        public void GetData<T>(int level, Rectangle? rect, T[] data, int startIndex, int elementCount) where T : struct
        {
            Rectangle area = rect ?? new Rectangle(0, 0, width, height);
            for (int row = 0; row < area.Height; row++)
                Array.Copy(Pixels, (area.Y + row) * width + area.X, data, startIndex + row * area.Width, area.Width);
        }

        public void SetData<T>(int level, Rectangle? rect, T[] data, int startIndex, int elementCount) where T : struct
        {
            Rectangle area = rect ?? new Rectangle(0, 0, width, height);
            for (int row = 0; row < area.Height; row++)
                Array.Copy(data, startIndex + row * area.Width, Pixels, (area.Y + row) * width + area.X, area.Width);
        }

        public static Texture2D FromStream(GraphicsDevice graphicsDevice, Stream stream)
        {
            using (var bitmap = new System.Drawing.Bitmap(stream))
            {
                var texture = new Texture2D(graphicsDevice, bitmap.Width, bitmap.Height);
                var bits = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                var bgra = new int[bitmap.Width];
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Marshal.Copy(bits.Scan0 + y * bits.Stride, bgra, 0, bgra.Length);
                    for (int x = 0; x < bgra.Length; x++)
                    {
                        int value = bgra[x];
                        texture.Pixels[y * bitmap.Width + x] = new Color((value >> 16) & 0xFF, (value >> 8) & 0xFF, value & 0xFF, (value >> 24) & 0xFF);
                    }
                }
                bitmap.UnlockBits(bits);
                return texture;
            }
        }

        /// <summary>Writes the texture (its own size) as a PNG; the stream stays open.</summary>
        public void SaveAsPng(Stream stream, int width, int height)
        {
            using (var bitmap = new System.Drawing.Bitmap(this.width, this.height, PixelFormat.Format32bppArgb))
            {
                var bits = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, this.width, this.height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                var bgra = new int[this.width];
                for (int y = 0; y < this.height; y++)
                {
                    for (int x = 0; x < bgra.Length; x++)
                    {
                        Color c = Pixels[y * this.width + x];
                        bgra[x] = (c.A << 24) | (c.R << 16) | (c.G << 8) | c.B;
                    }
                    Marshal.Copy(bgra, 0, bits.Scan0 + y * bits.Stride, bgra.Length);
                }
                bitmap.UnlockBits(bits);
                bitmap.Save(stream, ImageFormat.Png);
            }
        }

        public override void Dispose()
        {
            // Only the pixels are dropped: a later read makes a fresh array, where XNA throws on a
            // disposed texture.
            pixels = null;
        }
    }

    public class RenderTarget2D : Texture2D
    {
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat preferredFormat,
            DepthFormat preferredDepthFormat, int preferredMultiSampleCount, RenderTargetUsage usage)
            : base(graphicsDevice, width, height)
        {
        }
    }
}
