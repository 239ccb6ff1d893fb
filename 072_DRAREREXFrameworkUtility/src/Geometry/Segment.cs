using System.Drawing;

namespace DRAREREX.Framework.Utility.Geometry
{
    /// <summary>
    /// A straight edge between two points, First and Second: the part of the Line between them.
    /// </summary>
    public class Segment : Line
    {
        public Segment(PointF first, PointF second)
            : base(first, second)
        {
        }

        /// <summary>
        /// The midpoint of the edge.
        /// </summary>
        public PointF GetCenter()
        {
            return new PointF((First.X + Second.X) / 2, (First.Y + Second.Y) / 2);
        }

        /// <summary>
        /// The edges of the closed polygon through the vertices, the last vertex joined back to
        /// the first.
        /// </summary>
        public static Segment[] GetSegments(PointF[] vertexes)
        {
            return vertexes.Select((vertex, index) => new Segment(vertex, vertexes[(index + 1) % vertexes.Length])).ToArray();
        }

        /// <summary>
        /// True when the two edges share a point, touching ends included.
        /// </summary>
        public bool IsIntersect(Segment other)
        {
            var d1 = direction(other.First, other.Second, First);
            var d2 = direction(other.First, other.Second, Second);
            var d3 = direction(First, Second, other.First);
            var d4 = direction(First, Second, other.Second);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
            {
                return true;
            }
            return (d1 == 0 && onSegment(other.First, other.Second, First))
                   || (d2 == 0 && onSegment(other.First, other.Second, Second))
                   || (d3 == 0 && onSegment(First, Second, other.First))
                   || (d4 == 0 && onSegment(First, Second, other.Second));
        }

        /// <summary>
        /// The sign tells on which side of the line from a to b the point p lies; 0 on the line.
        /// </summary>
        private static double direction(PointF a, PointF b, PointF p)
        {
            return ((double)p.X - a.X) * ((double)b.Y - a.Y) - ((double)b.X - a.X) * ((double)p.Y - a.Y);
        }

        private static bool onSegment(PointF a, PointF b, PointF p)
        {
            return Math.Min(a.X, b.X) <= p.X && p.X <= Math.Max(a.X, b.X) && Math.Min(a.Y, b.Y) <= p.Y && p.Y <= Math.Max(a.Y, b.Y);
        }
    }
}
