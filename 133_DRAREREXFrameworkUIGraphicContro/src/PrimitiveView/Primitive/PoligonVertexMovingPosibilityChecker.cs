/*
 * Decides whether an edit to a polygon's vertex list keeps the polygon usable, without changing
 * the list. Each check works on the closed ring of edges (i, i+1) plus the closing edge (0, n-1).
 * It drops the edges that touch the edited vertex and asks PrimitiveCalculation whether the new
 * edge or edges cross any that remain. Removing and moving also need the edited copy to pass
 * Triangulation2D. Removing and adding respect the minimum and maximum vertex counts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    public class PoligonVertexMovingPosibilityChecker
    {
        /// <summary>
        /// Indexes passed to the public methods refer to positions in this list.
        /// </summary>
        private readonly IList<PointF> _polygonVertexes;
        private readonly int _minVertexCount;
        private readonly int _maxVertexCount;

        public PoligonVertexMovingPosibilityChecker(IList<PointF> polygonVertexes, int minVertexCount, int maxVertexCount)
        {
            _polygonVertexes = Guard.ArgumentNotNullOrEmpty(polygonVertexes, "polygonVertexes");
            _minVertexCount = minVertexCount;
            _maxVertexCount = maxVertexCount;
        }

        public bool CanRemoveVertex(int removedVertexIndex)
        {
            // A polygon already at the minimum cannot lose a vertex; with a minimum of 3, a
            // triangle returns false.
            if (_polygonVertexes.Count <= _minVertexCount)
            {
                return false;
            }

            // ToList copies, so RemoveAt edits only the trial list. An index outside the list
            // makes RemoveAt throw.
            var points = _polygonVertexes.ToList();
            points.RemoveAt(removedVertexIndex);
            if (!tryTriangulate(points))
            {
                return false;
            }

            // Edges touching the removed vertex are excluded because they disappear. Example with
            // 5 vertices, removing vertex 2: the new edge 1-3 is tested against (0,1), (3,4) and
            // (0,4).
            IEnumerable<Pair<PointF, PointF>> existingSegments = getSegmentsExceptConnectedTo(removedVertexIndex).Where(pair => pair != null);

            return !checkIntersectionSegmentWith(createSegment(getVertextBy(getPrevSegmentIndex(removedVertexIndex)),
                                                               getVertextBy(getNextSegmentIndex(removedVertexIndex))),
                                                 existingSegments);
        }

        private static bool tryTriangulate(List<PointF> points)
        {
            try
            {
                // Failure is signalled only by ApplicationException; any other exception type
                // propagates to the caller.
                Triangulation2D.Triangulate(points);
            }
            catch (ApplicationException)
            {
                return false;
            }

            return true;
        }

        public bool CanMoveVertexTo(int selectedVertexIndex, PointF newVertexPosition)
        {
            // There is no vertex-count check here, because moving keeps the count unchanged.
            var points = _polygonVertexes.ToList();
            points[selectedVertexIndex] = newVertexPosition;
            if (!tryTriangulate(points))
            {
                return false;
            }

            IEnumerable<Pair<PointF, PointF>> existingSegments = getSegmentsExceptConnectedTo(selectedVertexIndex).Where(pair => pair != null);
            // Both edges that will meet at the new position are tested: the one from the previous
            // vertex and the one from the next.
            Pair<PointF, PointF> segmentWithPrevVertex = createSegment(getVertextBy(getPrevSegmentIndex(selectedVertexIndex)), newVertexPosition);
            Pair<PointF, PointF> segmentWithNextVertex = createSegment(getVertextBy(getNextSegmentIndex(selectedVertexIndex)), newVertexPosition);
            return !checkIntersectionSegmentWith(segmentWithPrevVertex, existingSegments)
                   && !checkIntersectionSegmentWith(segmentWithNextVertex, existingSegments);
        }

        public bool CanCreateVertexTo(int selectedVertexIndex, PointF newVertexPosition)
        {
            // Adding is refused at the maximum count. Unlike the other checks there is no
            // triangulation, and only the edge from the previous vertex to the new point is
            // tested, with useSafetySpace set.
            if (_polygonVertexes.Count >= _maxVertexCount)
            {
                return false;
            }

            IEnumerable<Pair<PointF, PointF>> existingSegments = getSegmentsExceptConnectedTo(selectedVertexIndex).Where(pair => pair != null);
            Pair<PointF, PointF> segmentWithVertex = createSegment(getVertextBy(getPrevSegmentIndex(selectedVertexIndex)), newVertexPosition);

            return !checkIntersectionSegmentWith(segmentWithVertex, existingSegments, true);
        }

        private int getPrevSegmentIndex(int activeVertexIndex)
        {
            // The index wraps around: vertex 0's previous neighbour is the last vertex, and the
            // last vertex's next neighbour is 0.
            return (activeVertexIndex != 0) ? activeVertexIndex - 1 : _polygonVertexes.Count - 1;
        }

        private int getNextSegmentIndex(int activeVertexIndex)
        {
            return (activeVertexIndex != _polygonVertexes.Count - 1) ? activeVertexIndex + 1 : 0;
        }

        private PointF getVertextBy(int vertexIndex)
        {
            return _polygonVertexes[vertexIndex];
        }

        private Pair<PointF, PointF> createSegment(PointF firstVertext, PointF secondVertext)
        {
            return new Pair<PointF, PointF>(firstVertext, secondVertext);
        }

        private static bool checkIntersectionSegmentWith(Pair<PointF, PointF> segmentToCheck, IEnumerable<Pair<PointF, PointF>> segmentCollection, bool useSafetySpace = false)
        {
            return segmentCollection.Any(segment => PrimitiveCalculation.CheckSegmentIntersection(segmentToCheck, segment, useSafetySpace));
        }

        private IEnumerable<Pair<PointF, PointF>> getSegmentsExceptConnectedTo(int selectedVertexIndex)
        {
            return getAllSegmentVertexIndexes()
                    .Where(indexes => indexes.First != selectedVertexIndex && indexes.Second != selectedVertexIndex)
                    .Select(indexes => createSegmentByVertexIdexes(indexes));
        }

        private IEnumerable<Pair<int, int>> getAllSegmentVertexIndexes()
        {
            // For 4 vertices this yields (0,1), (1,2), (2,3) and then the closing edge (0,3).
            for (int vertexIndex = 0; vertexIndex < _polygonVertexes.Count - 1; vertexIndex++)
            {
                yield return new Pair<int, int>(vertexIndex, vertexIndex + 1);
            }

            yield return new Pair<int, int>(0, _polygonVertexes.Count - 1);
        }

        private Pair<PointF, PointF> createSegmentByVertexIdexes(Pair<int, int> segmentIndexes)
        {
            return createSegment(getVertextBy(segmentIndexes.First), getVertextBy(segmentIndexes.Second));
        }
    }
}
