/*
 * Resolves the movement of a box against a list of axis-aligned rectangles and answers overlap
 * queries against them. Collide splits a move into a horizontal step and a vertical step. After
 * each step, HandleCollisions pushes the box out of every rectangle it overlaps along that step's
 * axis, using the depth helpers. The result is the correction to add to the requested position,
 * not the final position. Rectangles is a public list that callers fill through AddRectangle or
 * change directly between calls.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    public class RectangleCollider
    {
        /// <summary>
        /// Selects the axis that HandleCollisions measures and pushes along; the other axis is left
        /// untouched in that pass.
        /// </summary>
        private enum CollisionDirection : int {
            Horizontal = 0,
            Vertical = 1
        }

        public List<RectangleF> Rectangles;

        public RectangleCollider()
        {
            this.Rectangles = new List<RectangleF>();
        }
        /// <summary>
        /// Pre-sizes the list. The capacity only avoids regrowth and does not limit how many
        /// rectangles can be added.
        /// </summary>
        public RectangleCollider(int rectangleCapacity) {
            this.Rectangles = new List<RectangleF>(rectangleCapacity);
        }

        public void Clear()
        {
            this.Rectangles.Clear();
        }

        public void AddRectangle(RectangleF rectangle)
        {
            this.Rectangles.Add(rectangle);
        }

        public void AddRectangle(float x, float y, float width, float height)
        {
            this.Rectangles.Add(new RectangleF(x, y, width, height));
        }        

        /// <summary>
        /// The moved box keeps the width and height of previousObjectBounds; only the position of
        /// objectBounds is used. Example: previous X is 0 with width 10, new X is 5, and there is
        /// one rectangle from X 12 to 22. The box is tried at X 5 to 15 and overlaps by 3, so it is
        /// pushed to X 2, and the method returns (2 - 5, 0) = (-3, 0).
        /// </summary>
        public Vector2 Collide(RectangleF previousObjectBounds, RectangleF objectBounds)
        {
            float xDelta = (objectBounds.X - previousObjectBounds.X);
            float yDelta = (objectBounds.Y - previousObjectBounds.Y);

            // With no movement the result is zero, even if the box already overlaps a rectangle.
            if (xDelta != 0 || yDelta != 0)
            {
                var adjustedRectangle = previousObjectBounds;

                if (xDelta != 0)
                {
                    adjustedRectangle.X += xDelta;
                    this.HandleCollisions(CollisionDirection.Horizontal, ref adjustedRectangle);
                }
                // The vertical step starts from the box already corrected on X, so a diagonal move
                // into a corner is resolved as two separate axis pushes.
                if (yDelta != 0)
                {
                    adjustedRectangle.Y += yDelta;
                    this.HandleCollisions(CollisionDirection.Vertical, ref adjustedRectangle);
                }
                
                // The returned vector is the resolved position minus the requested position, so it
                // is zero when nothing was hit.
                xDelta = (adjustedRectangle.X - objectBounds.X);
                yDelta = (adjustedRectangle.Y - objectBounds.Y);

                return new Vector2(xDelta, yDelta);
            }
            else
            {
                return Vector2.Zero;
            }
        }

        public bool Intersects(RectangleF objectBounds)
        {
            bool intersects;
            for (int index = 0; index < this.Rectangles.Count; index++)
            {
                RectangleF rectangle = Rectangles[index];
                objectBounds.Intersects(ref rectangle, out intersects);
                if (intersects)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a new list on each call, in the same order as Rectangles, and empty when nothing
        /// overlaps.
        /// </summary>
        public List<RectangleF> IntersectRectangles(RectangleF objectBounds)
        {
            var inclusiveRectangles = new List<RectangleF>();
            bool intersects;
            for (int index = 0; index < this.Rectangles.Count; index++)
            {
                RectangleF rectangle = Rectangles[index];
                objectBounds.Intersects(ref rectangle, out intersects);
                if (intersects)
                {
                    inclusiveRectangles.Add(rectangle);
                }
            }

            return inclusiveRectangles;
        }

        /// <summary>
        /// Returns how far A must move on X to stop overlapping B, signed to push A away from B's
        /// center. Example: A spans 5 to 15 and B spans 12 to 22, so the centers are 10 and 17, the
        /// distance is -7 and the minimum is 10, giving -10 - (-7) = -3. Boxes that only touch give
        /// 0, because the distance equals the minimum.
        /// </summary>
        static float GetHorizontalIntersectionDepth(RectangleF rectA, RectangleF rectB)
        {
            // Calculate half sizes.
            float halfWidthA = rectA.Width / 2.0f;
            float halfWidthB = rectB.Width / 2.0f;
            // Calculate centers.
            float centerA = rectA.Left + halfWidthA;
            float centerB = rectB.Left + halfWidthB;
            // Calculate current and minimum-non-intersecting distances between centers.
            float distanceX = centerA - centerB;
            float minDistanceX = halfWidthA + halfWidthB;
            // If we are not intersecting at all, return zero.
            if (Math.Abs(distanceX) >= minDistanceX) {
                return 0.0f;
            }

            // Calculate and return intersection depth.
            return distanceX > 0 ? minDistanceX - distanceX : -minDistanceX - distanceX;
        }

        /// <summary>
        /// Same calculation on Y. A positive result moves A toward greater Y, because A's center
        /// lies at greater Y than B's.
        /// </summary>
        static float GetVerticalIntersectionDepth(RectangleF rectA, RectangleF rectB)
        {
            // Calculate half sizes.
            float halfHeightA = rectA.Height / 2.0f;
            float halfHeightB = rectB.Height / 2.0f;
            // Calculate centers.
            float centerA = rectA.Top + halfHeightA;
            float centerB = rectB.Top + halfHeightB;
            // Calculate current and minimum-non-intersecting distances between centers.
            float distanceY = centerA - centerB;
            float minDistanceY = halfHeightA + halfHeightB;

            // If we are not intersecting at all, return zero.
            if (Math.Abs(distanceY) >= minDistanceY)
            {
                return 0.0f;
            }

            // Calculate and return intersection depth.
            return distanceY > 0 ? minDistanceY - distanceY : -minDistanceY - distanceY;
        }

        private void HandleCollisions(CollisionDirection direction, ref RectangleF objectBounds)
        {
            Vector2 depth;
            bool intersects;
            // Corrections accumulate, so each later rectangle is tested against the already pushed
            // box. When several rectangles overlap, the order of Rectangles can change the result.
            for (int index = 0; index < this.Rectangles.Count; index++)
            {
                RectangleF rectangle = Rectangles[index];
                rectangle.Intersects(ref objectBounds, out intersects);
                if (intersects && TileIntersectsPlayer(objectBounds, rectangle, direction, out depth))
                {
                    objectBounds.X += depth.X;
                    objectBounds.Y += depth.Y;
                }
            }
        }

        /// <summary>
        /// Computes depth on the chosen axis only and reports a hit only when that depth is
        /// nonzero, so an overlap with zero depth on this axis causes no push.
        /// </summary>
        private static bool TileIntersectsPlayer(RectangleF objectRect, RectangleF rectangle, CollisionDirection direction, out Vector2 depth)
        {
            depth = direction == CollisionDirection.Vertical ? new Vector2(0, GetVerticalIntersectionDepth(objectRect, rectangle)) : new Vector2(GetHorizontalIntersectionDepth(objectRect, rectangle), 0);
            return depth.Y != 0 || depth.X != 0;
        }

    }
}
