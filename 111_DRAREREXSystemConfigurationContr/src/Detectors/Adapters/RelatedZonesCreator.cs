/*
 * Adds a related-zones controller to the element's list of primitive controllers when the visual
 * element has a RelatedZones value. Create skips elements without one. Otherwise it pairs a
 * DetectorRelatedZonesPrimitiveController with a builder made from the shared builder's factory,
 * drawing area, style and read-only flag, plus the element's custom primary color.
 */
using System.Collections.Generic;

using Norvivio.Bl.Primitive;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;
using DRAREREX.System.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class RelatedZonesCreator : PrimitiveCreator
    {
        public RelatedZonesCreator(PrimitiveControllersBuilder builder) : base(builder)
        {
        }

        protected override void Create(IVisualElementUnitTypeDescriptor visualElementUnit, List<IPrimitiveController> primitives)
        {
            // A null RelatedZones value adds nothing, so the list stays as the caller passed it.
            if (visualElementUnit.GetPropertyValue<RelatedZones>(PropertyName.RelatedZones) == null)
                return;

            // The color is taken from the element's Details and handed to the builder below.
            var customPrimaryColor = GetCustomPrimaryColor(visualElementUnit.Details);

            primitives.Add(new DetectorRelatedZonesPrimitiveController(visualElementUnit, new DetectorRelatedZonesPrimitiveBuilder(visualElementUnit, Builder.Factory, Builder.PrimitiveView.DrawingArea, Builder.PrimitiveView.Style, Builder.IsReadonly, customPrimaryColor), Builder.PrimitiveView));
        }

    }
}
