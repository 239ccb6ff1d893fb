/*
 * Handles only HttpServer units, mapping each to an HttpServerUnitTypeDescriptor instead of the
 * generic descriptor. Factory lookup is inherited from the base unchanged.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public  class HttpServerConfigurator : BaseConfigurator
    {
        protected override bool Match(string unitId, UnitType unitType)
        {
            return unitType == UnitType.HttpServer;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            return new HttpServerUnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }
    }
}
