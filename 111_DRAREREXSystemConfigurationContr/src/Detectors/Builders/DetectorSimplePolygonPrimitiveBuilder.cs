/*
 * Builds polygon primitives for a SimplePolygon, using the vertex limits, detector type name and
 * fill color given at construction. Build converts the polygon's points to PointF. It then asks
 * the factory either for a front-edge polygon, passing the front-edge value, or for a plain
 * polygon. BuildEmpty always makes a plain polygon with no points, even when a front edge was
 * requested.
 */
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;

using Norvivio.Bl.Primitive;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;

using Point = Norvivio.Bl.Primitive.Point;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorSimplePolygonPrimitiveBuilder : AbstractPrimitiveBuilder<SimplePolygon>, IGraphicPrimitiveBuilder<IPolygonPrimitive>
    {
        /// <summary>
        /// The style is cloned before InsideColor is set, so the fill color given here applies only
        /// to this builder's primitives.
        /// </summary>
        public DetectorSimplePolygonPrimitiveBuilder(SimplePolygon simplePolygon, string displayName, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea, IPrimitiveViewStyle style, bool isReadOnly, string detectorTypeName, Color insideColor, int minVertexCount, int maxVertexCount, bool isPolygonWithFrontEdge, int frontEdge, Color primaryColor)
            : base(simplePolygon, factory, drawingArea, displayName, style.Clone(), isReadOnly, primaryColor)
        {
            Style.InsideColor = insideColor;
            _detectorTypeName = detectorTypeName;
            _minVertexCount = minVertexCount;
            _maxVertexCount = maxVertexCount;
            _isPolygonWithFronEdge = isPolygonWithFrontEdge;
            _frontEdge = frontEdge;
        }

        public IPolygonPrimitive Build()
        {
            // Every stored vertex is kept in order; a polygon with no points gives an empty list,
            // and the factory still receives the same limits.
            var initialPoints = BusinessObject.Points.Select(p => (PointF)p).ToList();

            if (_isPolygonWithFronEdge)
            {
                // The front-edge variant gets the front-edge value but not the true argument that
                // the plain variant receives.
                return Factory.PrimitiveFactory.CreatePolygonWithFrontEdgePrimitive(DrawingArea, DisplayName, Style, initialPoints, _minVertexCount, _maxVertexCount, _detectorTypeName, _frontEdge, PrimaryColor);
            }
            return Factory.PrimitiveFactory.CreatePolygonPrimitive(DrawingArea, DisplayName, Style, initialPoints, true, _minVertexCount, _maxVertexCount, _detectorTypeName, PrimaryColor);
        }

        public IPolygonPrimitive BuildEmpty()
        {
            return Factory.PrimitiveFactory.CreatePolygonPrimitive(DrawingArea, DisplayName, Style, new List<PointF>(), true, _minVertexCount, _maxVertexCount, _detectorTypeName, PrimaryColor);
        }

        /// <summary>
        /// These values are set once in the constructor and passed unchanged to every factory call.
        /// </summary>
        private readonly string _detectorTypeName;
        private readonly int _minVertexCount;
        private readonly int _maxVertexCount;
        private readonly bool _isPolygonWithFronEdge;
        /// <summary>
        /// Read only when Build takes the front-edge branch.
        /// </summary>
        private readonly int _frontEdge;
    }

}
