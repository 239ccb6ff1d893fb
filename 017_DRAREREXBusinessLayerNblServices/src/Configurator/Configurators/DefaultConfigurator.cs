/*
 * Acts as a catch-all configurator: Match returns true for every id and type, so the inherited
 * Accept takes any non-null unit. Transform builds a plain UnitTypeDescriptor, and factories
 * follow the base behaviour unchanged.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public class DefaultConfigurator : BaseConfigurator
    {
        protected override bool Match(string unitId, UnitType unitType)
        {
            return true;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            return new UnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }
    }    
}
