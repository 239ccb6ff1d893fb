/*
 * Adds one mask-drawing controller for each visual element whose Mask property holds a value. The
 * inherited PrimitiveCreator loop visits each unit that is not being removed.
 */
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Contracts;
using System.Collections.Generic;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class MaskCreator : PrimitiveCreator
    {
        public MaskCreator(PrimitiveControllersBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// Units whose Mask value is null add nothing. Otherwise the mask is drawn on the 2D
        /// primitive view with no custom primary colour, because this builder takes no colour
        /// argument.
        /// </summary>
        protected override void Create(IVisualElementUnitTypeDescriptor visualElementUnit, List<IPrimitiveController> primitives)
        {
            Mask maskValue = visualElementUnit.GetPropertyValue<Mask>((string)PropertyName.Mask);
            if (maskValue == null)
            {
                return;
            }
            primitives.Add(new DetectorMaskPrimitiveController(visualElementUnit, new DetectorMaskPrimitiveBuilder(maskValue, Builder.Factory, Builder.PrimitiveView.DrawingArea, visualElementUnit.DisplayName, Builder.PrimitiveView.Style, Builder.IsReadonly), Builder.PrimitiveView));
        }
    }
}
