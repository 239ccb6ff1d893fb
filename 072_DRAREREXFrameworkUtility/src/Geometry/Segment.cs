using System.Drawing;

namespace DRAREREX.Framework.Utility.Geometry
{
    /// <summary>
    /// A straight edge between two points.
    /// </summary>
    public struct Segment
    {
        public Segment(PointF begin, PointF end)
        {
            Begin = begin;
            End = end;
        }

        public PointF Begin { get; }

        public PointF End { get; }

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
            var d1 = direction(other.Begin, other.End, Begin);
            var d2 = direction(other.Begin, other.End, End);
            var d3 = direction(Begin, End, other.Begin);
            var d4 = direction(Begin, End, other.End);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
            {
                return true;
            }
            return (d1 == 0 && onSegment(other.Begin, other.End, Begin))
                   || (d2 == 0 && onSegment(other.Begin, other.End, End))
                   || (d3 == 0 && onSegment(Begin, End, other.Begin))
                   || (d4 == 0 && onSegment(Begin, End, other.End));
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
