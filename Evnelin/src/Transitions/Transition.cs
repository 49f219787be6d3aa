using Microsoft.Xna.Framework.Graphics;

namespace Evnelin.Transitions
{
    /// <summary>
    /// A shader that blends from one scene image to another.
    /// </summary>
    public abstract class Transition
    {
        /// <summary>
        /// The shader the incoming image is drawn through.
        /// </summary>
        public abstract Effect GetEffect(EvnelinGame game);

        /// <summary>
        /// Hands the shader the outgoing image.
        /// </summary>
        public abstract void Update(EvnelinGame game, Texture2D other);
    }
}
