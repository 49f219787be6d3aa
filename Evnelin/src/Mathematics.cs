#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Evnelin
{
    /// <summary>
    /// The primary mathematics helper class.
    /// </summary>
    public static class Mathematics
    {
        #region Internal Variables

        /// <summary>
        /// Primary pseudorandom number generator.
        /// </summary>
        private static Random memberRandom = new Random();

        /// <summary>
        /// Conversion constant for radians to degrees.
        /// </summary>
        public const double toDegrees = 180 / Math.PI;

        /// <summary>
        /// Conversion constant for degrees to radians.
        /// </summary>
        public const double toRadians = Math.PI / 180;

        /// <summary>
        /// Conversion constant for radians to degrees.
        /// </summary>
        public const float toDegreesF = 180 / (float)Math.PI;

        /// <summary>
        /// Conversion constant for degrees to radians.
        /// </summary>
        public const float toRadiansF = (float)Math.PI / 180;

        /// <summary>
        /// Primary pseudorandom number generator.
        /// </summary>
        public static Random Random
        {
            get { return memberRandom; }
        }  

        /// <summary>
        /// A float PI constant.
        /// </summary>
        public const float PIf = (float)Math.PI;

        /// <summary>
        /// A float two-PI constant.
        /// </summary>
        public const float TwoPIf = (float)Math.PI * 2.0f;

        #endregion

        #region Random

        /// <summary>
        /// Generates a Vector2 object that has random X and Y components based on
        /// the min and max values specified.
        /// </summary>
        /// <param name="minX">Minimum value for the X component of the resultant vector.</param>
        /// <param name="maxX">Maximum value for the X component of theresultant vector.</param>
        /// <param name="minY">Minimum value for the Y component of the resultant vector.</param>
        /// <param name="maxY">Maximum value for the Y component of theresultant vector.</param>
        public static Vector2 RandomVector(int minX, int maxX, int minY, int maxY)
        {
            return new Vector2
                   (
                        memberRandom.Next(minX, maxX), 
                        memberRandom.Next(minY, maxY) 
                   );
        }

        /// <summary>
        /// Generates a Vector2 object that has random X and Y components based on
        /// the min and max values specified.
        /// </summary>
        /// <param name="minX">Minimum value for the X component of the resultant vector.</param>
        /// <param name="maxX">Maximum value for the X component of theresultant vector.</param>
        /// <param name="minY">Minimum value for the Y component of the resultant vector.</param>
        /// <param name="maxY">Maximum value for the Y component of theresultant vector.</param>
        public static Vector2 RandomVector(float minX, float maxX, float minY, float maxY)
        {
            return new Vector2
            (
                RandomFloat(minX, maxX),
                RandomFloat(minY, maxY)
            );
        }

        /// <summary>
        /// Creates a Vector2 with the equal X and Y components based on the range specified
        /// </summary>
        /// <param name="min">Minimum value</param>
        /// <param name="max">Maximum value</param>
        /// <returns>Vector2 containing equal elements</returns>
        public static Vector2 RandomScale(float min, float max)
        {
            float scale = RandomFloat(min, max);
            return new Vector2(scale, scale);
        }

        /// <summary>
        /// Generates a random Vector2 value that is within the given Rectangle
        /// </summary>
        /// <param name="rectangle">Boundary for the random value</param>
        /// <returns>A value within the boundary</returns>
        public static Vector2 RandomVectorWithin(RectangleF rectangle)
        {
            return new Vector2
            (
                RandomFloat(rectangle.X, rectangle.Right),
                RandomFloat(rectangle.Y, rectangle.Bottom)
            );
        }

        /// <summary>
        /// Generates a random float value between 0.0 and 360.0 for use with SpriteBatch.Draw,
        /// etc.
        /// </summary>
        public static float RandomDegrees()
        {
            return RandomFloat(0.0f, 360.0f);
        }

        /// <summary>
        /// Generates a random float value between 0.0 and TwoPi for use with 
        /// SpriteBatch.Draw, etc.
        /// </summary>
        public static float RandomRadians()
        {
            return RandomFloat(0.0f, Mathematics.TwoPIf);
        }

        /// <summary>
        /// Returns a random float value between the Maximum and Minimum values passed in.
        /// </summary>
        /// <param name="min">Minimum value in the resultant range.</param>
        /// <param name="max">Maximum value in the resultant range.</param>
        public static float RandomFloat(float min, float max)
        {
            return (float)(memberRandom.NextDouble() * (max - min) + min);
        }

        public static Color RandomColor()
        {
            // Random.Next excludes its upper bound, so each channel falls in 0 to 254 and never
            // reaches 255; alpha is always fully opaque.
            return new Color()
            {
                R = (byte)memberRandom.Next(0, 255),
                G = (byte)memberRandom.Next(0, 255),
                B = (byte)memberRandom.Next(0, 255),
                A = 255
            };
        }

        /// <summary>
        /// Creates a random color that is between 2 other colors
        /// </summary>
        /// <param name="color1">First extremes color</param>
        /// <param name="color2">Second extremes color</param>
        /// <returns>Random color</returns>
        public static Color RandomColor(Color color1, Color color2)
        {
            // Each channel is drawn from the lower of the two inputs up to but excluding the
            // higher, so equal channels return that exact value and the higher extreme is never
            // produced.
            return new Color()
            {
                R = (byte)memberRandom.Next(Math.Min(color1.R, color2.R), Math.Max(color1.R, color2.R)),
                G = (byte)memberRandom.Next(Math.Min(color1.G, color2.G), Math.Max(color1.G, color2.G)),
                B = (byte)memberRandom.Next(Math.Min(color1.B, color2.B), Math.Max(color1.B, color2.B)),
                A = (byte)memberRandom.Next(Math.Min(color1.A, color2.A), Math.Max(color1.A, color2.A))
            };
        }

        /// <summary>
        /// Creates a random color that is between 2 other colors
        /// </summary>
        /// <param name="color1">First extremes color</param>
        /// <param name="color2">Second extremes color</param>
        /// <returns>Random color</returns>
        public static Color RandomColor(ref Color color1, ref Color color2)
        {
            // Same rule as the by-value overload; the colors are passed by reference only to avoid
            // copying and are not modified.
            return new Color()
            {
                R = (byte)memberRandom.Next(Math.Min(color1.R, color2.R), Math.Max(color1.R, color2.R)),
                G = (byte)memberRandom.Next(Math.Min(color1.G, color2.G), Math.Max(color1.G, color2.G)),
                B = (byte)memberRandom.Next(Math.Min(color1.B, color2.B), Math.Max(color1.B, color2.B)),
                A = (byte)memberRandom.Next(Math.Min(color1.A, color2.A), Math.Max(color1.A, color2.A))
            };
        }


        #endregion

        #region Angle Operations
        public static double Sin(this double angle)
        {
            // These extension methods take the angle in degrees, not radians; 90.0.Sin() returns
            // 1.
            return Math.Sin(angle * toRadians);
        }

        public static float Sin(this float angle)
        {
            return (float)Math.Sin(angle * toRadians);
        }

        public static double Cos(this double angle)
        {
            return Math.Cos(angle * toRadians);
        }

        public static float Cos(this float angle)
        {
            return (float)Math.Cos(angle * toRadians);
        }

        public static double Tan(this double angle)
        {
            return Math.Tan(angle * toRadians);
        }

        public static float Tan(this float angle)
        {
            return (float)Math.Tan(angle * toRadians);
        }

        public static double Atan2(this double y, double x)
        {
            // Both inputs are scaled by the same factor before Atan2, which does not change their
            // ratio or signs, so the result is the plain atan2 of y and x expressed in degrees.
            return Math.Atan2(y * toRadians, x * toRadians) * toDegrees;
        }

        public static float Atan2(this float y, float x)
        {
            return (float)Math.Atan2(y * toRadiansF, x * toRadiansF) * toDegreesF;   
        }

        /// <summary>
        /// Converts int degrees to radians.
        /// </summary>
        /// <param name="input">Int degrees to be converted.</param>
        /// <returns>Double radians.</returns>
        public static double ToRadians(this int input)
        {
            return input * toRadians;
        }

        /// <summary>
        /// Converts float degrees to radians.
        /// </summary>
        /// <param name="input">Float degrees to be converted.</param>
        /// <returns>Float radians.</returns>
        public static float ToRadians(this float input)
        {
            return (float)(input * toRadians);
        }

        /// <summary>
        /// Converts double degrees to radians.
        /// </summary>
        /// <param name="input">Double degrees to be converted.</param>
        /// <returns>Double radians.</returns>
        public static double ToRadians(this double input)
        {
            return input * toRadians;
        }

        /// <summary>
        /// Converts int radians to degrees.
        /// </summary>
        /// <param name="input">Int radians to be converted.</param>
        /// <returns>Double degrees.</returns>
        public static double ToDegrees(this int input)
        {
            return input * toDegrees;
        }

        /// <summary>
        /// Converts float radians to degrees.
        /// </summary>
        /// <param name="input">Float radians to be converted.</param>
        /// <returns>Float degrees.</returns>
        public static float ToDegrees(this float input)
        {
            return (float)(input * toDegrees);
        }

        /// <summary>
        /// Converts double radians to degrees.
        /// </summary>
        /// <param name="input">Double radians to be converted.</param>
        /// <returns>Double degrees.</returns>
        public static double ToDegrees(this double input)
        {
            return input * toDegrees;
        }
        #endregion

        #region Simple Operations

        /// <summary>
        /// Returns 0 rather than dividing by zero when maximum is 0; for example 25.Percentage(200)
        /// is 12.5.
        /// </summary>
        public static double Percentage(this int value, int maximum)
        {
            if (maximum == 0)
            {
                return 0;
            }

            return ((double)value / (double)maximum) * 100.0;
        }

        /// <summary>
        /// Gives percent of value; 200.PercentageOf(15) is 30.
        /// </summary>
        public static double PercentageOf(this int value, double percent)
        {
            return (percent / 100.0) * (double)value;
        }
        public static double PercentageOf(this double value, double percent)
        {
            return (percent / 100.0) * value;
        }

        /// <summary>
        /// Floors a double.
        /// </summary>
        /// <param name="value">Double to be floored.</param>
        /// <returns>Int containing the floored double.</returns>
        public static int Floor(this double value)
        {
            return (int)Math.Floor(value);
        }

        /// <summary>
        /// Floors a float.
        /// </summary>
        /// <param name="value">Float to be floored.</param>
        /// <returns>Int containing the floored float.</returns>
        public static int Floor(this float value)
        {
            return (int)Math.Floor(value);
        }

        /// <summary>
        /// Ceils a double.
        /// </summary>
        /// <param name="value">Double to be ceil'd.</param>
        /// <returns>Int containing the ceil'd double.</returns>
        public static int Ceil(this double value)
        {
            return (int)Math.Ceiling(value);
        }

        /// <summary>
        /// Ceils a float.
        /// </summary>
        /// <param name="value">Float to be ceil'd.</param>
        /// <returns>Int containing the ceil'd float.</returns>
        public static int Ceil(this float value)
        {
            return (int)Math.Ceiling(value);
        }

        /// <summary>
        /// Wraps the given value, as on a cycle, so that it
        /// is between the passed in bounds.
        /// </summary>
        /// <param name="value">Value to wrap.</param>
        /// <param name="lower">Lower limit.</param>
        /// <param name="upper">Upper limit</param>
        /// <returns>The resultant wrapped value.</returns>
        public static int Wrap(this int value, int lower, int upper)
        {
            // Values already inside the closed range [lower, upper] come back unchanged; others
            // are reduced modulo the width and shifted by lower.
            int diff = upper - lower;

            if ((value >= lower) && (value <= upper))
            {
                return value;
            }
            else
            {
                // The distance from lower is taken modulo the width, and the width is added once
                // more because C# remainder keeps the sign of value, so for lower 0, upper 10,
                // value 13 gives 3 and value -3 gives 7.
                return ((value - lower) % diff + diff) % diff + lower;
            }
        }

        /// <summary>
        /// Wraps the given value, as on a cycle, so that it
        /// is between the passed in bounds.
        /// </summary>
        /// <param name="value">Value to wrap.</param>
        /// <param name="lower">Lower limit.</param>
        /// <param name="upper">Upper limit</param>
        /// <returns>The resultant wrapped value.</returns>
        public static float Wrap(this float value, float lower, float upper)
        {
            float diff = upper - lower;

            if ((value >= lower) && (value <= upper))
            {
                return value;
            }
            else
            {
                return ((value - lower) % diff + diff) % diff + lower;
            }
        }

        /// <summary>
        /// Wraps an angle
        /// </summary>
        /// <param name="value">Value to wrap</param>
        /// <param name="lower">Lower bounds</param>
        /// <param name="upper">Upper bounds</param>
        /// <returns>Wrapped value</returns>
        public static float WrapAngle(this float value, float lower, float upper)
        {
            // Same wrapping as Wrap, in two steps: the remainder, then a step that moves a result
            // below lower up by the width.
            float diff = upper - lower;

            if ((value >= lower) && (value <= upper))
            {
                return value;
            }
            else
            {
                value = ((value - lower) % diff) + lower;
                // Because % keeps the sign of the dividend, a result below lower is lifted by the
                // width; with bounds 0 and 360, -30 becomes 330.
                if (value < lower)
                {
                    value += diff;
                }
                return value;
            }
        }

        /// <summary>
        /// Clamps an int between a high and low range.
        /// </summary>
        /// <param name="input">The int to clamp</param>
        /// <param name="min">The mininum bound</param>
        /// <param name="max">The maximum bound</param>
        /// <returns>An integer within the allowable range.</returns>
        public static int Clamp(this int input, int min, int max)
        {
            // The min test runs first, so if min is greater than max the result is max.
            if (input < min)
            {
                input = min;
            }

            if (input > max)
            {
                input = max;
            }

            return input;
        }

        /// <summary>
        /// Clamps a float between a high and low range.
        /// </summary>
        /// <param name="input">The float to clamp</param>
        /// <param name="min">The mininum bound</param>
        /// <param name="max">The maximum bound</param>
        /// <returns>A float within the allowable range.</returns>
        public static float Clamp(this float input, float min, float max)
        {
            if (input < min)
            {
                input = min;
            }

            if (input > max)
            {
                input = max;
            }

            return input;
        }

        /// <summary>
        /// Clamps a double between a high and low range.
        /// </summary>
        /// <param name="input">The double to clamp</param>
        /// <param name="min">The mininum bound</param>
        /// <param name="max">The maximum bound</param>
        /// <returns>A double within the allowable range.</returns>
        public static double Clamp(this double input, double min, double max)
        {
            if (input < min)
            {
                input = min;
            }

            if (input > max)
            {
                input = max;
            }

            return input;
        }

        /// <summary>
        /// Clamps a Vector2 within a bounding Rectangle
        /// </summary>
        /// <param name="input">Input point to clamp</param>
        /// <param name="rectangle">Bounding Rectangle</param>
        /// <returns>Input point, if inside Rectangle, or adjusted point within Rectangle.</returns>
        public static Vector2 Clamp(this Vector2 input, Rectangle rectangle)
        {
            // The right and bottom tests run after the left and top ones, so they win when the
            // rectangle is inverted; Right and Bottom themselves count as inside.
            if (input.X < rectangle.X)
            {
                input.X = rectangle.X;
            }

            if (input.Y < rectangle.Y)
            {
                input.Y = rectangle.Y;
            }

            if (input.X > rectangle.Right)
            {
                input.X = rectangle.Right;
            }

            if (input.Y > rectangle.Bottom)
            {
                input.Y = rectangle.Bottom;
            }

            return input;
        }

        public static float FlipDegrees(float degrees, SpriteEffects flip)
        {
            // A horizontal flip mirrors the angle across the vertical axis: 30 becomes 150, and
            // 270 becomes 180 + 90 = 270.
            if ((flip & SpriteEffects.FlipHorizontally) == SpriteEffects.FlipHorizontally)
            {
                if(degrees > 180)
                {
                    degrees = 180 + (360 - degrees);
                }
                else
                {
                    degrees = 180 - degrees;
                }
            }
            
            // A vertical flip negates the angle after any horizontal mirroring, so the result can
            // be negative.
            if((flip & SpriteEffects.FlipVertically) == SpriteEffects.FlipVertically)
            {
                degrees = -degrees;
            }

            return degrees;
        }

        #endregion

        #region Intersection Operations

        /// <summary>
        /// Determines the point of intersection between two lines.
        /// </summary>
        /// <param name="lineAPoint1">First point of first line.</param>
        /// <param name="lineAPoint2">Second point of first line.</param>
        /// <param name="lineBPoint1">First point of second line.</param>
        /// <param name="lineBPoint2">Second point of second line.</param>
        /// <returns>Nullable in which HasValue is true if an intersection was found.</returns>
        public static Vector2? IntersectLines(Vector2 lineAPoint1, Vector2 lineAPoint2, Vector2 lineBPoint1, Vector2 lineBPoint2)
        {
            // fx/fy and fx2/fy2 are the direction vectors of lines A and B; fl1/fl2 run from B's
            // first point to A's first point.
            float fx, fy, fx2, fy2;
            float fdotproduct;
            fx = lineAPoint2.X - lineAPoint1.X;
            fy = lineAPoint2.Y - lineAPoint1.Y;
            fx2 = lineBPoint2.X - lineBPoint1.X;
            fy2 = lineBPoint2.Y - lineBPoint1.Y;
            float fl1 = lineAPoint1.X - lineBPoint1.X;
            float fl2 = lineAPoint1.Y - lineBPoint1.Y;
            float fw = (float)Math.Sqrt(fx * fx + fy * fy);
            float fh = (float)Math.Sqrt(fx2 * fx2 + fy2 * fy2);
            fdotproduct = fx * fx2 + fy * fy2;
            float fcosl;
            fcosl = fdotproduct / (fw * fh);

            // The cosine between the directions is ±1 exactly only when the lines are parallel or
            // anti-parallel; in that case no single point is returned.
            if(Math.Abs(fcosl) == 1f)
            {
                return null;//paralllal - do not intersect at all
            }
            else
            {
                Vector2 interSectPoint = new Vector2(0f, 0f);
                float fdot,fl,fw2,fdenominator,fscale;
	            fdenominator=fy2*fx-fx2*fy;
	            // fscale is the parameter along line A where it meets line B; 0 is lineAPoint1 and
	            // 1 is lineAPoint2.
	            fscale=(fx2*fl2-fy2*fl1)/fdenominator;

                interSectPoint.X = lineAPoint1.X + fscale*fx;
                interSectPoint.Y = lineAPoint1.Y + fscale*fy;

	            fx=interSectPoint.X-lineAPoint1.X;
	            fy=interSectPoint.X-lineAPoint2.X;
	            fy2=interSectPoint.Y-lineAPoint1.Y;
	            fw2=interSectPoint.Y-lineAPoint2.Y;
	            fdot=(float)Math.Sqrt(fx*fx+fy2*fy2)+(float)Math.Sqrt(fy*fy+fw2*fw2);
	            fx=interSectPoint.X-lineBPoint1.X;
	            fy=interSectPoint.X-lineBPoint2.X;
	            fy2=interSectPoint.Y-lineBPoint1.Y;
	            fw2=interSectPoint.Y-lineBPoint2.Y;
	            fl=(float)Math.Sqrt(fx*fx+fy2*fy2)+(float)Math.Sqrt(fy*fy+fw2*fw2);

                // A point lies on a segment when its distances to the two ends add up to the
                // segment's length; a tolerance of 0.01 absorbs float rounding.
                if(Math.Abs(fw- fdot)>0.01f ||
                   Math.Abs(fh- fl)>0.01f)
                {
                    return null;//the intersection point is not on the line
                }
                return interSectPoint;
            }
        }


        /// <summary>
        /// Determines if a circle and a line intersect in any capacity.
        /// </summary>
        /// <param name="location">The location of the center of the circle as a Vector2.</param>
        /// <param name="radius">The radius of the circle as a float.</param>
        /// <param name="lineFrom">The starting point of the line.</param>
        /// <param name="lineTo">The ending point of the line.</param>
        /// <returns>True if the line and the circle intersect as a bool.</returns>
        public static bool IntersectCircleLine(Vector2 location, float radius, Vector2 lineFrom, Vector2 lineTo)
        {                        
            float lengthSquared, projection, distance;
            Vector2 point = location - lineFrom;
            Vector2 target = lineTo - lineFrom;

            Vector2.Dot(ref target, ref target, out lengthSquared);
            Vector2.Dot(ref point, ref target, out projection);

            // fraction is the projection of the centre onto the segment, as a fraction of its length,
            // clamped to [0,1] so the nearest point stays on the segment. If the two ends
            // coincide, lengthSquared is 0 and the division gives NaN or infinity.
            float fraction = projection / lengthSquared;
            if (fraction < 0)
            {
                fraction = 0;
            }
            else
            {
                if (fraction > 1)
                {
                    fraction = 1;
                }
            }
            Vector2 nearestOffset = (target * fraction + lineFrom) - location;

            Vector2.Dot(ref nearestOffset, ref nearestOffset, out distance);
            // Squared distance is compared with squared radius to avoid a square root.
            return distance <= (radius * radius);          
        }

        /// <summary>
        /// Determines if two circles intersect in any capacity.
        /// </summary>
        /// <param name="locationA">The center of the first circle as a Vector2.</param>
        /// <param name="radiusA">The radius of the first circle as a float.</param>
        /// <param name="locationB">The center of the second circle as a Vector2.</param>
        /// <param name="radiusB">The radius of the second circle as a float.</param>
        /// <returns>True if the circles intersect as a bool. False if they do not.</returns>
        public static bool IntersectCircleCircle(Vector2 locationA, float radiusA, Vector2 locationB, float radiusB)
        {
             float distance = Distance(locationA, locationB);
             return distance <= radiusA + radiusB;           
        }

        /// <summary>
        /// Determines if a rectangle and a circle intersect in any capacity.
        /// </summary>
        /// <param name="rectangle">The rectangle to test for intersection as a Rectangle</param>
        /// <param name="circle">A Vector2 denoting the center of the circle to test for intersection.</param>
        /// <param name="radius">The radius of the circle as a float.</param>
        /// <returns>True if the rectangle and circle intersect as a bool. False if they do not.</returns>
        public static bool IntersectRectangleCircle(RectangleF rectangle, Vector2 circle, float radius)
        {  
            // A centre inside the rectangle counts as a hit even when the circle touches no edge.
            if (rectangle.Contains(circle))
            {
                return true;
            }

            // The four calls test the top, left, right and bottom edges.
            return (IntersectCircleLine(circle, radius,                             new Vector2(rectangle.X, rectangle.Y), new Vector2(rectangle.X + rectangle.Width, rectangle.Y))  ||
                    IntersectCircleLine(circle, radius,                             new Vector2(rectangle.X, rectangle.Y), new Vector2(rectangle.X, rectangle.Y + rectangle.Height)) ||
                    IntersectCircleLine(circle, radius, new Vector2(rectangle.X + rectangle.Width, rectangle.Y), new Vector2(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height))  ||
                    IntersectCircleLine(circle, radius, new Vector2(rectangle.X, rectangle.Y + rectangle.Height), new Vector2(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height)));
           
        }

        #endregion

        #region Interpolation

        public static float Lerp(this float value1, float value2, int current, int totalTime)
        {
            // current over totalTime is not clamped, so values past totalTime extrapolate beyond
            // value2.
            float fPercentage = (float)current / (float)totalTime;
            return value1 + (value2 - value1) * fPercentage;
        }

        public static Color Lerp(this Color c1, Color c2, float amount)
        {
            // A channel difference can be negative; the float result is truncated to a byte, and
            // amounts outside 0 to 1 make it go out of range before the cast.
            byte a = (byte)(c1.A + ((c2.A - c1.A) * amount));
            byte r = (byte)(c1.R + ((c2.R - c1.R) * amount));
            byte g = (byte)(c1.G + ((c2.G - c1.G) * amount));
            byte b = (byte)(c1.B + ((c2.B - c1.B) * amount));

            return new Color(r, g, b, a);
        }

        /// <summary>
        /// Linear interpolation between two colors based upon a time scale
        /// </summary>
        /// <param name="c1">First color</param>
        /// <param name="c2">Last color</param>
        /// <param name="current">Current time. Use a combination of GameTime.ElapsedGameTime.Milliseconds</param>
        /// <param name="totalTime">The total scale of the interpolation</param>
        public static Color Lerp(this Color c1, Color c2, int current, int totalTime)
        {
            // The ratio is not clamped, so current past totalTime pushes channels outside the
            // range between the two colors.
            float fPercentage = (float)current / (float)totalTime;
            byte a = (byte)(c1.A + ((c2.A - c1.A) * fPercentage));
            byte r = (byte)(c1.R + ((c2.R - c1.R) * fPercentage));
            byte g = (byte)(c1.G + ((c2.G - c1.G) * fPercentage));
            byte b = (byte)(c1.B + ((c2.B - c1.B) * fPercentage));

            return new Color(r, g, b, a);
        }

        public static float LerpDegrees(float start, float end, float amount)
        {
            if (amount < 0.0f)
            {
                amount = 0.0f;
            }
            if (amount > 1.0f)
            {
                amount = 1.0f;
            }

            // Only values above 360 are reduced; negative angles pass through unchanged.
            if (start > 360.0f)
            {
                start = start % 360.0f;
            }
            if (end > 360.0f)
            {
                end = end % 360.0f;
            }

            float diff = Math.Abs(end - start);
            // Whichever end is smaller is raised by 360 so the path takes the short way round:
            // from 350 to 10 it runs 350 to 370, and at amount 0.5 the result is 360.
            if (diff > 180.0f)
            {
                if (end > start)
                {
                    start += 360.0f;
                }
                else
                {
                    end += 360.0f;
                }
            }

            float value = (start + ((end - start) * amount));

            if (value >= 0.0f && value <= 360.0f)
            {
                return value;
            }

            // Results past 360 are folded back; 370 becomes 10.
            return value % 360.0f;
        }

        #endregion

        #region Primary Interface

        /// <summary>
        /// Attempts to seed the random number generator with a consistent value.
        /// </summary>
        /// <param name="seed">The integer value to seed the pseudo random number generator with.</param>
        public static void SeedRandom(int seed)
        {
            // This replaces the shared generator, so every caller of Random and of the Random
            // helpers afterwards sees the seeded sequence.
            memberRandom = new Random(seed);
        }

        #endregion

        #region Angle & Location

        /// <summary>
        /// Computes the radians of the angle between two points, based on a line parallel to the X-axis, from an East-Clockwise perspective.
        /// This method has seen the most use out of all extension methods and so a method has been left for radians with no bending.
        /// </summary>
        /// <param name="sourceX">The X-value of the source.</param>
        /// <param name="sourceY">The Y-value of the source.</param>
        /// <param name="destinationX">The X-value of the destination.</param>
        /// <param name="destinationY">The Y-value of the destination.</param>
        /// <returns>The angle in radians of the angle between the two vectors.</returns>
        public static float RadiansBetweenPoints(float sourceX, float sourceY, float destinationX, float destinationY)
        {
            // Atan2 of source minus destination, subtracted from pi, flips the direction so that a
            // destination due east (+X) gives 0.
            return PIf - (float)Math.Atan2(sourceY - destinationY, sourceX - destinationX);
        }

        /// <summary>
        /// Computes the radians of the angle between two points, based on a line parallel to the X-axis, from an East-Clockwise perspective.
        /// This method has seen the most use out of all extension methods and so a method has been left for radians with no bending.
        /// </summary>
        /// <param name="source">Source's Vector2.</param>
        /// <param name="destination">Destination's Vector2.</param>
        /// <returns>The angle in radians of the angle between the two vectors.</returns>
        public static float RadiansBetweenPoints(Vector2 source, Vector2 destination)
        {
            return PIf - (float)Math.Atan2(source.Y - destination.Y, source.X - destination.X);
        }

        /// <summary>
        /// The angle in radians of the angle between the two vectors. (Vector extension method)
        /// </summary>
        /// <param name="source">Source's Vector2.</param>
        /// <param name="destination">Destination's Vector2.</param>
        /// <returns>Compatible with the old versions of XNA and SpriteBatch radians values.</returns>
        public static float RadiansTo(this Vector2 source, Vector2 destination)
        {
            return PIf - (float)Math.Atan2(source.Y - destination.Y, source.X - destination.X);
        }

        /// <summary>
        /// Computes the radians of the angle between two points, based on a line parallel to the X-axis, from an East-Clockwise perspective.
        /// This method has seen the most use out of all extension methods and so a method has been left for radians with no bending.
        /// </summary>
        /// <param name="sourceX">The X-value of the source.</param>
        /// <param name="sourceY">The Y-value of the source.</param>
        /// <param name="destinationX">The X-value of the destination.</param>
        /// <param name="destinationY">The Y-value of the destination.</param>
        /// <returns>The angle in radians of the angle between the two vectors.</returns>
        public static float RadiansBetweenPointsEastClockwise(float sourceX, float sourceY, float destinationX, float destinationY)
        {
            // 2π minus the RadiansBetweenPoints value; a destination due east gives 2π instead of
            // 0.
            return TwoPIf - (PIf - (float)Math.Atan2(sourceY - destinationY, sourceX - destinationX));
        }

        /// <summary>
        /// Computes the radians of the angle between two points, based on a line parallel to the X-axis, from an East-Clockwise perspective.
        /// This method has seen the most use out of all extension methods and so a method has been left for radians with no bending.
        /// </summary>
        /// <param name="source">Source's Vector2.</param>
        /// <param name="destination">Destination's Vector2.</param>
        /// <returns>The angle in radians of the angle between the two vectors.</returns>
        public static float RadiansBetweenPointsEastClockwise(Vector2 source, Vector2 destination)
        {
            return TwoPIf - (PIf - (float)Math.Atan2(source.Y - destination.Y, source.X - destination.X));
        }

        /// <summary>
        /// The angle in radians of the angle between the two vectors. (Vector extension method)
        /// </summary>
        /// <param name="source">Source's Vector2.</param>
        /// <param name="destination">Destination's Vector2.</param>
        /// <returns>Compatible with the old versions of XNA and SpriteBatch radians values.</returns>
        public static float RadiansToEastClockwise(this Vector2 source, Vector2 destination)
        {
            return TwoPIf - (PIf - (float)Math.Atan2(source.Y - destination.Y, source.X - destination.X));
        }

        /// <summary>
        /// Computes the degrees of the angle between two points, based on a line parallel to the X-axis, from an East-Clockwise perspective.
        /// </summary>
        /// <param name="sourceX">The X-value of the source.</param>
        /// <param name="sourceY">The Y-value of the source.</param>
        /// <param name="destinationX">The X-value of the destination.</param>
        /// <param name="destinationY">The Y-value of the destination.</param>
        /// <returns>The angle in degrees of the angle between the two vectors.</returns>
        public static float DegreesBetweenPointsEastClockwise(float sourceX, float sourceY, float destinationX, float destinationY)
        {
            double angle = (Math.Atan2(sourceY - destinationY, sourceX - destinationX)) * toDegrees;
            // Equals 180 + angle, so a destination due east (+X) gives 360 and one due west gives
            // 180.
            return 360f - (float)(180 - angle);
        }

        /// <summary>
        /// Computes the degrees of the angle between two points, based on a line parallel to the X-axis, from an East-Clockwise perspective.
        /// </summary>
        /// <param name="source">Source's Vector2.</param>
        /// <param name="destination">Destination's Vector2.</param>
        /// <returns>The angle in degrees of the angle between the two vectors.</returns>
        public static float DegreesBetweenPointsEastClockwise(Vector2 source, Vector2 destination)
        {
            double angle = (Math.Atan2(source.Y - destination.Y, source.X - destination.X)) * toDegrees;
            return 360f - (float)(180 - angle);
        }

        /// <summary>
        /// The angle in degrees of the angle between the two vectors. (Vector extension method)
        /// </summary>
        /// <param name="source">Source's Vector2.</param>
        /// <param name="destination">Destination's Vector2.</param>
        /// <returns>An angle between 0 and 360 degrees, from an East-Clockwise perspective.</returns>
        public static float DegreesToEastClockwise(this Vector2 source, Vector2 destination)
        {
            double angle = (Math.Atan2(source.Y - destination.Y, source.X - destination.X)) * toDegrees;
            return 360f - (float)(180 - angle);
        }

        /// <summary>
        /// Computes the degrees of the angle between two points, based on a line parallel to the X-axis.
        /// </summary>
        /// <param name="sourceX">The X-value of the source.</param>
        /// <param name="sourceY">The Y-value of the source.</param>
        /// <param name="destinationX">The X-value of the destination.</param>
        /// <param name="destinationY">The Y-value of the destination.</param>
        /// <returns>An angle in Degrees between 0 and 360.</returns>
        public static float DegreesBetweenPoints(float sourceX, float sourceY, float destinationX, float destinationY)
        {
            double angle = (Math.Atan2(sourceY - destinationY, sourceX - destinationX)) * toDegrees;
            // A destination due east gives 0 and one due west gives 360; results fall within [0,
            // 360].
            return (float)(180 - angle);
        }

        /// <summary>
        /// Computes the degrees of the angle between two points, based on a line parallel to the X-axis.
        /// </summary>
        /// <param name="source">Source's Vector2.</param>
        /// <param name="destination">Destination's Vector2.</param>
        /// <returns>An angle in Degrees between 0 and 360.</returns>
        public static float DegreesBetweenPoints(Vector2 source, Vector2 destination)
        {
            double angle = (Math.Atan2(source.Y - destination.Y, source.X - destination.X)) * toDegrees;
            return (float)(180 - angle);
        }

        /// <summary>
        /// The Degrees from one vector to another. (Vector extension method)
        /// </summary>
        /// <param name="source">Source's Vector2.</param>
        /// <param name="destination">Destination's Vector2.</param>
        /// <returns>An angle in Degrees from an East-Clockwise perspective.</returns>
        public static float DegreesTo(this Vector2 source, Vector2 destination)
        {
            double angle = (Math.Atan2(source.Y - destination.Y, source.X - destination.X)) * toDegrees;
            return (float)(180 - angle);
        }

        /// <summary>
        /// Rounds the X and Y component of a Vector2 down, like Math.Floor.
        /// </summary>
        /// <param name="input">The vector to be floored.</param>
        /// <returns>The floored Vector2.</returns>
        public static Vector2 Floor(this Vector2 input)
        {
            return new Vector2((float)Math.Floor(input.X), (float)Math.Floor(input.Y));
        }

        /// <summary>
        /// Rounds the X and Y component of a Vector2 up, like Math.Ceil.
        /// </summary>
        /// <param name="input">The vector to be ceil'd.</param>
        /// <returns>The ceiled Vector2.</returns>
        public static Vector2 Ceiling(this Vector2 input)
        {
            return new Vector2((float)Math.Ceiling(input.X), (float)Math.Ceiling(input.Y));
        }

        /// <summary>
        /// Rounds the X and Y component of a Vector2, like Math.Round.
        /// </summary>
        /// <param name="input">The vector to be rounded.</param>
        /// <returns>The rounded Vector2.</returns>
        public static Vector2 Round(this Vector2 input)
        {
            return new Vector2((float)Math.Round(input.X), (float)Math.Round(input.Y));
        }

        /// <summary>
        /// Computes the gradient between two points.
        /// </summary>
        /// <param name="x1">The x-value of the first point.</param>
        /// <param name="y1">The y-value of the first point.</param>
        /// <param name="x2">The x-value of the second point.</param>
        /// <param name="y2">The y-value of the second point.</param>
        /// <returns>The gradient of the line between the two points.</returns>
        public static double GradientBetweenPoints(int x1, int y1, int x2, int y2)
        {
            // This is rise over run, dy/dx; equal x values divide by zero, giving infinity or
            // NaN.
            return (double)(y1 - y2) / (x1 - x2);
        }

        /// <summary>
        /// Computes the gradient between two points.
        /// </summary>
        /// <param name="x1">The x-value of the first point.</param>
        /// <param name="y1">The y-value of the first point.</param>
        /// <param name="x2">The x-value of the second point.</param>
        /// <param name="y2">The y-value of the second point.</param>
        /// <returns>The gradient of the line between the two points.</returns>
        public static float GradientBetweenPoints(float x1, float y1, float x2, float y2)
        {
            return (y1 - y2) / (x1 - x2);
        }

        /// <summary>
        /// Computes the linear distance between two points in two-dimensional space.
        /// </summary>
        /// <param name="point1">The first point.</param>
        /// <param name="point2">The second point.</param>
        /// <returns>The linear distance between point1 and point2.</returns>
        public static float Distance(ref Vector2 point1, ref Vector2 point2)
        {
            float dx = point2.X - point1.X;
            float dy = point2.Y - point1.Y;
            double sum = dx * dx + dy * dy;

            return (float)Math.Sqrt(sum);
        }

        /// <summary>
        /// Computes the linear distance between two points in two-dimensional space.
        /// </summary>
        /// <param name="point1">The first point.</param>
        /// <param name="point2">The second point.</param>
        /// <returns>The linear distance between point1 and point2.</returns>
        public static float Distance(Vector2 point1, Vector2 point2)
        {
            float dx = point2.X - point1.X;
            float dy = point2.Y - point1.Y;
            double sum = dx * dx + dy * dy;

            return (float)Math.Sqrt(sum);
        }

        /// <summary>
        /// Computes the linear distance between two points in two-dimensional space.
        /// </summary>
        /// <param name="point1">The first point.</param>
        /// <param name="point2">The second point.</param>
        /// <returns>The linear distance between point1 and point2.</returns>
        public static int Distance(Point point1, Point point2)
        {
            float dx = point2.X - point1.X;
            float dy = point2.Y - point1.Y;
            double sum = dx * dx + dy * dy;

            // The result is truncated; points (0,0) and (1,1) give 1.
            return (int)Math.Sqrt(sum);
        }
        #endregion
    }
}
