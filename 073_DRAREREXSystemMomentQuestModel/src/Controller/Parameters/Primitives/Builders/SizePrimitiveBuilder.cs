/*
 * Builds the rectangle primitive for an object-size parameter, converting its rectangle into two
 * corner points and attaching caption text given at construction.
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
    public class SizePrimitiveBuilder : MqAbstractPrimitiveBuilder<BaseObjectSizeParameter>, IGraphicPrimitiveBuilder<IRectanglePrimitive>
    {
        /// <summary>
        /// Text passed unchanged to the factory with each size primitive.
        /// </summary>
        private readonly string _text;

        public SizePrimitiveBuilder(BaseObjectSizeParameter rectangle, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea, IPrimitiveViewStyle style, string text) : base(rectangle, factory, drawingArea, style)
        {
            _text = text;
        }

        public IRectanglePrimitive Build()
        {
            if (BusinessObject == null)
                return null;
            // The corners come from Location and from Location plus size: a rectangle at (10, 20)
            // sized 30 by 40 gives the points (10, 20) and (40, 60).
            var points = new List<PointF>() {BusinessObject.Rectangle.Location};
            points.Add(new PointF(BusinessObject.Rectangle.Location.X + BusinessObject.Rectangle.Width, BusinessObject.Rectangle.Location.Y + BusinessObject.Rectangle.Height));
            return Factory.PrimitiveFactory.CreateSizePrimitive(DrawingArea, DisplayName, Style, points, _text);
        }

        public IRectanglePrimitive BuildEmpty()
        {
            // There is no separate empty form; the primitive is built from the parameter exactly
            // as in Build, including the null result when it is missing.
            return Build();
        }
    }
}
