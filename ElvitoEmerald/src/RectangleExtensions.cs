using System.Drawing;

namespace Elvito.Emerald {
	/// <summary>
	/// Rectangle operations for System.Drawing rectangles.
	/// </summary>
	public static class RectangleExtensions {
		/// <summary>
		/// Moves and, when it is too large, shrinks the inner rectangle so that it lies inside the area.
		/// </summary>
		/// <param name="area">The area to keep the rectangle inside, e.g. the working area of a screen.</param>
		/// <param name="inner">The rectangle to snap.</param>
		/// <returns>The snapped rectangle, or the original one when it fits.</returns>
		public static Rectangle SnapToRectangle(this Rectangle area, Rectangle inner) {
			// Position first, then size, then the far edges, so a capped rectangle ends flush with the area.
			if (inner.X < area.X)
				inner.X = area.X;
			if (inner.Y < area.Y)
				inner.Y = area.Y;
			if (inner.Width > area.Width)
				inner.Width = area.Width;
			if (inner.Height > area.Height)
				inner.Height = area.Height;
			if (inner.Right > area.Right)
				inner.X = area.Right - inner.Width;
			if (inner.Bottom > area.Bottom)
				inner.Y = area.Bottom - inner.Height;
			return inner;
		}
	}
}
