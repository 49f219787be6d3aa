using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    ///   A class which defines frequently used <see cref="Microsoft.Xna.Framework.Rectangle">Rectangle</see> operations
    /// as extension methods.
    /// </summary>
    public static class RectangleExtensions
    {

        /// <summary>
        ///   Generates a rectangles from two sets of points.
        /// </summary>
        /// <remarks>
        ///   Default use is <code>Rectangle rect = RectangleExtensions.FromPointPair(a.X, a.Y, b.X, b.Y)</code>. This does NOT create a extension method. It will also normalize the resulting rectangle, so there's no guarantee it's the original points used.
        /// </remarks>
        /// <param name="x1">The left side of the rectangle.</param>
        /// <param name="y1">The top side of the rectangle.</param>
        /// <param name="x2">The right side of the rectangle.</param>
        /// <param name="y2">The bottom side of the rectangle.</param>
        /// <returns>A rectangle.</returns>
        public static Rectangle FromPointPair(
            int x1,
            int y1,
            int x2,
            int y2)
        {
            // Each axis is swapped on its own, so width and height are never negative. For
            // example, (5, 2) and (1, 8) give X=1, Y=2, Width=4, Height=6.
            var t = 0;
            if (x2 < x1) { t = x1; x1 = x2; x2 = t; }
            if (y2 < y1) { t = y1; y1 = y2; y2 = t; }

            // Size is the plain difference of the corners, so equal coordinates give a zero-size
            // rectangle, not a one-pixel one.
            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        /// <summary>
        ///   Generates a rectangle with the given points a and b.
        /// </summary>
        /// <param name="a">Top left point in the rectangle.</param>
        /// <param name="b">Bottom right point in the rectangle.</param>
        /// <returns>A rectangle.</returns>
        public static Rectangle FromPointPair(
            Point a,
            Point b)
        {
            // This delegates to the integer overload, so the points may come in any order despite
            // the parameter names.
            return FromPointPair(
                a.X,
                a.Y,
                b.X,
                b.Y);
        }

        /// <summary>
        /// Generates a rectangle with the given points, which are modified to be in normalized form.
        /// </summary>
        /// <remarks>
        ///   Default use is <code>Rectangle rect = RectangleExtensions.NormalizeRectangleFromPoints(a, b)</code>. This does NOT create a extension method.
        /// </remarks>
        /// <param name="pt1">Top left point in the rectangle.</param>
        /// <param name="pt2">Bottom right point in the rectangle.</param>
        /// <returns>A rectangle.</returns>
        public static Rectangle NormalizeRectangleFromPoints(Point pt1, Point pt2)
        {
            // Point is a struct, so these swaps change only the local copies and never the
            // caller's points.
            var t = 0;
            if (pt2.X < pt1.X) { t = pt1.X; pt1.X = pt2.X; pt2.X = t; }
            if (pt2.Y < pt1.Y) { t = pt1.Y; pt1.Y = pt2.Y; pt2.Y = t; }

            return new Rectangle(pt1.X, pt1.Y, pt2.X - pt1.X, pt2.Y - pt1.Y);
        }

        /// <summary>
        /// Snaps a rectangle to a given area.
        /// </summary>
        /// <param name="area">The area to keep the rectangle snapped to.</param>
        /// <param name="inner">The rectangle to snap.</param>
        /// <returns>A snapped rectangle, or the original rectangle if it is able to fit.</returns>
        public static Rectangle SnapToRectangle(this Rectangle area, Rectangle inner)
        {
            // Order matters: position is pulled in first, then size is capped to the area, and
            // only then is the far edge pushed back, so a capped rectangle ends flush with the
            // area.
            if (inner.X < area.X)
            {
                inner.X = area.X;

            }

            if (inner.Y < area.Y)
            {
                inner.Y = area.Y;

            }

            if (inner.Width > area.Width)
            {
                inner.Width = area.Width;
            }

            if (inner.Height > area.Height)
            {
                inner.Height = area.Height;
            }

            // For example, area (0,0,100,100) and inner (90,10,30,20) give X = 100 - 30 = 70,
            // which keeps the full width inside.
            if (inner.Right > area.Right)
            {
                inner.X = area.Right - inner.Width;
            }

            if (inner.Bottom > area.Bottom)
            {
                inner.Y = area.Bottom - inner.Height;
            }

            return inner;
        }
    }
}
