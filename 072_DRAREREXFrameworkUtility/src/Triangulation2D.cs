using System.Drawing;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Splits a simple polygon into triangles by ear clipping, so that a non-convex outline can be
    /// filled one triangle at a time.
    /// </summary>
    public static class Triangulation2D
    {
        public static List<PointF[]> Triangulate(List<PointF> vertexes)
        {
            return Triangulate(new SimplePolygon(vertexes));
        }

        /// <summary>
        /// Gives n - 2 triangles for n vertices, in either winding. Throws ApplicationException when
        /// the polygon has fewer than three vertices, no area, or edges that cross (no ear is left).
        /// </summary>
        public static List<PointF[]> Triangulate(SimplePolygon polygon)
        {
            var remaining = new List<PointF>(polygon.Vertexes);
            if (remaining.Count < 3)
                throw new ApplicationException("A polygon needs at least three vertices to be triangulated.");

            // The sign of the doubled area tells the winding: an ear turns the same way as the polygon.
            double orientation = 0;
            for (int i = 0; i < remaining.Count; i++)
                orientation += cross(PointF.Empty, remaining[i], remaining[(i + 1) % remaining.Count]);
            if (orientation == 0)
                throw new ApplicationException("The polygon has no area and cannot be triangulated.");

            var triangles = new List<PointF[]>();
            while (remaining.Count > 3)
            {
                int ear = findEar(remaining, Math.Sign(orientation));
                if (ear < 0)
                    throw new ApplicationException("The polygon is not simple and cannot be triangulated.");

                triangles.Add(new[] { remaining[(ear + remaining.Count - 1) % remaining.Count], remaining[ear], remaining[(ear + 1) % remaining.Count] });
                remaining.RemoveAt(ear);
            }
            triangles.Add(remaining.ToArray());
            return triangles;
        }

        /// <summary>
        /// An ear is a vertex turning the polygon's way whose triangle with its two neighbours holds
        /// no other vertex, on its edges included; -1 when there is none.
        /// </summary>
        private static int findEar(List<PointF> vertexes, int orientationSign)
        {
            for (int i = 0; i < vertexes.Count; i++)
            {
                PointF previous = vertexes[(i + vertexes.Count - 1) % vertexes.Count];
                PointF current = vertexes[i];
                PointF next = vertexes[(i + 1) % vertexes.Count];
                if (Math.Sign(cross(previous, current, next)) != orientationSign)
                    continue;

                bool isEar = vertexes.All(point => point == previous || point == current || point == next
                                                   || !isInTriangle(point, previous, current, next, orientationSign));
                if (isEar)
                    return i;
            }
            return -1;
        }

        private static bool isInTriangle(PointF point, PointF first, PointF second, PointF third, int orientationSign)
        {
            return Math.Sign(cross(first, second, point)) != -orientationSign
                   && Math.Sign(cross(second, third, point)) != -orientationSign
                   && Math.Sign(cross(third, first, point)) != -orientationSign;
        }

        /// <summary>
        /// The z part of (b - a) x (c - b): positive when a, b, c turn counter-clockwise in x-right,
        /// y-up axes.
        /// </summary>
        private static double cross(PointF a, PointF b, PointF c)
        {
            return ((double)b.X - a.X) * ((double)c.Y - b.Y) - ((double)b.Y - a.Y) * ((double)c.X - b.X);
        }
    }
}
