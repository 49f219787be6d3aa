/*
 * Keeps a circle's radius, fill color, border color and draw depth, turns them into a texture when
 * Load runs, and draws that texture centered on a given position. Load must run before Draw,
 * because Draw reads the texture and its size. Changing Color, BorderColor or Radius after Load
 * leaves the texture as it was until Load runs again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    public class CircleBrush
    {
        Color _color = Color.Black;
        Color _borderColor;
        int _radius = 5;

        Texture2D _circleTexture;

		float _layer;

        public CircleBrush()
        {

        }

        /// <summary>
        /// Only stores the values; no texture exists until Load is called.
        /// </summary>
        public CircleBrush(int radius, Color color, Color borderColor)
        {
            this._color = color;
            this._borderColor = borderColor;
            this._radius = radius;
        }

		public Color Color
		{
			get { return _color; }
			set { _color = value; }
		}

		public Color BorderColor
		{
			get { return _borderColor; }
			set { _borderColor = value; }
		}

		public int Radius
		{
			get { return _radius; }
			set { _radius = value; }
		}

		public float Layer
		{
			get { return _layer; }
			set { _layer = value; }
		}

        public void Load(GraphicsDevice graphicsDevice)
        {
            // create a simple circle texture for this brush
            this._circleTexture = DrawingHelper.CreateCircleTexture(graphicsDevice, _radius, _color, _borderColor);
        }

        // draw at our given position
        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {
			// The origin is half the texture size plus one, so the position falls near the
			// circle's middle; Height/2 is integer division, so an 11x11 texture gives origin
			// (6.5, 6); White tint keeps the texture's colors.
			spriteBatch.Draw(this._circleTexture, position, null, Color.White, 0.0f, new Vector2(1 + (float)this._circleTexture.Width/2, 1 + this._circleTexture.Height/2), 1.0f, SpriteEffects.None, this._layer);
        }
    }
}
