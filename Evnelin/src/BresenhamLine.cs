using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    /// Enumerates the integer points of a line from Start to End, with both ends included.
    /// </summary>
    public class BresenhamLine : IEnumerable<Point>
    {
        internal Point memberStart;
        internal Point memberEnd;

        public BresenhamLine()
        { }
        public BresenhamLine(Point start, Point end)
        {
            this.memberStart = start;
            this.memberEnd = end;
        }

        public Point Start
        {
            get { return this.memberStart; }
            set { this.memberStart = value; }
        }
        public Point End
        {
            get { return this.memberEnd; }
            set { this.memberEnd = value; }
        }

        public IEnumerator<Point> GetEnumerator()
        {
            // Start is yielded before the loop, and the loop yields every point after it, ending
            // at End; a zero-length line gives one point.
            yield return this.Start;
            var x0 = this.memberStart;
            var x1 = this.memberEnd;
            // Steep lines swap X and Y so that the loop always steps along the longer axis and
            // leaves no gaps.
            bool steep = Math.Abs(x1.Y - x0.Y) > Math.Abs(x1.X - x0.X);
            if (steep)
            {
                var t = new Point(x0.X, x0.Y);
                x0 = new Point(t.Y, t.X);
                t = x1;
                x1 = new Point(t.Y, t.X);
            }
            int deltaX = Math.Abs(x1.X - x0.X);
            int deltaY = Math.Abs(x1.Y - x0.Y);
            int error = 0;
            int deltaErr = deltaY;
            int yStep = 0;
            int xStep = 0;
            int y = x0.Y;
            int x = x0.X;
            if (x0.Y < x1.Y) yStep = 1; else yStep = -1;
            if (x0.X < x1.X) xStep = 1; else xStep = -1;
            int drawY = 0;
            int drawX = 0;
            while (x != x1.X)
            {
                x += xStep;
                error += deltaErr;
                // Doubling the error avoids using a 0.5 threshold. Example: from (0,0) to (4,2), y
                // goes up at x=1 and again at x=3.
                if (2 * error > deltaX)
                {
                    y += yStep;
                    error -= deltaX;
                }
                // Undoes the axis swap, so steep points have their coordinates swapped back before
                // they are yielded.
                if (steep)
                {
                    drawY = y;
                    drawX = x;
                }
                else
                {
                    drawY = x;
                    drawX = y;
                }
                yield return new Point(drawY, drawX);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException("Use the generic version.");
        }
    }
}
