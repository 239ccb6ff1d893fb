using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    /// <summary>
    /// Creates rectangle primitives for rectangle-shaped business objects such as overlay text. The
    /// constructor works on a clone of the style and picks the fill color. Build turns the object's
    /// Shape into two corner points, or none when the shape is empty, and asks the factory for the
    /// primitive. For overlay text, Build also attaches the object as JSON menu data, which
    /// OverlayTextPolygonPrimitiveController parses on Save.
    /// </summary>
    public class DetectorRectanglePrimitiveBuilder : AbstractVisualElementPrimitiveBuilder<IRectangle>, IGraphicPrimitiveBuilder<IRectanglePrimitive>
    {
        /// <summary>
        /// Because the style is cloned, setting InsideColor here does not change a style shared
        /// with other primitives.
        /// </summary>
        public DetectorRectanglePrimitiveBuilder(IRectangle rectangle, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea, IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor = default(Color))
            : base(rectangle, factory, drawingArea, style.Clone(), isReadOnly, primaryColor)
        {
            // Overlay text is filled with the privacy-mask primitive color; every other rectangle
            // is transparent inside.
            Style.InsideColor = rectangle is OverlayText ? PrimitiveViewStyle.COLOR_FOR_PRIVACY_MASK_PRIMITIVE : Color.Transparent;
        }

        public IRectanglePrimitive Build()
        {
            // A null business object yields a null primitive, so callers must expect null.
            if (BusinessObject == null)
                return null;

            IRectanglePrimitive rectanglePrimitive;
            if (BusinessObject.Shape.IsEmpty)
            {
                rectanglePrimitive = Factory.PrimitiveFactory.CreateRectanglePrimitive(DrawingArea, DisplayName, Style, new List<PointF>(), PrimaryColor);
            }
            else
            {
                var shape = BusinessObject.Shape;
                // The rectangle is passed as its top-left and bottom-right corners: a shape at
                // (10, 20) sized 30 by 40 gives (10, 20) and (40, 60).
                var points = new List<PointF>
                {
                    new PointF(shape.X, shape.Y),
                    new PointF(shape.Right, shape.Bottom)
                };

                rectanglePrimitive = Factory.PrimitiveFactory.CreateRectanglePrimitive(DrawingArea, DisplayName, Style, points, PrimaryColor);
            }

            // The null check covers the factory's result; for overlay text, the JSON string
            // carries the text and color along with the primitive.
            if(BusinessObject is OverlayText textObject && rectanglePrimitive != null)
            {
                rectanglePrimitive.HasMenu = true;
                rectanglePrimitive.MenuData = OverlayText.ToJsonString(textObject);
            }

            return rectanglePrimitive;
        }

        /// <summary>
        /// Ignores the business object and always creates a rectangle with no points.
        /// </summary>
        public IRectanglePrimitive BuildEmpty()
        {
            return Factory.PrimitiveFactory.CreateRectanglePrimitive(DrawingArea, DisplayName, Style, new List<PointF>(), PrimaryColor);
        }
    }
}
