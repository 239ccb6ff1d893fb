/*
 * Provides configurators for node and domain units. Each one matches a single unit type, wraps
 * every unit it transforms in that type's descriptor, and declares which child unit types it can
 * create. NodeConfigurator sends a fixed set of module types to dedicated or template factories.
 * DomainConfigurator accepts Node as its only factory type and inherits factory creation from the
 * base.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Config;
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    /// <summary>
    /// Class manages transforming of specific unit configuration
    /// </summary>
    public class NodeConfigurator : BaseConfigurator
    {
        /// <summary>
        /// These six types are the ones AcceptFactory reports as creatable under a node.
        /// </summary>
        private readonly IEnumerable<UnitType> _templateFactoryUnits = new[] { UnitType.AudioMonitor, UnitType.EmailModule, UnitType.MMExportAgent, 
            UnitType.RealtimeRecognizerExternal, UnitType.Plugin, UnitType.Script };

        public override bool AcceptFactory(UnitType factoryType)
        {
            // Membership is a plain lookup in the fixed list, so any other type is rejected.
            return _templateFactoryUnits.Contains(factoryType);
        }

        protected override bool Match(string unitId, UnitType unitType)
        {
            return unitType == UnitType.Node;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            // The descriptor is always a node descriptor; nothing about the unit is inspected.
            return new NodeUnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }

        protected override IUnitFactory TransformFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            if (configUnit == null)
                return null;

            if ((UnitType)configUnit.Type == UnitType.RealtimeRecognizerExternal)
                return new RealtimeRecognizerExternalUnitFactory(configUnit);

            if ((UnitType)configUnit.Type == UnitType.Plugin)
                return new PluginUnitFactory(configUnit);

            if ((UnitType)configUnit.Type == UnitType.Script)
                return new ScriptUnitFactory(configUnit);

            // Every type without a dedicated factory, for example AudioMonitor, EmailModule or
            // MMExportAgent, is built by the generic template factory.
            return new TemplateUnitFactory(configUnit);
        }
    }

    /// <summary>
    /// Class manages transforming of specific unit configuration
    /// </summary>
    public class DomainConfigurator : BaseConfigurator
    {
        /// <summary>
        /// This class does not override TransformFactory, so the Node factory it accepts comes from
        /// the base implementation.
        /// </summary>
        public override bool AcceptFactory(UnitType factoryType)
        {
            return factoryType == UnitType.Node;
        }

        protected override bool Match(string unitId, UnitType unitType)
        {
            return unitType == UnitType.Domain;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            // Every unit this configurator transforms becomes a domain descriptor, whatever its
            // contents.
            return new DomainUnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }
    }
}
