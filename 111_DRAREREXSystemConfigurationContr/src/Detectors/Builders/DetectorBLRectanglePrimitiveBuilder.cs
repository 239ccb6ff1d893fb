/*
 * Turns a business-layer rectangle into a rectangle primitive, described by two corner points,
 * through the factory. Build returns null when there is no rectangle and delegates to BuildEmpty
 * for an empty one. Otherwise it computes the corners, and both paths meet in createPrimitive.
 */
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using Rectangle = Norvivio.Bl.Primitive.Rectangle;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorBLRectanglePrimitiveBuilder : AbstractPrimitiveBuilder<Rectangle>, IGraphicPrimitiveBuilder<IRectanglePrimitive>
    {
        public DetectorBLRectanglePrimitiveBuilder(Rectangle rectangle, IGraphicControlsFactory factory,
                                                   Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, string displayName, IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor)
            : base(rectangle, factory, drawingArea, displayName, style.Clone(), isReadOnly, primaryColor)
        {
        }

        public IRectanglePrimitive Build()
        {
            if (BusinessObject == null)
            {
                return null;
            }
            else if (BusinessObject.IsEmpty)
            {
                return BuildEmpty();
            }

            // The corners are (X, Y) and (X+W, Y+H), narrowed to float. For example, X=10, Y=20,
            // W=30, H=5 gives (10,20) and (40,25).
            return createPrimitive(new List<PointF> { new PointF((float)BusinessObject.X, (float)BusinessObject.Y), new PointF((float)BusinessObject.X + (float)BusinessObject.W, (float)BusinessObject.Y + (float)BusinessObject.H) });
        }

        public IRectanglePrimitive BuildEmpty() =>
            createPrimitive(new List<PointF>());

        /// <summary>
        /// Shared by Build and BuildEmpty, so both paths pass the same drawing area, name, style
        /// and color and differ only in the points list.
        /// </summary>
        private IRectanglePrimitive createPrimitive(IList<PointF> points) =>
            Factory.PrimitiveFactory.CreateRectanglePrimitive(
                DrawingArea,
                DisplayName,
                Style,
                points,
                PrimaryColor);
    }
}
