using System.Drawing;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Geometry of the editor's primitives: the direction arrow drawn across a line, the region of
    /// two corners, the centre of a polygon and the crossing of two edges.
    /// </summary>
    public static class PrimitiveCalculation
    {
        /// <summary>
        /// Length of a direction arrow as a share of the drawing area width, twice the length of
        /// its barbs along the shaft (OpenGLHelper.ARROW_DASH_LENGTH_X).
        /// </summary>
        public const float ARROW_LENGTH = 0.1f;

        /// <summary>
        /// How near, in the relative coordinates of the primitives, two edges may come when the
        /// safety space is asked for.
        /// </summary>
        public const float SAFETY_SPACE = 0.01f;

        /// <summary>
        /// The direction arrow of a line stands on the middle of the segment and points across it,
        /// to the side of (dy, -dx) where (dx, dy) runs from begin to end (as
        /// VideoHelper.GetPointAtLineSegmentPerpendicular): swapping the ends turns it to the other
        /// side. All points are absolute (screen) coordinates.
        /// </summary>
        public static void CalculateArrowStartAndEndPointsFromAbs(Size drawingArea, PointF segmentBegin, PointF segmentEnd, out PointF arrowStart, out PointF arrowEnd)
        {
            arrowStart = new PointF((segmentBegin.X + segmentEnd.X) / 2, (segmentBegin.Y + segmentEnd.Y) / 2);
            arrowEnd = VideoHelper.GetPointAtLineSegmentPerpendicular(arrowStart, segmentEnd, 0, ARROW_LENGTH * drawingArea.Width);
        }

        /// <summary>
        /// The middle of the direction arrow of the segment, where its switch sits.
        /// </summary>
        public static Point GetAbsoluteCoordinateOfArrowCenter(Size drawingArea, Point segmentBegin, Point segmentEnd)
        {
            CalculateArrowStartAndEndPointsFromAbs(drawingArea, segmentBegin, segmentEnd, out PointF arrowStart, out PointF arrowEnd);
            return Point.Round(new PointF((arrowStart.X + arrowEnd.X) / 2, (arrowStart.Y + arrowEnd.Y) / 2));
        }

        public static Rectangle GetRegion(Point firstCorner, Point secondCorner)
        {
            return VideoHelper.GetRectangleByTwoCorners(firstCorner, secondCorner);
        }

        /// <summary>
        /// The centroid of the polygon's area; the mean of its vertices when it has no area.
        /// </summary>
        public static PointF GetCenterOfPolygone(IEnumerable<PointF> vertexes)
        {
            var points = vertexes.ToList();
            double doubledArea = 0, x = 0, y = 0;
            for (int i = 0; i < points.Count; i++)
            {
                PointF current = points[i];
                PointF next = points[(i + 1) % points.Count];
                double cross = (double)current.X * next.Y - (double)next.X * current.Y;
                doubledArea += cross;
                x += (current.X + next.X) * cross;
                y += (current.Y + next.Y) * cross;
            }
            if (doubledArea == 0)
                return new PointF(points.Average(point => point.X), points.Average(point => point.Y));
            return new PointF((float)(x / (3 * doubledArea)), (float)(y / (3 * doubledArea)));
        }

        /// <summary>
        /// True when the edges cross each other; edges that only meet at a shared end do not cross,
        /// so the neighbouring edges of a polygon pass. With the safety space, edges without a
        /// shared end that come nearer than SAFETY_SPACE count as crossing too.
        /// </summary>
        public static bool CheckSegmentIntersection(Pair<PointF, PointF> firstSegment, Pair<PointF, PointF> secondSegment, bool useSafetySpace = false)
        {
            double d1 = side(secondSegment.First, secondSegment.Second, firstSegment.First);
            double d2 = side(secondSegment.First, secondSegment.Second, firstSegment.Second);
            double d3 = side(firstSegment.First, firstSegment.Second, secondSegment.First);
            double d4 = side(firstSegment.First, firstSegment.Second, secondSegment.Second);
            if (d1 * d2 < 0 && d3 * d4 < 0)
                return true;

            if (!useSafetySpace || new[] { firstSegment.First, firstSegment.Second }.Intersect(new[] { secondSegment.First, secondSegment.Second }).Any())
                return false;

            return distance(firstSegment, secondSegment.First) < SAFETY_SPACE || distance(firstSegment, secondSegment.Second) < SAFETY_SPACE
                   || distance(secondSegment, firstSegment.First) < SAFETY_SPACE || distance(secondSegment, firstSegment.Second) < SAFETY_SPACE;
        }

        private static double side(PointF a, PointF b, PointF p)
        {
            return ((double)p.X - a.X) * ((double)b.Y - a.Y) - ((double)b.X - a.X) * ((double)p.Y - a.Y);
        }

        private static double distance(Pair<PointF, PointF> segment, PointF point)
        {
            SizeF shifts = VideoHelper.ShiftsBetweenLineSegmentAndPoint(segment.First, segment.Second, point);
            return Math.Sqrt(shifts.Width * shifts.Width + shifts.Height * shifts.Height);
        }
    }
}
