using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// Draws lines by stretching and rotating a one-pixel texture.
    /// </summary>
    public class LineBrush : IDisposable
    {
        private int memberThickness;
        private Color memberColor;
        private Texture2D memberTexture;

        public LineBrush(int thickness, Color color)
        {
            this.memberThickness = thickness;
            this.memberColor = color;
        }

        /// <summary>
        /// Must be called before Draw: makes the one-pixel texture in the brush's colour.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            this.memberTexture = new Texture2D(device, 1, 1);
            this.memberTexture.SetData(0, null, new Color[] { this.memberColor }, 0, 1);
        }

        /// <summary>
        /// The pixel is stretched to the line's length and the brush's thickness and turned to the
        /// line's angle.
        /// </summary>
        public void Draw(SpriteBatch batch, Vector2 start, Vector2 end, Color color)
        {
            Vector2 delta = end - start;
            float length = (float)Math.Sqrt(delta.X * delta.X + delta.Y * delta.Y);
            float angle = (float)Math.Atan2(delta.Y, delta.X);
            batch.Draw(this.memberTexture, start, null, color, angle, Vector2.Zero, new Vector2(length, this.memberThickness), SpriteEffects.None, 0f);
        }

        public void Dispose()
        {
            if (this.memberTexture != null)
            {
                this.memberTexture.Dispose();
                this.memberTexture = null;
            }
        }
    }
}
