/*
 * Finds where a new vertex should go in a closed polygon. The constructor converts the relative
 * vertices to zoomed screen pixels once, and GetIndex picks the edge nearest a pixel position.
 */
namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using BaseUtils;
    using Contracts;
    using DRAREREX.Framework.Utility;

    public class InsertNewVertexProcessor
    {
        private const int UNDEFINED_INDEX = -1;
        private const int DELTA = 20;

        private readonly IList<Point> _vertexes;
        private readonly IVideoFrameDrawingArea _drawingArea;

        public InsertNewVertexProcessor(IVideoFrameDrawingArea drawingArea, PointF[] vertexCollection)
        {
            Guard.ArgumentNotNullOrEmpty(vertexCollection, nameof(vertexCollection));
            _drawingArea = drawingArea;

            _vertexes = getAbsoluteVertexes(vertexCollection);
        }

        public int GetIndex(Point vertex)
        {
            var index = UNDEFINED_INDEX;
            var minDistance = double.MaxValue;

            for (var i = 0; i < _vertexes.Count; i++)
            {
                // Edge i runs to vertex i + 1, and the last edge wraps back to vertex 0. For that
                // closing edge the returned index is Count, so the new vertex is appended; for
                // edge 1→2 the result is 2.
                var firstIndex = i == _vertexes.Count - 1 ? 0 : i + 1;
                var secondIndex = firstIndex == 0 ? _vertexes.Count : firstIndex;

                var distance = VideoHelper.DistanceBetweenLineSegmentAndPoint(_vertexes[i], _vertexes[firstIndex], vertex);

                // Only edges within 20 pixels count, and the strict less-than keeps the earlier
                // edge on ties. When no edge is near enough, the result stays -1.
                if (distance.CompareTo(minDistance) < 0 && distance <= DELTA)
                {
                    minDistance = distance;
                    index = secondIndex;
                }
            }

            return index;
        }

        private IList<Point> getAbsoluteVertexes(PointF[] relativeVertexes)
        {
            List<Point> result = new List<Point>();
            foreach (var relativePoint in relativeVertexes)
            {
                Point absolutePoint = _drawingArea.GetZoomedAbsoluteCoord(relativePoint, out bool valid, true, true);
                if (valid)
                    result.Add(absolutePoint);
            }

            return result;
        }
    }
}
