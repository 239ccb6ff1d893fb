/*
 * Builds polygon primitives for polylines that have no normal direction. It carries the
 * vertex-count limits and a detector type name through to the factory. The constructor sets the
 * style's fill to the given color only for filled polylines and makes it transparent otherwise.
 */
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Contracts;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorPolygonPrimitiveBuilder : AbstractVisualElementPrimitiveBuilder<IPolyline>, IGraphicPrimitiveBuilder<IPolygonPrimitive>
    {
        private readonly int _minVertexCount;
        private readonly int _maxVertexCount;
        private readonly string _detectorTypeName;

        public DetectorPolygonPrimitiveBuilder(IPolyline polyline, IGraphicControlsFactory factory, Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, IPrimitiveViewStyle style, bool isReadOnly, int minVertexCount, int maxVertexCount, string detectorTypeName, Color insideColor)
            : base(polyline, factory, drawingArea, style.Clone(), isReadOnly)
        {
            // Set once here, so both Build and BuildEmpty use this fill.
            Style.InsideColor = polyline.IsFilled ? insideColor : Color.Transparent;
            _minVertexCount = minVertexCount;
            _maxVertexCount = maxVertexCount;
            _detectorTypeName = detectorTypeName;
        }

        public IPolygonPrimitive Build()
        {
            // The null-conditional gives null when BusinessObject is null, and null == false is
            // false. So a missing polyline and one with a normal direction both fall through to
            // return null.
            if (BusinessObject?.HasNormalDirection == false)
            {
                return Factory.PrimitiveFactory
                    .CreatePolygonPrimitive(DrawingArea, DisplayName, Style, BusinessObject.Points, BusinessObject.IsClosed, _minVertexCount, _maxVertexCount, _detectorTypeName);
            }

            return null;
        }

        public IPolygonPrimitive BuildEmpty()
        {
            // The empty polygon is always marked closed, whatever IsClosed the business object
            // has.
            return Factory.PrimitiveFactory
                .CreatePolygonPrimitive(DrawingArea, DisplayName, Style, Enumerable.Empty<PointF>().ToList(), true, _minVertexCount, _maxVertexCount, _detectorTypeName);
        }
    }
}
