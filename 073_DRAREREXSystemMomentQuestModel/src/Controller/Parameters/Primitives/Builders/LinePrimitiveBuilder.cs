/*
 * Turns a line parameter into a line primitive through the primitive factory. Build passes the
 * parameter's two points and its line direction, while BuildEmpty keeps the direction but gives no
 * points.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using PointF=System.Drawing.PointF;

namespace DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives.Builders
{
    public class LinePrimitiveBuilder : MqAbstractPrimitiveBuilder<LineParameter>, IGraphicPrimitiveBuilder<ILinePrimitive>
    {
        public LinePrimitiveBuilder(LineParameter line, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea, IPrimitiveViewStyle style)
            : base(line, factory, drawingArea, style)
        {
        }

        public ILinePrimitive Build()
        {
            // A missing parameter yields a null primitive rather than an exception, so callers
            // must check the result.
            if (BusinessObject == null)
                return null;
            var points = new List<PointF>() {BusinessObject.FirstPoint, BusinessObject.SecondPoint};
            return Factory.PrimitiveFactory.CreateLinePrimitive(DrawingArea, DisplayName, points, BusinessObject.LineDirection, Style);
        }

        public ILinePrimitive BuildEmpty()
        {
            return Factory.PrimitiveFactory.CreateLinePrimitive(DrawingArea, DisplayName, new List<PointF>(), BusinessObject.LineDirection, Style);
        }
    }
}
