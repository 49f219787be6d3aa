/*
 * Holds a floating-point rectangle and tests points and other rectangles against it, counting the
 * edges as inside. The ref and out overloads pass straight to the value versions.
 */
using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    /// A rectangle in floating point. Contains and Intersects include the edges, so rectangles
    /// that only touch, or have no width or height, still count.
    /// </summary>
    public struct RectangleF
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public RectangleF(float x, float y, float width, float height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public float Left { get { return this.X; } }
        public float Top { get { return this.Y; } }
        /// <summary>
        /// Right and Bottom are computed from X, Y, Width and Height on each read. A negative Width
        /// puts Right left of X, and Contains then fails for every point.
        /// </summary>
        public float Right { get { return this.X + this.Width; } }
        public float Bottom { get { return this.Y + this.Height; } }

        public bool Contains(Vector2 point)
        {
            // Every comparison is inclusive, so a rectangle (0, 0, 10, 5) contains the corner
            // point (10, 5).
            return point.X >= this.X && point.X <= this.Right && point.Y >= this.Y && point.Y <= this.Bottom;
        }

        public void Contains(ref Vector2 point, out bool result)
        {
            result = Contains(point);
        }

        public bool Intersects(RectangleF other)
        {
            // Touching edges count as overlap: (0, 0, 10, 10) and (10, 0, 5, 5) intersect because
            // 10 <= 10.
            return other.X <= this.Right && this.X <= other.Right && other.Y <= this.Bottom && this.Y <= other.Bottom;
        }

        public void Intersects(ref RectangleF other, out bool result)
        {
            result = Intersects(other);
        }
    }
}
