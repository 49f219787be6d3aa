namespace Evnelin
{
	using Microsoft.Xna.Framework;

	/// <summary>
	/// Defines a line segment to be rendered on screen.
	/// </summary>
	internal struct RenderLine
	{
		/// <summary>
		/// The vertices for the start and end of the line.
		/// </summary>
		public Vector2 start, end;

		/// <summary>
		/// The line's color.
		/// </summary>
		public Color color;

		/// <summary>
		/// Initializes a new instance of the RenderLine structure.
		/// </summary>
		/// <param name="start">The line's starting position.</param>
		/// <param name="end">the line's ending position.</param>
		/// <param name="color">The line's color.</param>
		public RenderLine(Vector2 start, Vector2 end, Color color)
		{
			// Both endpoints and the color are stored exactly as passed; the struct does no
			// ordering or clamping, so a zero-length line is allowed.
			this.start = start;
			this.end = end;
			this.color = color;
		}
	} // RenderLine
} // Evnelin
