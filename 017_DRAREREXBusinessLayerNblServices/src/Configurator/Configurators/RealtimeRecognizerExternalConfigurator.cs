/*
 * Handles only RealtimeRecognizerExternal units, building their dedicated descriptor and attaching
 * an AuthorizationPropertySorter to order its properties. No factory logic is overridden, so
 * factory requests go to the base configurator.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public class RealtimeRecognizerExternalConfigurator : BaseConfigurator
    {
        protected override bool Match(string unitId, UnitType unitType)
        {
            return unitType == UnitType.RealtimeRecognizerExternal;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            var descriptor = new RealtimeRecognizerExternalUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            descriptor.Extend(new AuthorizationPropertySorter());

            return descriptor;
        }
    }
}
