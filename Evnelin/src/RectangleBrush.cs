using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// A class defining a rectangle brush.
    /// </summary>
    public class RectangleBrush
    {
        private Color color;
        private Color borderColor;

        /// <summary>
        /// Width starts at 5 and height at 0; the parameterless constructor changes neither, so
        /// Load uses these unless the properties are set.
        /// </summary>
        private int width = 5;
        private int height;

        private float layer;

        /// <summary>
        /// Only Load creates this texture, and Draw needs it, so Load must run first. Changing
        /// Color, BorderColor, Width or Height has no visible effect until Load runs again.
        /// </summary>
        private Texture2D rectangleTexture;

        /// <summary>
        /// Initializes a new instance of the <see cref="Evnelin.RectangleBrush"/> class.
        /// </summary>
        public RectangleBrush()
        {
            color = Color.Black;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Evnelin.RectangleBrush"/> class. Specific to the given parameters.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="color">The color.</param>
        /// <param name="borderColor">The border color.</param>
        public RectangleBrush(int width, int height, Color color, Color borderColor)
        {
            this.color = color;
            this.borderColor = borderColor;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Gets or sets the layer.
        /// </summary>
        public float Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        /// <summary>
        /// Loads the specified graphic device.
        /// </summary>
        /// <param name="graphicsDevice">The graphics device.</param>
        public void Load(GraphicsDevice graphicsDevice)
        {
            rectangleTexture = DrawingHelper.CreateRectangleTexture(graphicsDevice, width, height, color, borderColor);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="position">The position.</param>
        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {
            // A white tint keeps the texture's own colors. The origin is the texture centre plus
            // one pixel on each axis. Height is halved with integer division, so a 5x5 texture
            // gets origin (3.5, 3). Layer is passed as the sprite depth.
            spriteBatch.Draw(rectangleTexture, position, null, Color.White, 0,
                new Vector2(1 + (rectangleTexture.Width / 2f), 1 + (rectangleTexture.Height / 2)), 1, SpriteEffects.None, layer);
        }
    }
}
