/*
 * Holds a polygon as an ordered vertex list and answers geometric questions about it: rectangle
 * clipping, area, point containment and overlap. Clipping runs the vertex list through four
 * half-plane passes, each using Line to find where an edge meets a side of the rectangle. Overlap
 * combines edge-pair tests from Segment with vertex containment tests in both directions. Equality
 * and hashing both depend on vertex order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ILogger = DRAREREX.Framework.BaseUtils.Logging.ILogger;

namespace DRAREREX.Framework.Utility.Geometry
{
    [Serializable]
    public class Polygon
    {
        static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<Polygon>();

        private readonly List<PointF> _vertexes;

        public Polygon(IEnumerable<PointF> vertexes)
        {
            _vertexes = new List<PointF>(vertexes);
        }

        /// <summary>
        /// Returns the internal list itself, so a caller that adds or changes vertices modifies
        /// this polygon.
        /// </summary>
        public List<PointF> Vertexes
        {
            get { return _vertexes; }
        }

        /// <summary>
        /// Clips against the axis-aligned rectangle with corners first and second, one side at a
        /// time, in this order: y &gt;= first.Y, x &lt;= second.X, y &lt;= second.Y, then x &gt;=
        /// first.X. The kept sides assume first is the corner with the smaller X and Y.
        /// </summary>
        public Polygon ClipBySquare(PointF first, PointF second)
        {
            return
                new Polygon(clipByHalfPlane(
                    clipByHalfPlane(
                        clipByHalfPlane(
                            clipByHalfPlane(
                                Vertexes,
                                new Line(first, new PointF(second.X, first.Y)),
                                first.Y, (p, comparer) => p.Y >= comparer,
                                (p1, p2, comparer) => p1.Y > comparer && p2.Y < comparer ||
                                                      p2.Y > comparer && p1.Y < comparer),
                            new Line(new PointF(second.X, first.Y), second),
                            second.X,
                            (p, comparer) => p.X <= comparer,
                            (p1, p2, comparer) => p1.X < comparer && p2.X > comparer ||
                                                  p2.X < comparer && p1.X > comparer),
                        new Line(second, new PointF(first.X, second.Y)),
                        second.Y,
                        (p, comparer) => p.Y <= comparer,
                        (p1, p2, comparer) => p1.Y < comparer && p2.Y > comparer ||
                                              p2.Y < comparer && p1.Y > comparer),
                    new Line(new PointF(first.X, second.Y), first),
                    first.X,
                    (p, comparer) => p.X >= comparer,
                    (p1, p2, comparer) => p1.X > comparer && p2.X < comparer ||
                                          p2.X > comparer && p1.X < comparer));
        }

        /// <summary>
        /// For each edge from a vertex to the next, with the last wrapping to the first, keeps the
        /// start vertex if it is on the kept side. If the edge strictly crosses the boundary value,
        /// it also adds the edge's crossing with the boundary line. E.g. for x &lt;= 2 and edge
        /// (1,1)-(3,1), (1,1) is kept and (2,1) is added, and the next edge drops its start (3,1).
        /// An empty list yields an empty list.
        /// </summary>
        static private IList<PointF> clipByHalfPlane(
            IList<PointF> src,
            Line halfPlane,
            float comparee,
            Func<PointF, float, bool> checkFirstPoint,
            Func<PointF, PointF, float, bool> checkLineCollision)
        {
            IList<PointF> outpArr = new List<PointF>();

            for (int i = 0; i < src.Count; i++)
            {
                var firstPointInLine = src[i];
                var secondPointInLine = src[(i + 1) % src.Count];

                if (checkFirstPoint(firstPointInLine, comparee))
                {
                    outpArr.Add(firstPointInLine);
                }

                // Because these comparisons are strict, an edge that only touches the boundary
                // adds no crossing point; a vertex lying on the boundary is still kept by the
                // inclusive first check.
                if (checkLineCollision(firstPointInLine, secondPointInLine, comparee))
                {
                    var line = new Line(firstPointInLine, secondPointInLine);
                    PointF? point = line.GetCrossingPointWith(halfPlane);

                    if (point.HasValue)
                    {
                        outpArr.Add(point.Value);
                    }
                }
            }

            return outpArr;
        }

        /// <summary>
        /// Shoelace formula written as the sum of x_i * (y_prev - y_next) with wraparound, halved
        /// and made positive so winding direction does not matter. E.g. (0,0),(1,0),(1,1),(0,1)
        /// gives terms 0, -1, -1 and 0, so the area is |-2 / 2| = 1. An empty polygon returns 0
        /// quietly; one or two vertices log an error and return 0.
        /// </summary>
        public float CalcArea()
        {
            float area = 0.0f;

            if (Vertexes.Count == 0)
            {
                return area;
            }

            if (Vertexes.Count < 3)
            {
                Log.Error($"CalcArea Vertexes.Count < 3");
                return area;
            }

            for (int i = 0; i < Vertexes.Count; ++i)
            {
                float tmp;
                if (i == 0)
                {
                    tmp = Vertexes[i].X * (Vertexes[Vertexes.Count - 1].Y - Vertexes[i + 1].Y);
                    area += tmp;
                }
                else if (i == Vertexes.Count - 1)
                {
                    tmp = Vertexes[i].X * (Vertexes[i - 1].Y - Vertexes[0].Y);
                    area += tmp;
                }
                else
                {
                    tmp = Vertexes[i].X * (Vertexes[i - 1].Y - Vertexes[i + 1].Y);
                    area += tmp;
                }
            }

            return Math.Abs(area / 2.0f);
        }

        /// <summary>
        /// Polygons are equal only when they have the same vertices in the same order with exactly
        /// equal coordinates; the same shape starting at a different vertex compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var polygon = obj as Polygon;
            if (polygon == null)
            {
                return false;
            }

            if (Vertexes.Count != polygon.Vertexes.Count)
            {
                return false;
            }

            for (int i = 0; i < Vertexes.Count; i++)
            {
                var first = Vertexes[i];
                var second = polygon.Vertexes[i];

                if (first.X != second.X || first.Y != second.Y)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Folds every coordinate, in order, into a seed of 23, matching the order-sensitive
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 23;
            foreach (var vertex in Vertexes)
            {
                hash = HashCodeUtility.Hash(hash, vertex.X);
                hash = HashCodeUtility.Hash(hash, vertex.Y);
            }

            return hash;
        }

        /// <summary>
        /// Casts a ray to the right of the point. An edge counts when pointY falls in its Y range
        /// under a half-open test, with the lower end inclusive, and it toggles inside when its X
        /// at pointY lies left of the point. The half-open test also keeps the denominator from
        /// being zero. E.g. for the square (0,0),(2,0),(2,2),(0,2) and point (1,1), only the left
        /// edge at x 0 toggles, so the result is true.
        /// </summary>
        public bool IsPointInPolygon(PointF point)
        {
            var pointX = point.X;
            var pointY = point.Y;

            bool inside = false;
            int VERTEX_COUNT = _vertexes.Count;
            for (int VERTEX_IDX = 0, VERTEX_PREV_IDX = VERTEX_COUNT - 1; VERTEX_IDX < VERTEX_COUNT; VERTEX_PREV_IDX = VERTEX_IDX++)
            {
                var vertexIdxPosX = _vertexes[VERTEX_IDX].X;
                var vertexIdxPosY = _vertexes[VERTEX_IDX].Y;

                var vertexPrevIdxPosX = _vertexes[VERTEX_PREV_IDX].X;
                var vertexPrevIdxPosY = _vertexes[VERTEX_PREV_IDX].Y;

                var faDY = vertexIdxPosY <= pointY && pointY < vertexPrevIdxPosY || vertexPrevIdxPosY <= pointY &&
                    pointY < vertexIdxPosY;

                if (faDY)
                {
                    var faDX = pointX > (vertexPrevIdxPosX - vertexIdxPosX) * (pointY - vertexIdxPosY) /
                        (vertexPrevIdxPosY - vertexIdxPosY) + vertexIdxPosX;
                    if (faDX)
                    {
                        inside = !inside;
                    }
                }
            }

            return inside;
        }

        bool isAnyPointInPolygon(IEnumerable<PointF> points)
        {
            foreach (var point in points)
            {
                if (IsPointInPolygon(point))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tests every edge of this polygon against every edge of the other and stops at the first
        /// intersection.
        /// </summary>
        bool isIntersect(Polygon polygon)
        {
            var thisSegments = Segment.GetSegments(Vertexes.ToArray());
            var toCheckSegments = Segment.GetSegments(polygon.Vertexes.ToArray());

            foreach (var thisSegment in thisSegments)
            {
                foreach (var thatSegment in toCheckSegments)
                {
                    if (thisSegment.IsIntersect(thatSegment))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Edge tests alone miss a polygon lying wholly inside the other, so vertex containment is
        /// also checked in both directions.
        /// </summary>
        public bool OverlapesWith(Polygon polygon)
        {
            return isIntersect(polygon) || isAnyPointInPolygon(polygon.Vertexes) || polygon.isAnyPointInPolygon(Vertexes);
        }
    }
}
