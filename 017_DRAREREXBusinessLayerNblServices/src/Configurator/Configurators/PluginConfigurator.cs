/*
 * Configures Plugin units using a root container supplied once at construction. Every descriptor
 * built by Transform is extended with a dynamic properties builder and a device additional data
 * builder, and both share that same root. Plugin is the only type matched and the only factory
 * type accepted. A Plugin config unit becomes a DiscoveredDeviceUnitFactory, and the parent is not
 * required for it.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public class PluginConfigurator : BaseConfigurator
    {
        /// <summary>
        /// Kept for the lifetime of the configurator and passed to new builders on each Transform
        /// call.
        /// </summary>
        private readonly IRootContainer _root;

        public PluginConfigurator(IRootContainer root)
        {
            _root = root;
        }

        protected override bool Match(string unitId, UnitType unitType)
        {
            return unitType == UnitType.Plugin;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            var descriptor = new UnitTypeDescriptor(configUnit, domain, displayMode, parent);
            descriptor.Extend(
                new DynamicPropertiesBuilder(_root),
                new DeviceAdditionalDataBuilder(_root));
            return descriptor;
        }

        public override bool AcceptFactory(UnitType factoryType)
        {
            return factoryType == UnitType.Plugin;
        }

        protected override IUnitFactory TransformFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            // A null config unit gives no factory. The parent is not checked, so a null parent
            // still reaches the base call for non-Plugin types.
            if(configUnit == null)
                return null;

            if ((UnitType)configUnit.Type == UnitType.Plugin)
            {
                return new DiscoveredDeviceUnitFactory(configUnit);
            }
            return base.TransformFactory(configUnit, parent);
        }
    }
}
