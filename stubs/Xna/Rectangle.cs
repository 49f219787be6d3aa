// Stand-in for XNA 4.0's Rectangle: integer X, Y, Width, Height; Intersect gives Empty when disjoint.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Right and Bottom are exclusive edges: for example (2, 3, 4, 5) has Right 6 and Bottom 8.
    /// XNA's Contains, Offset and Inflate are absent.
    /// </summary>
    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public static Rectangle Empty { get { return new Rectangle(); } }

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int Left { get { return X; } }
        public int Top { get { return Y; } }
        public int Right { get { return X + Width; } }
        public int Bottom { get { return Y + Height; } }

        public static Rectangle Intersect(Rectangle value1, Rectangle value2)
        {
            int left = Math.Max(value1.Left, value2.Left);
            int top = Math.Max(value1.Top, value2.Top);
            int right = Math.Min(value1.Right, value2.Right);
            int bottom = Math.Min(value1.Bottom, value2.Bottom);
            if (right <= left || bottom <= top)
                return Empty;
            return new Rectangle(left, top, right - left, bottom - top);
        }

        public static bool operator ==(Rectangle a, Rectangle b)
        {
            return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        }

        public static bool operator !=(Rectangle a, Rectangle b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Rectangle && this == (Rectangle)obj; }
        public override int GetHashCode() { return X ^ (Y << 8) ^ (Width << 16) ^ (Height << 24); }
    }
}
