/*
 * Copies a sectored rectangle edited in the primitive view back into the SectoredRectangle
 * property. Save clones the stored value and replaces its bounds with the drawn zone. It then
 * collects the rays of two sectors and passes them to SetSectors with a quarter-turn offset.
 * Finally it writes the clone back every time, without comparing it to the old value.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using System.Drawing;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;

using Rectangle = Norvivio.Bl.Primitive.Rectangle;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class DetectorRectangleWithSectorsPrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, IRectangleWithSectorsPrimitive>
    {
        /// <summary>
        /// Equals π/2 radians, a quarter turn, and is passed to SetSectors as the offset.
        /// </summary>
        private const double TRIGONOMETRIC_CIRCLE_OFFSET = 0.5 * global::System.Math.PI;

        public DetectorRectangleWithSectorsPrimitiveController(IVisualElementUnitTypeDescriptor visualElement, IGraphicPrimitiveBuilder<IRectangleWithSectorsPrimitive> builder, IPrimitiveView primitiveView)
            : base(visualElement, builder, primitiveView)
        {

        }

        public override void Save()
        {
            // Because the edits go to a clone, the stored object is never modified in place; only
            // the final SetPropertyValue replaces it.
            var sectoredRectangle = TypedBusinessObject.GetPropertyValue<SectoredRectangle>(PropertyName.SectoredRectangle).Clone();
            var zone = TypedGraphicPrimitive.Zone;
            var rectangle = new Rectangle
            {
                X = zone.X,
                Y = zone.Y,
                W = zone.Width,
                H = zone.Height
            };

            sectoredRectangle.Rectangle = rectangle;

            var corners = new List<PointF>();
            // Rays for sector indices 0 and 1 are appended in that order, so SetSectors receives
            // the first sector's rays followed by the second's.
            for (var i = 0; i < 2; i++)
            {
                corners.AddRange(TypedGraphicPrimitive.GetSectorRays(i));
            }

            sectoredRectangle.SetSectors(corners, TRIGONOMETRIC_CIRCLE_OFFSET);

            TypedBusinessObject.SetPropertyValue(PropertyName.SectoredRectangle, sectoredRectangle);
        }
    }
}
