/*
 * Decides which configuration units belong to ACFA and builds their descriptors and factories.
 * Match accepts the ACFA type outright, rejects Detector and VisualElement, and for any other type
 * parses the uid to read its object type. Transform picks an ACFA, ACFA-device or generic
 * descriptor by type, and TransformFactory builds a discovered-device factory only for ACFA units.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using Norvivio.Bl.Config;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    /// <summary>
    /// Конфигуратор, обрабатывающий объекты ACFA.
    /// </summary>
    public class ACFAConfigurator : BaseConfigurator
    {
        protected override bool Match(string unitId, Contracts.Configurator.UnitType unitType)
        {
            if (unitType == UnitType.ACFA)
                return true;
            else if (unitType == UnitType.Detector || unitType == UnitType.VisualElement)
                return false;
            else
            {
                // Any other declared type is not enough to decide, so the object type parsed from
                // the uid decides instead.
                return (UnitType)ParseUid(unitId)?.ObjectType == UnitType.ACFA;
            }
        }

        public override IUnitTypeDescriptor Transform(UnitDescriptor unitDescriptor, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            var type = (UnitType)unitDescriptor.Type;
            if (type == UnitType.ACFA)
                return new ACFAUnitTypeDescriptor(unitDescriptor, domain, displayMode, parent);
            else
            if (UnitType.ACFADevices.Contains(type))
                return new ACFADeviceUnitTypeDescriptor(unitDescriptor, domain, displayMode, parent);

            else return new UnitTypeDescriptor(unitDescriptor, domain, displayMode, parent);
        }

        public override bool AcceptFactory(UnitType factoryType)
        {
            return factoryType == UnitType.ACFA;
        }

        public override IUnitFactory TransformFactory(UnitDescriptor factoryUnit, string domain, IUnitTypeDescriptor parent)
        {
            // A null unit yields a null factory instead of an exception.
            if (factoryUnit == null)
                return null;

            var type = (UnitType)factoryUnit.Type;

            // Non-ACFA units are passed to the base implementation, so the discovered-device
            // factory is built only for ACFA.
            if (type != UnitType.ACFA)
                return base.TransformFactory(factoryUnit, domain, parent);

            var result = new DiscoveredDeviceUnitFactory(factoryUnit, domain);
            
            return result;
        }
    }
}
