/*
 * Decides whether a polygon vertex may be removed, moved or inserted without breaking the outline.
 * For removal and moves, the changed point list must first triangulate with Triangulation2D, where
 * an ApplicationException counts as failure. Each new edge is then tested against the polygon's
 * edges that do not touch the vertex. Moves and insertions also test against edges of entries in
 * Primitives that share the ObjectGuid of the primitive whose VertexArray equals the given array.
 * Edge lists come from index pairs i to i+1, plus a closing pair (0, last) when the outline is
 * completed.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    public class PolygonVertexMovingPossibilityChecker
    {
        /// <summary>
        /// Removal is refused at exactly _minVertexCount vertices; insertion is refused at
        /// _maxVertexCount or more.
        /// </summary>
        private readonly int _minVertexCount;
        private readonly int _maxVertexCount;

        /// <summary>
        /// Other primitives checked by moves and insertions; when null or empty, only the polygon's
        /// own edges count.
        /// </summary>
        public IList<IGraphicPrimitive> Primitives { get; set; }

        public PolygonVertexMovingPossibilityChecker(int minVertexCount, int maxVertexCount)
        {
            _minVertexCount = minVertexCount;
            _maxVertexCount = maxVertexCount;
        }

        public bool CanRemoveVertex(int removedVertexIndex, PointF[] vertexArray, bool isCompleted)
        {
            // Equality test: only an array of exactly _minVertexCount vertices is refused here.
            if (vertexArray.Length == _minVertexCount)
                return false;

            // The shortened outline must still triangulate before any edge is tested.
            List<PointF> points = vertexArray.ToList();
            points.RemoveAt(removedVertexIndex);
            if (!tryTriangulate(points))
                return false;

            IEnumerable<Pair<PointF, PointF>> allSegmentsExceptConnectedToVertex = getSegmentsExceptConnectedTo(removedVertexIndex, vertexArray, isCompleted).Where(pair => pair != null);

            // Indexes wrap around: for vertex 0 the previous one is the last vertex, and for the
            // last vertex the next one is 0.
            var prevSegmentIndex = getPrevSegmentIndex(removedVertexIndex, vertexArray);
            var nextSegmentIndex = getNextSegmentIndex(removedVertexIndex, vertexArray);

            var allSegmentVertexIndexes = getAllSegmentVertexIndexes(vertexArray, isCompleted);

            // For the last vertex of an open outline there is no closing edge, so no replacing
            // segment is created and nothing needs testing.
            if (nextSegmentIndex == 0 && !allSegmentVertexIndexes.Any(seg => seg.First == 0 && seg.Second == removedVertexIndex))
                return true;
            
            // This edge replaces the two removed edges, e.g. removing vertex 2 of five joins
            // vertex 1 to vertex 3; removal is allowed only if it crosses no remaining edge.
            var tempSegment = createSegment(getVertexBy(prevSegmentIndex, vertexArray), getVertexBy(nextSegmentIndex, vertexArray));

            return !checkIntersectionSegmentWith(tempSegment, allSegmentsExceptConnectedToVertex);
        }

        /// <summary>
        /// Only ApplicationException counts as a failed triangulation; any other exception
        /// propagates to the caller.
        /// </summary>
        private static bool tryTriangulate(List<PointF> points)
        {
            try
            {
                Triangulation2D.Triangulate(points);
            }
            catch (ApplicationException)
            {
                return false;
            }
            return true;
        }

        // Проверяет, может ли данная островершина быть перемещена в указанное положение.
        public bool CanMoveVertexTo(int selectedVertexIndex, PointF newVertexPosition, PointF[] vertexArray, bool isCompleted)
        {
            // Edges are tested against the original array minus those touching the moved vertex,
            // because prevSegment and nextSegment replace those two.
            var points = vertexArray.ToList();
            points[selectedVertexIndex] = newVertexPosition;
            if (!tryTriangulate(points))
                return false;

            var allSegmentsExceptConnectedToVertex = getSegmentsExceptConnectedTo(selectedVertexIndex, vertexArray, isCompleted).Where(pair => pair != null);;
            var prevSegment = createSegment(getVertexBy(getPrevSegmentIndex(selectedVertexIndex, vertexArray), vertexArray), newVertexPosition);
            var nextSegment = createSegment(getVertexBy(getNextSegmentIndex(selectedVertexIndex, vertexArray), vertexArray), newVertexPosition);

            if (checkIntersectionSegmentWith(prevSegment, allSegmentsExceptConnectedToVertex) || checkIntersectionSegmentWith(nextSegment, allSegmentsExceptConnectedToVertex))
                return false;

            // With no other primitives, or only one, the self-intersection test above is the whole
            // check.
            if (Primitives.IsNullOrEmpty() || Primitives.Count == 1)
                return true;

            // withoutCurrent is true, so only the other primitives with the same ObjectGuid are
            // tested; the original array must still equal a stored VertexArray for them to be
            // found.
            var allSegmentsByPrimitives = getSegmentsByAllPrimitives(vertexArray, true);

            return !checkIntersectionSegmentWith(prevSegment, allSegmentsByPrimitives)
                   && !checkIntersectionSegmentWith(nextSegment, allSegmentsByPrimitives);
        }

        /*
         * Проверяет, может ли быть создана островершина в указанном месте.
         */
        public bool CanCreateVertexTo(int selectedVertexIndex, PointF newVertexPosition, PointF[] vertexArray, bool isCompleted)
        {
            // The count here is the one before insertion, so an array already at the maximum
            // accepts no more vertices.
            if (vertexArray.Length >= _maxVertexCount)
                return false;

            // Only the edge from the previous vertex to the new point is tested, against every
            // edge from getSegmentsByAllPrimitives. isCompleted is passed as its withoutCurrent
            // argument, so the current primitive's own edges are included only when it is not
            // completed.
            var newSegment = createSegment(getVertexBy(getPrevSegmentIndex(selectedVertexIndex, vertexArray), vertexArray), newVertexPosition);
            var allSegments = getSegmentsByAllPrimitives(vertexArray, isCompleted);
            return !checkIntersectionSegmentWith(newSegment, allSegments);
        }

        /// <summary>
        /// Despite the segment names, both helpers return vertex indexes and wrap around the ends
        /// of the array.
        /// </summary>
        private int getPrevSegmentIndex(int activeVertexIndex, PointF[] vertexArray) 
        {
            if (activeVertexIndex == 0)
                return vertexArray.Length - 1;
            return activeVertexIndex - 1;
        }

        private int getNextSegmentIndex(int activeVertexIndex, PointF[] vertexArray)
        {
            if (activeVertexIndex == vertexArray.Length - 1)
                return 0;
            return activeVertexIndex + 1;
        }

        private PointF getVertexBy(int vertexIndex, PointF[] vertexArray)
        {
            return vertexArray[vertexIndex];
        }

        private Pair<PointF, PointF> createSegment(PointF firstVertex, PointF secondVertex)
        {
            return new Pair<PointF, PointF>(firstVertex, secondVertex);
        }

        private static bool checkIntersectionSegmentWith(Pair<PointF, PointF> segmentToCheck , IEnumerable<Pair<PointF, PointF>> segmentCollection)
        {
            // Null entries are skipped; a single intersecting edge is enough to return true.
            return segmentCollection.Any(segment => segment != null && PrimitiveCalculation.CheckSegmentIntersection(segmentToCheck, segment));
        }

        private IEnumerable<Pair<PointF, PointF>> getSegmentsExceptConnectedTo(int selectedVertexIndex, PointF[] vertexArray, bool isCompleted)
        {
            // Drops every edge with the given index at either end; e.g. for index 2 in a completed
            // square, (1,2) and (2,3) are dropped while (0,1) and (0,3) remain.
            return getAllSegmentVertexIndexes(vertexArray, isCompleted)
                    .Where(indexes => indexes.First != selectedVertexIndex && indexes.Second != selectedVertexIndex)
                    .Select(indexes => createSegmentByVertexIndexes(indexes, vertexArray));
        }

        private IEnumerable<Pair<PointF, PointF>> getSegmentsByAllPrimitives(PointF[] vertexArray, bool withoutCurrent = false)
        {
            // The iterator is lazy, so Primitives is read each time the sequence is enumerated,
            // not when it is created.
            if (Primitives == null)
                yield break;

            if (!Primitives.Any())
                yield break;

            // The current primitive is found by comparing vertex lists element by element; with no
            // match, no edges are produced.
            var primitive = Primitives.FirstOrDefault(p => p.VertexArray.SequenceEqual(vertexArray));
            if (primitive == null)
                yield break;

            var primitives = withoutCurrent ? Primitives.Where(p => p != primitive).ToList() : Primitives;

            // Only primitives with the current primitive's ObjectGuid contribute edges.
            foreach (var item in primitives.Where(p => p.ObjectGuid.Equals(primitive.ObjectGuid)))
            {
                // iterate segments:
                for (int i = 0; i < item.VertexArray.Length - 1; ++i)
                    yield return createSegment(item.VertexArray[i], item.VertexArray[i + 1]);

                // Completed primitives also yield the closing edge, e.g. triangle A, B, C yields
                // AB, BC and AC.
                if (item.IsCompleted)
                    yield return createSegment(item.VertexArray[0], item.VertexArray[item.VertexArray.Length - 1]);
            }
        }

        /// <summary>
        /// For four vertices this yields (0,1), (1,2), (2,3) and, when completed, (0,3); the
        /// closing pair always has index 0 first, which the closing-edge test in CanRemoveVertex
        /// relies on.
        /// </summary>
        private IEnumerable<Pair<int, int>> getAllSegmentVertexIndexes(PointF[] vertexArray, bool isCompleted)
        {
            // iterate vertexes:
            for (int i = 0; i < vertexArray.Length - 1; ++i)
                yield return new Pair<int, int>(i, i + 1);

            if (isCompleted)
                yield return new Pair<int, int>(0, vertexArray.Length - 1);
        }

        private Pair<PointF, PointF> createSegmentByVertexIndexes(Pair<int, int> segmentIndexes, PointF[] vertexArray)
        {
            return createSegment(getVertexBy(segmentIndexes.First, vertexArray), getVertexBy(segmentIndexes.Second, vertexArray));
        }
    }
}
