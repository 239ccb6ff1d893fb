/*
 * Handles only VmdaDb units, mapping each to a plain UnitTypeDescriptor. Factory lookup is
 * inherited unchanged, and AcceptFactory stays false.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public class VMDAConfigurator : BaseConfigurator
    {
        protected override bool Match(string unitId, UnitType unitType)
        {
            return unitType == UnitType.VmdaDb;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            return new UnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }
    }
}
