/*
 * Builds solid textures on the CPU. Each public method fills a row-major Color array for a
 * rectangle or a disc and hands it to CreateTexture, which creates a Texture2D of that size and
 * uploads the array to it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// Makes the textures of the brushes.
    /// </summary>
    public static class DrawingHelper
    {
        /// <summary>
        /// A filled rectangle with a one-pixel border.
        /// </summary>
        public static Texture2D CreateRectangleTexture(GraphicsDevice device, int width, int height, Color fill, Color border)
        {
            // Pixels are row-major at index y * width + x. Any pixel on the first or last row or
            // column takes the border colour.
            Color[] pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    pixels[y * width + x] = (x == 0 || y == 0 || x == width - 1 || y == height - 1) ? border : fill;

            return CreateTexture(device, width, height, pixels);
        }

        /// <summary>
        /// A (2r+1)-square texture holding a filled disc with a one-pixel border; transparent
        /// outside.
        /// </summary>
        public static Texture2D CreateCircleTexture(GraphicsDevice device, int radius, Color fill, Color border)
        {
            int size = radius * 2 + 1;
            Color[] pixels = new Color[size * size];
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    int dx = x - radius;
                    int dy = y - radius;
                    // This is the squared distance from the centre pixel, compared with squared
                    // radii so no square root is needed.
                    int distance = dx * dx + dy * dy;
                    // With radius 3 the centre is (3,3). Pixel (6,3) has distance 9, which is
                    // within 9 and above 4, so it is border; (5,3) has 4 and is fill. Pixels
                    // beyond the radius keep the default Color.
                    if (distance <= radius * radius)
                        pixels[y * size + x] = distance > (radius - 1) * (radius - 1) ? border : fill;
                }
            }

            return CreateTexture(device, size, size, pixels);
        }

        static Texture2D CreateTexture(GraphicsDevice device, int width, int height, Color[] pixels)
        {
            Texture2D texture = new Texture2D(device, width, height);
            texture.SetData(0, null, pixels, 0, pixels.Length);
            return texture;
        }
    }
}
