/*
 * Writes the rectangle drawn in the primitive view to the detector's Rectangle property. The
 * Zone's X, Y, Width and Height become the business Rectangle's X, Y, W and H, and the value is
 * stored only when it is new or differs.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Contracts;
using System.Drawing;
using Norvivio.Bl.Primitive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class DetectorRectanglePrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, IRectanglePrimitive>
    {
        public DetectorRectanglePrimitiveController(IVisualElementUnitTypeDescriptor element, IGraphicPrimitiveBuilder<IRectanglePrimitive> builder, IPrimitiveView primitiveView)
            : base(element, builder, primitiveView)
        {
        }

        public override void Save()
        {
            var zone = TypedGraphicPrimitive.Zone;
            // The zone is copied field by field because the business layer stores its own
            // Rectangle type rather than the drawing rectangle.
            Norvivio.Bl.Primitive.Rectangle rectangle = new Norvivio.Bl.Primitive.Rectangle
            {
                X = zone.X,
                Y = zone.Y,
                W = zone.Width,
                H = zone.Height
            };
            var propertyRectangle = TypedBusinessObject.GetPropertyValue<Norvivio.Bl.Primitive.Rectangle>(PropertyName.Rectangle);

            // The null check comes first, so Equals is only called against an existing stored
            // rectangle.
            if (propertyRectangle == null || !rectangle.Equals(propertyRectangle))
            {
                TypedBusinessObject.SetPropertyValue(PropertyName.Rectangle, rectangle);
            }

        }
    }
}
