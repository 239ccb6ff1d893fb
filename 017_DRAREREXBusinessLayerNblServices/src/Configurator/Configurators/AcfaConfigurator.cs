/*
 * Routes Acfa units and the unit types in UnitType.AcfaDevices to their own descriptors and unit
 * factories, and hands every other type to the base configurator. Match accepts by declared type
 * first and only falls back to parsing the unit id when the type is inconclusive.
 * GetUnitFactoriesAsync sends Acfa device types that have a parent through the batch path against
 * the domain's root. That root is obtained from the service locator. TransformFactory then turns
 * each resulting config unit into a factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public class AcfaConfigurator : BaseConfigurator
    {
        protected override bool Match(string unitId, UnitType unitType)
        {
            if (unitType == UnitType.Acfa) return true;
            // Detector and VisualElement are rejected outright, so their ids are never parsed,
            // even if they would resolve to Acfa.
            if (unitType == UnitType.Detector || unitType == UnitType.VisualElement) return false;

            return (UnitType)ParseUid(unitId)?.ObjectType == UnitType.Acfa;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            if ((UnitType)configUnit.Type == UnitType.Acfa)
            {
                return new AcfaUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            }

            if (UnitType.AcfaDevices.Contains((UnitType)configUnit.Type))
            {
                return new AcfaDeviceUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            }

            return new UnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }

        public override bool AcceptFactory(UnitType factoryType)
        {
            return factoryType == UnitType.Acfa || UnitType.AcfaDevices.Contains(factoryType);
        }

        public override async Task<IList<IUnitFactory>> GetUnitFactoriesAsync(UnitType unitType, string domain, IUnitTypeDescriptor parent, CancellationToken token = default)
        {
            // The batch path needs both a parent and a root for the domain; if either is missing,
            // the base lookup runs instead. The parent's Uid is queried for just the one requested
            // type.
            if (UnitType.AcfaDevices.Contains(unitType) && parent != null)
            {
                var root = Framework.Utility.DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().RootCollection.GetRoot(domain);
                if (root != null)
                {
                    return await BatchGetUnitFactoriesAsync(parent.Uid, new[] { unitType }, false, parent, root, token).ConfigureAwait(false);
                }
            }

            return await base.GetUnitFactoriesAsync(unitType, domain, parent, token).ConfigureAwait(false);
        }

        protected override IUnitFactory TransformFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            if (configUnit == null)
                return null;

            // The Acfa unit itself yields a DiscoveredDeviceUnitFactory. Its device types get an
            // AcfaDeviceUnitFactory bound to the parent.
            if ((UnitType)configUnit.Type == UnitType.Acfa)
            {
                return new DiscoveredDeviceUnitFactory(configUnit);
            }
            if (UnitType.AcfaDevices.Contains((UnitType)configUnit.Type))
            {
                return new AcfaDeviceUnitFactory(configUnit, parent);
            }

            return base.TransformFactory(configUnit, parent);
        }
    }
}
