/*
 * Geometry helpers for polygons stored as arrays of [x, y] coordinate pairs: a bounding box, a
 * vertex average, a point-in-polygon test and Euclidean distance. GetRandomPoint combines them. It
 * takes the bounding box from GetBounds, shrinks it, draws integer candidates inside it and
 * returns the first one that Contains accepts. After five misses, or when the box is too narrow,
 * it falls back to GetCenter. All calls share one Random instance held in a static field.
 */
using System;
using System.Linq;

namespace Lanvetix.Models.Extensions
{
    public static class MappingExtensions
    {
        private static readonly Random random;

        static MappingExtensions()
        {
            // The seed is the current millisecond (0 to 999), so at most a thousand distinct
            // sequences can be produced.
            random = new Random(DateTime.UtcNow.Millisecond);
        }

        public static Point GetRandomPoint(this Polygon polygon)
        {
            var tryCounter = 0;
            var bounds = polygon.GetBounds();
            // account for the point being on the edge of the polygon by shrinking the box from which points can be generated
            var deltaX = ((bounds.EndX - bounds.StartX) * 0.1);
            // The margin is 10% of the extent on each side. For X bounds 0..100, deltaX is 10, and
            // the draw becomes Next(10, 90), giving 10 to 89.
            var deltaY = ((bounds.EndY - bounds.StartY) * 0.1);

            // Random.Next throws if min is greater than max, which happens for very narrow
            // polygons: they get the centre.
            while (tryCounter < 5 && Math.Ceiling(bounds.StartX + deltaX) <= Math.Floor(bounds.EndX - deltaX) &&
                   Math.Ceiling(bounds.StartY + deltaY) <= Math.Floor(bounds.EndY - deltaY))
            {
                // Random.Next has an exclusive upper bound.
                var x = random.Next((int) Math.Ceiling(bounds.StartX + deltaX),
                    (int) Math.Floor(bounds.EndX - deltaX));
                var y = random.Next((int) Math.Ceiling(bounds.StartY + deltaY),
                    (int) Math.Floor(bounds.EndY - deltaY));
                var point = new Point
                {
                    X = x,
                    Y = y
                };
                // Each miss counts toward the five-try limit. The width test in the loop condition
                // never changes between passes, so a box that passes it once allows all five
                // attempts.
                if (polygon.Contains(point)) return point;
                tryCounter = tryCounter + 1;
            }
            // Also reached when the shrunken box has no integer inside it. For X bounds 0..1,
            // deltaX is 0.1, ceiling(0.1) is 1 and floor(0.9) is 0, so the loop never runs and the
            // centre is returned.
            return polygon.GetCenter();
        }

        public static Point GetCenter(this Polygon polygon)
        {
            // Takes the arithmetic mean of the vertices, not an area centroid. For the square
            // (0,0),(4,0),(4,4),(0,4) it gives (2,2). For a concave shape the mean can fall
            // outside the polygon.
            var centerX = polygon.Coordinates.Sum(x => x[0]) / polygon.Coordinates.GetLength(0);
            var centerY = polygon.Coordinates.Sum(y => y[1]) / polygon.Coordinates.GetLength(0);
            return new Point
            {
                X = centerX,
                Y = centerY
            };
        }

        private static PolygonBounds GetBounds(this Polygon polygon)
        {
            // An empty coordinate array yields null instead of a bounds object.
            if (polygon.Coordinates.GetLength(0) == 0) return null;

            // Sorting each axis and taking the first and last element gives that axis's minimum
            // and maximum.
            var xOrdered = polygon.Coordinates.OrderBy(x => x[0]);
            var yOrdered = polygon.Coordinates.OrderBy(y => y[1]);

            return new PolygonBounds
            {
                StartX = xOrdered.First()[0],
                EndX = xOrdered.Last()[0],
                StartY = yOrdered.First()[1],
                EndY = yOrdered.Last()[1],
            };
        }

        /// <summary>
        /// Even-odd test along a vertical ray. Each edge that spans the point's X and lies above
        /// the point (greater Y at that X) flips the inside flag, so an odd count of such edges
        /// means the point is inside. Fewer than three vertices always gives false.
        /// </summary>
        public static bool Contains(this Polygon polygon, Point point)
        {
            // return if polygon has less than three nodes, since
            // polygons cannot have less than three points
            if (polygon.Coordinates.GetLength(0) < 3)
            {
                return false;
            }

            Point q1, q2;
            var inside = false;
            // store the last point in polygons. loop takes
            // care of line connecting start point and last
            // point
            var oldPoint = new Point
            {
                X = polygon.Coordinates[polygon.Coordinates.GetLength(0) - 1][0],
                Y = polygon.Coordinates[polygon.Coordinates.GetLength(0) - 1][1]
            };

            for (var i = 0; i < polygon.Coordinates.GetLength(0); i++)
            {
                var newPoint = new Point
                {
                    X = polygon.Coordinates[i][0],
                    Y = polygon.Coordinates[i][1]
                };

                // Orders the edge's endpoints so q1 is the left end. The comparison below can then
                // test the point against the edge's height at point.X by cross-multiplying,
                // without dividing by the edge width.
                if (newPoint.X > oldPoint.X)
                {
                    q1 = oldPoint;
                    q2 = newPoint;
                }
                else
                {
                    q1 = newPoint;
                    q2 = oldPoint;
                }

                // The first clause holds only when one endpoint is strictly left of point.X and
                // the other is at or right of it. This skips vertical edges and counts a shared
                // vertex once. For the square (0,0),(4,0),(4,4),(0,4) and the point (2,2), only
                // the edges y=0 and y=4 span x=2, and only y=4 lies above the point. That gives
                // one flip, so the point is inside.
                if (((newPoint.X < point.X) == (point.X <= oldPoint.X)) &&
                    ((point.Y - q1.Y) * (q2.X - q1.X)
                     < (q2.Y - q1.Y) * (point.X - q1.X)))
                {
                    inside = !inside;
                }

                oldPoint = newPoint;
            }

            return inside;
        }

        public static double Distance(this Point point, Point otherPoint)
        {
            // Straight-line distance in coordinate units: from (0,0) to (3,4) it returns 5.
            return Math.Sqrt(Math.Pow(Math.Abs(otherPoint.X - point.X), 2) +
                               Math.Pow(Math.Abs(otherPoint.Y - point.Y), 2));
        }
    }
}
