/*
 * Keeps a 2D velocity that Push adds to and Update pulls toward zero by Friction on each axis per
 * call, stopping at zero rather than crossing it.
 */
using System;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    public struct FrictionManager
    {
        public Vector2 Velocity;
		public Single Friction;
        
        /// <summary>
        /// Starts at rest, with both velocity components at zero.
        /// </summary>
        public FrictionManager(float friction)
        {
            this.Friction = friction;
            this.Velocity = new Vector2(0f, 0f);
        }
		public FrictionManager(float friction, float velocityX, float velocityY)
		{
			this.Friction = friction;
			this.Velocity = new Vector2(velocityX, velocityY);
		}

        public void Push(float x, float y)
        {
            this.Velocity.X += x;
            this.Velocity.Y += y;
        }

        /// <summary>
        /// The axes slow down separately: with Friction 0.5 and X = -0.3, X becomes 0.2, which has
        /// crossed zero, so it is set to 0.
        /// </summary>
        public void Update()
        {
			if (this.Velocity.X != 0)
			{
				if (this.Velocity.X < 0)
				{
					this.Velocity.X += this.Friction;
					if (this.Velocity.X > 0)
						this.Velocity.X = 0;
				}
				else if (this.Velocity.X > 0)
				{
					this.Velocity.X -= this.Friction;
					if (this.Velocity.X < 0)
						this.Velocity.X = 0;
				}
			}

			if (this.Velocity.Y != 0)
			{
				if (this.Velocity.Y < 0)
				{
					this.Velocity.Y += this.Friction;
					if (this.Velocity.Y > 0)
						this.Velocity.Y = 0;
				}
				else if (this.Velocity.Y > 0)
				{
					this.Velocity.Y -= this.Friction;
					if (this.Velocity.Y < 0)
						this.Velocity.Y = 0;
				}
			}
        }
    }
}
