/*
 * Builds the line primitive for an object-velocity parameter from its begin and end points plus
 * caption text, using the factory's velocity primitive rather than a plain line.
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
    public class VelocityPrimitiveBuilder : MqAbstractPrimitiveBuilder<BaseObjectVelocityParameter>, IGraphicPrimitiveBuilder<ILinePrimitive>
    {
        private readonly string _text;

        public VelocityPrimitiveBuilder(BaseObjectVelocityParameter line, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea, IPrimitiveViewStyle style, string text)
            : base(line, factory, drawingArea, style)
        {
            _text = text;
        }

        public ILinePrimitive Build()
        {
            if (BusinessObject == null)
                return null;
            // BeginPoint is placed first and EndPoint second, the order that
            // VelocityPrimitiveController reads back as indices 0 and 1.
            var points = new List<PointF>() {BusinessObject.BeginPoint, BusinessObject.EndPoint};
            return Factory.PrimitiveFactory.CreateVelocityPrimitive(DrawingArea, DisplayName, points, Style, _text);
        }

        public ILinePrimitive BuildEmpty()
        {
            // An empty velocity primitive is the same as a full one, including the null result for
            // a missing parameter.
            return Build();
        }
    }
}
