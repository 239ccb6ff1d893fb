/*
 * Copies the mask drawn in the graphic primitive back into the detector's Mask property. Save
 * wraps the primitive's mask in a new Mask and writes it only when Equals says it differs from the
 * stored value.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Contracts;
using Norvivio.Bl.Primitive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class DetectorMaskPrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, IMaskPrimitive>
    {
        public DetectorMaskPrimitiveController(IVisualElementUnitTypeDescriptor element, IGraphicPrimitiveBuilder<IMaskPrimitive> builder, IPrimitiveView primitiveView)
            : base(element, builder, primitiveView)
        {
        }

        public override void Save()
        {
            var detectorMask = new Mask(TypedGraphicPrimitive.Mask);

            var propertyMask = TypedBusinessObject.GetPropertyValue<Mask>(PropertyName.Mask);

            // Writing only on a difference leaves the business object untouched when the user
            // saved without editing the mask.
            if (!detectorMask.Equals(propertyMask))
            {
                TypedBusinessObject.SetPropertyValue(PropertyName.Mask, detectorMask);
            }
        }
    }
}
