/*
 * Enumerates the integer points of a straight line from Start to End with Bresenham's algorithm,
 * both ends included. Steep lines are walked with X and Y swapped, so the loop always steps one
 * unit along the longer axis, and each point is swapped back before it is yielded.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Evnelin
{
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
            // Start is yielded before any stepping, so a line whose two ends are equal yields just
            // that one point.
            yield return this.Start;
            var start = this.memberStart;
            var end = this.memberEnd;
            // The line is steep when the Y span is larger than the X span; ties such as (0,0) to
            // (3,3) are walked along X.
            bool steep = Math.Abs(end.Y - start.Y) > Math.Abs(end.X - start.X);
            if (steep)
            {
                var swap = new Point(start.X, start.Y);
                start = new Point(swap.Y, swap.X);
                swap = end;
                end = new Point(swap.Y, swap.X);
            }
            int deltaX = Math.Abs(end.X - start.X);
            int deltaY = Math.Abs(end.Y - start.Y);
            int error = 0;
            int deltaErr = deltaY;
            int yStep = 0;
            int xStep = 0;
            int y = start.Y;
            int x = start.X;
            if (start.Y < end.Y) yStep = 1; else yStep = -1;
            if (start.X < end.X) xStep = 1; else xStep = -1;
            int drawX = 0;
            int drawY = 0;
            while (x != end.X)
            {
                x += xStep;
                error += deltaErr;
                // error gains deltaY on each step, and y advances once twice the error passes
                // deltaX. For (0,0) to (4,2) the errors tested are 2, 4, 2 and 4, giving the
                // points (1,0), (2,1), (3,1) and (4,2).
                if (2 * error > deltaX)
                {
                    y += yStep;
                    error -= deltaX;
                }
                if (steep)
                {
                    drawX = y;
                    drawY = x;
                }
                else
                {
                    drawX = x;
                    drawY = y;
                }
                yield return new Point(drawX, drawY);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException("Use the generic version.");
        }
    }
}
