/*
 * Handles only MMExportAgent units. It builds their descriptor and extends it with an
 * ExportAgentUnitExtender that receives that same descriptor, so the extender must be created
 * after the descriptor.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public class MMExportAgentConfigurator : BaseConfigurator
    {
        protected override bool Match(string unitId, UnitType unitType)
        {
            return unitType == UnitType.MMExportAgent;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            var descriptor = new MMExportAgentUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            descriptor.Extend(new ExportAgentUnitExtender(descriptor));

            return descriptor;
        }
    }
}
