/*
 * Builds an editable polygon primitive from a polygon parameter's vertices, or an empty one with
 * no vertices, through the primitive factory and with the same vertex-count bounds in both cases.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives.Builders
{
    public class PolygonPrimitiveBuilder : MqAbstractPrimitiveBuilder<PolygonParameter>, IGraphicPrimitiveBuilder<IPolygonPrimitive>
    {
        /// <summary>
        /// Vertex-count bounds handed to the factory with every polygon, built or empty: from 0 up
        /// to 100 vertices.
        /// </summary>
        private const int DEFAULT_MIN_VERTEX_COUNT = 0;
        private const int DEFAULT_MAX_VERTEX_COUNT = 100;

        public PolygonPrimitiveBuilder(PolygonParameter polygon, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea, IPrimitiveViewStyle style)
            : base(polygon, factory, drawingArea, style)
        {
        }

        public IPolygonPrimitive Build()
        {
            // Without a parameter there are no vertices to draw, so null is returned instead of a
            // primitive.
            if (BusinessObject == null)
                return null;
            return Factory.PrimitiveFactory.CreatePolygonPrimitive(DrawingArea, DisplayName, Style, BusinessObject.Vertices,
                DEFAULT_MIN_VERTEX_COUNT, DEFAULT_MAX_VERTEX_COUNT);
        }

        public IPolygonPrimitive BuildEmpty()
        {
            return Factory.PrimitiveFactory.CreatePolygonPrimitive(DrawingArea, DisplayName, Style, new List<PointF>(), DEFAULT_MIN_VERTEX_COUNT, DEFAULT_MAX_VERTEX_COUNT);
        }
    }
}
