/*
 * PointPair is a mutable value type that holds two integer points and derives facts about the
 * segment that runs from Point1 toward Point2. The angle properties hand both coordinate pairs to
 * Mathematics helpers, with Point1 first. Distance is the plain Euclidean length.
 * ComputePointAlongLineAt walks out from Point1 along the east-clockwise angle.
 * GetPointsAlongPairLine instead samples the segment with fixed float increments and truncates
 * each coordinate to an int.
 */
namespace Evnelin
{
    using Microsoft.Xna.Framework;
    using System;

    public struct PointPair
    {
        private Point memberPoint1;
        private Point memberPoint2;

        public PointPair(Point point1, Point point2)
        {
            this.memberPoint1 = point1;
            this.memberPoint2 = point2;
        }

        public PointPair(int x1, int y1, int x2, int y2)
        {
            this.memberPoint1 = new Point(x1, y1);
            this.memberPoint2 = new Point(x2, y2);
        }

        public Point Point1
        {
            get { return this.memberPoint1; }
            set { this.memberPoint1 = value; }
        }

        public Point Point2
        {
            get { return this.memberPoint2; }
            set { this.memberPoint2 = value; }
        }

        public float Radians
        {
            get { return Mathematics.RadiansBetweenPoints(memberPoint1.X, memberPoint1.Y, memberPoint2.X, memberPoint2.Y); }
        }

        public float Degrees
        {
            get { return Mathematics.DegreesBetweenPoints(memberPoint1.X, memberPoint1.Y, memberPoint2.X, memberPoint2.Y); }
        }

        public float DegreesEastClockwise
        {
            get { return Mathematics.DegreesBetweenPointsEastClockwise(memberPoint1.X, memberPoint1.Y, memberPoint2.X, memberPoint2.Y); }
        }

        public float Distance
        {
            get
            {
                var dX = memberPoint2.X - memberPoint1.X;
                var dY = memberPoint2.Y - memberPoint1.Y;
                // The squares are added as ints and then widened to double; for example, (0,0) to
                // (3,4) gives 25 and a Distance of 5.
                double sum = dX * dX + dY * dY;
                return (float)Math.Sqrt(sum);
            }
        }

        /// <summary>
        /// Computes a point along the line of the pair given a distance on that line.
        /// </summary>
        /// <param name="distance">The distance.</param>
        /// <returns>The calculated point.</returns>
        public Point ComputePointAlongLineAt(int distance) 
        {
            // The east-clockwise angle goes straight into Mathematics.Cos and Mathematics.Sin, and
            // the int casts truncate each coordinate toward zero.
            var degrees = this.DegreesEastClockwise;
            var x = (int)(memberPoint1.X + Mathematics.Cos(degrees) * distance);
            var y = (int)(memberPoint1.Y + Mathematics.Sin(degrees) * distance);
            return new Point(x, y);
        }

        public Point[] GetPointsAlongPairLine(int step)
        {
            // Distance is truncated before the division, so count is the number of whole steps
            // that fit. A step of 0 throws DivideByZeroException at this integer division.
            int totalDistance = (int)this.Distance;
            int count = totalDistance / step;

            float fStep = totalDistance / (float)step;

            // When the segment is shorter than one step, count is 0 and a one-element array
            // holding Point1 is returned, so the result is never empty.
            Point[] points = new Point[count > 0 ? count : 1];
            if (count > 0) {
                // Dividing the whole delta by fStep makes each increment cover step units of
                // length. For (0,0) to (10,0) with step 3: totalDistance is 10, count is 3, fStep
                // is about 3.333 and xStep is 3, giving x = 0, 3, 6. Point2 itself is not emitted.
                float xStep = (memberPoint2.X - memberPoint1.X) / fStep;
                float yStep = (memberPoint2.Y - memberPoint1.Y) / fStep;
                
                float x = memberPoint1.X;
                float y = memberPoint1.Y;

                for (int i = 0; i < count; i++) {
                    points[i] = new Point((int)x, (int)y);
                    x += xStep;
                    y += yStep;
                }
            }
            else {
                points[0] = memberPoint1;
            }

            return points;
        }

        public override string ToString()
        {
            return string.Format("[Point1 = {0},{1} ; Point2 = {2},{3}]", this.memberPoint1.X, this.memberPoint1.Y, this.memberPoint2.X, this.memberPoint2.Y);
        }
    }
}
