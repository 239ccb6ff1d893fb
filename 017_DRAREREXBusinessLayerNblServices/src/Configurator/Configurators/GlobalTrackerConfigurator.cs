/*
 * Configures GlobalTracker and GlobalTrackerSource units. Match delegates to AcceptFactory, so one
 * list decides both which units this configurator claims and which factory types it accepts.
 * Transform gives sources their own descriptor and every other type the tracker descriptor.
 * TransformFactory builds a dedicated factory only for GlobalTracker and defers sources to the
 * base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public class GlobalTrackerConfigurator : BaseConfigurator
    {
        /// <summary>
        /// Shared by Match and AcceptFactory; adding a type here changes both at once.
        /// </summary>
        private readonly IEnumerable<UnitType> _templateFactoryUnits = new UnitType[] {
            UnitType.GlobalTracker,
            UnitType.GlobalTrackerSource
        };

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            if ((UnitType)configUnit.Type == UnitType.GlobalTrackerSource)
            {
                return new GlobalTrackerSourceUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            }

            return new GlobalTrackerUnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }

        protected override bool Match(string unitId, UnitType unitType) => AcceptFactory(unitType);

        protected override IUnitFactory TransformFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            // Unlike most configurators here, a missing parent also yields no factory, even for
            // GlobalTracker.
            if (configUnit == null || parent == null)
                return null;

            if ((UnitType)configUnit.Type == UnitType.GlobalTracker)
            {
                return new GlobalTrackerUnitFactory(configUnit);
            }

            return base.TransformFactory(configUnit, parent);
        }

        public override bool AcceptFactory(UnitType factoryType) => _templateFactoryUnits.Contains(factoryType);
    }
}
