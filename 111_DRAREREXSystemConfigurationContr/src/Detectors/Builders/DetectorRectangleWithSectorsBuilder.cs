/*
 * Turns a sectored rectangle into a rectangle-with-sectors primitive. The constructor keeps only
 * the inner rectangle as the business object and stores the sector points and the optional fisheye
 * area separately. Build converts the rectangle to RectangleF and passes all three, with the style
 * and color, to the factory.
 */
using System.Drawing;
using Color = System.Drawing.Color;
using System.Collections.Generic;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;
using System.Linq;
using Rectangle = Norvivio.Bl.Primitive.Rectangle;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorRectangleWithSectorsBuilder: AbstractPrimitiveBuilder<Rectangle>, IGraphicPrimitiveBuilder<IRectangleWithSectorsPrimitive>
    {
        /// <summary>
        /// Captured once at construction from GetSectorsPoints, and reused by every later Build.
        /// </summary>
        private readonly IEnumerable<PointF> _sectors;
        /// <summary>
        /// Null means no fisheye area. BuildEmpty always passes null.
        /// </summary>
        private readonly RectangleF? _fisheyeArea;
        
        public DetectorRectangleWithSectorsBuilder(SectoredRectangle sectoredRectangle, IGraphicControlsFactory factory,
                                                   Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, string displayName, IPrimitiveViewStyle style, 
                                                   RectangleF? fisheyeArea, bool isReadOnly, Color primaryColor)
            : base(sectoredRectangle.Rectangle, factory, drawingArea, displayName, style, isReadOnly, primaryColor)
        {
            _sectors = sectoredRectangle.GetSectorsPoints();
            _fisheyeArea = fisheyeArea;
        }

        public IRectangleWithSectorsPrimitive Build()
        {
            // A null rectangle yields a null primitive. An empty one goes to BuildEmpty, which
            // drops the stored sectors and fisheye area.
            if (BusinessObject == null)
            {
                return null;
            }
            else if (BusinessObject.IsEmpty)
            {
                return BuildEmpty();
            }

            // The explicit cast uses a conversion defined on the business-layer Rectangle.
            return Factory.PrimitiveFactory.CreateRectangleWithSectorsPrimitive(DrawingArea, DisplayName, Style, (RectangleF)BusinessObject, _sectors, _fisheyeArea, PrimaryColor);
        }

        public IRectangleWithSectorsPrimitive BuildEmpty() =>
            Factory.PrimitiveFactory.CreateRectangleWithSectorsPrimitive(
                DrawingArea,
                DisplayName,
                Style,
                RectangleF.Empty,
                Enumerable.Empty<PointF>(),
                null,
                PrimaryColor);
    }
}
