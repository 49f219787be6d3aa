/*
 * Extension methods that draw on and read from a Texture2D: a PNG dump, a Bresenham line, a
 * clipped filled rectangle, a single-pixel read, a tolerance-based flood fill and an outlined or
 * filled ellipse. Line, rectangle and pixel work through GetData and SetData on small regions.
 * Flood fill and oval instead copy the whole texture into a Color array, change it in memory and
 * write it back with one SetData call. The private Flooder runs a scanline fill: LinearFill fills
 * one horizontal run and queues it, and FloodFill dequeues runs and starts new runs from matching
 * pixels directly above and below.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin {
	public static class Texture2DExtensions {

		/// <summary>
		/// Writes the texture data to file. Used for debugging purposes.
		/// Only does anything when a debugger is attached.
		/// </summary>
		/// <param name="file">The file.</param>
		public static void DebugToFile(this Texture2D texture, string file) {
			if(!System.Diagnostics.Debugger.IsAttached)
				return;

			// FileMode.Create replaces any existing file at that path.
			var fileStream = new System.IO.FileStream(file, System.IO.FileMode.Create);
			texture.SaveAsPng(fileStream, texture.Width, texture.Height);
			fileStream.Dispose();
		}

		public static void DebugToCDrive(this Texture2D texture) {
			texture.DebugToFile(@"C:\Texture.png");
		}

		#region Bresenham

		/// <summary>
		/// Points from BresenhamLine that fall outside the texture are skipped. Each inside point
		/// is written with its own 1x1 SetData call, so a line makes one call per pixel.
		/// </summary>
		public static void DrawLine(this Texture2D texture, Point from, Point to, Color color) {
			var bresenham = new BresenhamLine(from, to);

			var pixels = new Color[]{ color };
			foreach(var point in   bresenham) {
				if(point.X > -1 && point.Y > -1 && point.X < texture.Width && point.Y < texture.Height)
					texture.SetData(0, new Rectangle(point.X, point.Y, 1, 1), pixels, 0, 1);
			}
		}

		#endregion

		#region Rectangle

		/// <summary>
		/// Intersect clips the rectangle to the texture. For example, (-5, -5, 10, 10) on a 100x100
		/// texture becomes (0, 0, 5, 5), which is 25 pixels. A rectangle that does not overlap
		/// gives a zero-size result and returns early.
		/// </summary>
		public static void DrawFilledRectangle(this Texture2D texture, Rectangle rect, Color color) {
			if(rect.Width == 0 || rect.Height == 0)
				return;

			var textureRect = new Rectangle(0, 0, texture.Width, texture.Height);
			var intersection = Rectangle.Intersect(textureRect, rect);
			if(intersection.Width == 0 || intersection.Height == 0)
				return;

			var area = intersection.Width * intersection.Height;
			var pixels = new Color[area];
			for(int i = 0; i < area; i++)
				pixels[i] = color;

			texture.SetData(0, intersection, pixels, 0, area);
		}

		#endregion

		#region Pixel

		/// <summary>
		/// Returns null for points off the texture; otherwise it reads a 1x1 region.
		/// </summary>
		public static Color? GetPixel(this Texture2D texture, Point from) {
			var pixels = new Color[1];

			if(from.X > -1 && from.Y > -1 && from.X < texture.Width && from.Y < texture.Height)
				texture.GetData(0, new Rectangle(from.X, from.Y, 1, 1), pixels, 0, 1);
			else
				return null;

			return pixels[0];
		}

		#endregion

		#region FloodFill

		/// <summary>
		/// Holds one flood fill over an in-memory copy of Texture. Start must run first to size the
		/// buffers, and Complete writes the result back.
		/// </summary>
		class Flooder {
			public Texture2D Texture;

			#region General

			Color[] pixels;
			int width;
			int height;
			int pixelCount;

			public Color FillColor;
            /// <summary>
            /// The default zero tolerance matches only pixels exactly equal to the start colour.
            /// </summary>
            public Color Tolerance = new Color(0, 0, 0, 0);

			#endregion

			#region Range

			struct Range {
				public int startX;
				public int endX;
				public int Y;

				public Range(int startX, int endX, int y) {
					this.startX = startX;
					this.endX = endX;
					this.Y = y;
				}
			}

			#endregion

			#region FloodData

			/* These fields are only used for flooding */

			Color startColor;
			/// <summary>
			/// Marks every pixel already filled so it is never filled or queued twice. Without it,
			/// a fill colour that itself passes Check would be revisited endlessly.
			/// </summary>
			bool[] pixelsChecked;
			/// <summary>
			/// Each queued run is already filled; the rows above and below it still need scanning.
			/// </summary>
			System.Collections.Generic.Queue<Range> ranges;


			#endregion

			#region Initialization

			/// <summary>
			/// Get the pixels required, and setup flood fill state
			/// </summary>
			void Start() {
				width = this.Texture.Width;
				height = this.Texture.Height;
				pixelCount = width * height;

				pixels = new Color[pixelCount];
				pixelsChecked = new bool[pixelCount];

                this.Texture.GetData(0, new Rectangle(0, 0, width, height), pixels, 0, pixelCount);

				ranges = new System.Collections.Generic.Queue<Range>(128);
			}

			void Complete() {
				this.Texture.SetData(0, new Rectangle(0, 0, width, height), pixels, 0, pixelCount);
			}

			#endregion

			#region FloodFill check

			public void FloodFill(int x, int y) {
				Start();
				// The seed colour is read after Start loads the pixels and before anything is
				// filled, so Check compares against the original colour.
				startColor = pixels[width * y + x];

				LinearFill(x, y);

				while(ranges.Count > 0) {
					var nextFill = ranges.Dequeue();

					// belowIndex walks the row below and aboveIndex the row above. Both begin at the
					// span's startX and advance together.
					int belowIndex = width * (nextFill.Y + 1) + nextFill.startX;
					// On the top row aboveIndex is negative. The nextFill.Y > 0 test
					// short-circuits before it is used as an index, and the bottom-row test guards
					// belowIndex in the same way.
					int aboveIndex = width * (nextFill.Y - 1) + nextFill.startX;
					int upY = nextFill.Y - 1;
					int downY = nextFill.Y + 1;

					// A new LinearFill marks its whole run as checked, so later columns of the
					// same span skip pixels it has already covered.
					for(int startX = nextFill.startX; startX <= nextFill.endX; startX++) {
						if(nextFill.Y > 0 && (!pixelsChecked[aboveIndex]) && Check(aboveIndex)) {
							LinearFill(startX, upY);
						}
						if(nextFill.Y < height - 1 && (!pixelsChecked[belowIndex]) && Check(belowIndex)) {
							LinearFill(startX, downY);
						}

						belowIndex++; aboveIndex++;
					}
				}

				Complete();
			}

			/// <summary>
			/// Fills left from x and then right from x until it reaches the edge, a checked pixel
			/// or a non-matching one. The seed pixel is filled without Check, so callers test it
			/// first.
			/// </summary>
			protected void LinearFill(int x, int y) {
				int firstX = x;
				int addressStart = width * y + x;
				do {
					pixels[addressStart] = FillColor;
					pixelsChecked[addressStart] = true;
					firstX--;
					addressStart--;
				} while(firstX >= 0 && !pixelsChecked[addressStart] && Check(addressStart));
				// Undoes the last step. If x = 5 and the run reaches 3, the loop stops at firstX =
				// 2, which gives 3.
				firstX++;

				int lastX = x;
				addressStart = width * y + x;
				do {
					pixels[addressStart] = FillColor;
					pixelsChecked[addressStart] = true;

					lastX++;
					addressStart++;
				} while(lastX < width && (!pixelsChecked[addressStart] && Check(addressStart)));
				lastX--;

				ranges.Enqueue(new Range(firstX, lastX, y));

			}

            /// <summary>
            /// A pixel matches when each channel lies within plus or minus Tolerance of startColor.
            /// Byte arithmetic is done in int, so a start R of 10 with a tolerance of 20 gives the
            /// range -10 to 30 without wrapping.
            /// </summary>
            bool Check(int pixelIndex) {
                var pixel = pixels[pixelIndex];

                var R = pixel.R;
                var G = pixel.G;
                var B = pixel.B;
                var A = pixel.A;

                return
                    R >= startColor.R - Tolerance.R &&
                    R <= startColor.R + Tolerance.R &&
                    G >= startColor.G - Tolerance.G &&
                    G <= startColor.G + Tolerance.G &&
                    B >= startColor.B - Tolerance.B &&
                    B <= startColor.B + Tolerance.B &&
                    A >= startColor.A - Tolerance.A &&
                    A <= startColor.A + Tolerance.A
                    ;


            }

			#endregion
		}

		/// <summary>
		/// A seed outside the texture does nothing.
		/// </summary>
		public static void FloodFill(this Texture2D texture, Point from, Color fillColor) {
			if(from.X < 0 || from.Y < 0 || from.X >= texture.Width || from.Y >= texture.Height)
				return;

			var flooder = new Flooder { FillColor = fillColor, Texture = texture };

			flooder.FloodFill(from.X, from.Y);
		}

        public static void FloodFill(this Texture2D texture, Point from, Color fillColor, Color tolerance) {
            if (from.X < 0 || from.Y < 0 ||
                from.X >= texture.Width || from.Y >= texture.Height)
                return;

			var flooder = new Flooder { FillColor = fillColor, Texture = texture, Tolerance = tolerance };

			flooder.FloodFill(from.X, from.Y);
		}

		#endregion

		#region Ellipse

		/// <summary>
		/// Works down each column of the left half and mirrors each point to the right column and
		/// the bottom row.
		/// </summary>
		class Ellipser {

			static PointF GetEllipsePointFromX(float x, float a, float b) {
				// x is measured from the centre, and the result is the upper half of the curve, y
				// = -b·sqrt(1 - x²/a²). x = -a gives 0 and x = 0 gives -b.
				return new PointF(x, -b * (float)Math.Sqrt(1 - x * x / a / a));
			}

			static void RenderPoint(
				ref Color[] pixels, ref int width, ref int height,
				ref int x, ref int y, 
				ref Color color
			) {
				if(x < 0 || y < 0 || y >= height || x >= width)
					return;

                pixels[width * y + x] = color;
			}

			public static void DrawEllipse(Color[] pixels, int width, int height, Rectangle area, Color color, bool fill) {
				int textureWidth = width;
				int textureHeight = height;
				int top = area.Top;
				int left = area.Left;
				float w = area.Width;
				float h = area.Height;

				float a = w / 2.0f;
				float b = h / 2.0f;
				int lastY = 0;

				// The first column has no previous edge row, so it fills no vertical gap.
				bool skipFirst = true;

				// x runs from 0 to a inclusive, which covers the left half and the centre column.
				// leftX is the left column and rightX its mirror: for w = 8, left = 0 and x = 0, leftX = 0
				// and rightX = 7.
				for(int x = 0; x <= a; x++) {
					int leftX = x + left;
					int rightX = (int)w - x - 1 + left;
					var edgePoint = GetEllipsePointFromX(x - a, a, b);
					// For w = h = 8: at x = 0, Y is 0, so edgeY = 4. At x = 4, the centre column,
					// Y is -4, so edgeY = 0, the top row.
					int edgeY = (int)Math.Floor(edgePoint.Y + b);
					int topY = edgeY + top;
					// bottomY mirrors topY vertically inside the area.
					int bottomY = (int)h - edgeY - 1 + top;

					// Edge pixels for a column are drawn only when topY is not above the texture.
					// The inner tests clip each of the four mirrored points.
					if(topY >= 0) {
						if(leftX > -1 && leftX < textureWidth &&  topY > -1 && topY < textureHeight)
                            RenderPoint(ref pixels, ref width, ref height, ref leftX, ref topY, ref color);
						if(leftX > -1 && leftX < textureWidth && bottomY > -1 && bottomY < textureHeight)
                            RenderPoint(ref pixels, ref width, ref height, ref leftX, ref bottomY, ref color);
						if(rightX > -1 && rightX < textureWidth) {
							if(topY > -1 && topY < textureHeight)
                                RenderPoint(ref pixels, ref width, ref height, ref rightX, ref topY, ref color);
							if(bottomY > -1 && bottomY < textureHeight)
                                RenderPoint(ref pixels, ref width, ref height, ref rightX, ref bottomY, ref color);
						}
					}

					// Joins this column's edge row to the previous one so steep parts stay
					// connected. With lastY = 4 and edgeY = 1, it draws rows 3, 2 and 1.
					for(int ly = lastY - 1; !skipFirst && ly > edgeY - 1 && edgeY >= 0; ly--) {
						int gapTopY = ly + top;
						int gapBottomY = (int)h - ly - 1 + top;
						// Skips the row where the mirrored pair are adjacent. For h = 8 that is ly
						// = 3, which gives rows 3 and 4.
						if(gapTopY != gapBottomY - 1) {
							if(gapTopY > -1 && gapTopY < textureHeight)
                                RenderPoint(ref pixels, ref width, ref height, ref leftX, ref gapTopY, ref color);
							if(gapBottomY > -1 && gapBottomY < textureHeight)
                                RenderPoint(ref pixels, ref width, ref height, ref leftX, ref gapBottomY, ref color);
							if(rightX > -1 && rightX < textureWidth) {
								if(gapTopY > -1 && gapTopY < textureHeight)
                                    RenderPoint(ref pixels, ref width, ref height, ref rightX, ref gapTopY, ref color);
								if(gapBottomY > -1 && gapBottomY < textureHeight)
                                    RenderPoint(ref pixels, ref width, ref height, ref rightX, ref gapBottomY, ref color);
							}
						}
					}
					skipFirst = false;

					lastY = edgeY;

					// Fill moves topY down and bottomY up by b - edgeY steps. With b = 4 and edgeY
					// = 0, topY covers 1 to 4 and bottomY covers 6 down to 3.
					var rowsToCentre = b - edgeY;
					for(int i = 0; fill && i < rowsToCentre; i++) {
						topY++;
						bottomY--;
						if(topY > -1 && topY < textureHeight)
                            RenderPoint(ref pixels, ref width, ref height, ref leftX, ref topY, ref color);
						if(bottomY > -1 && bottomY < textureHeight)
							RenderPoint(ref pixels, ref width, ref height, ref leftX, ref bottomY, ref color);
						if(rightX > -1 && rightX < textureWidth) {
							if(topY > -1 && topY < textureHeight)
                                RenderPoint(ref pixels, ref width, ref height, ref rightX, ref topY, ref color);
							if(bottomY > -1 && bottomY < textureHeight)
                                RenderPoint(ref pixels, ref width, ref height, ref rightX, ref bottomY, ref color);
						}
					}
				}
			}
		}
		
		#endregion

		/// <summary>
		/// Returns for a zero or negative size. Otherwise it copies the texture, draws into the
		/// copy and writes the whole texture back.
		/// </summary>
		public static void DrawOval(this Texture2D texture, Rectangle rect, Color color, bool filled) {
			if(rect.Width <= 0 || rect.Height <= 0)
				return;

			int width = texture.Width;
			int height = texture.Height;
			int pixelCount = width * height;
			var pixels = new Color[pixelCount];
            texture.GetData(0, new Rectangle(0, 0, width, height), pixels, 0, pixelCount);

            Ellipser.DrawEllipse(pixels, width, height, rect, color, filled);

            texture.SetData(0, new Rectangle(0, 0, width, height), pixels, 0, pixelCount);
		}
	}
}
