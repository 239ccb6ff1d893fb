/*
 * Configures Script units. Match and AcceptFactory both accept only Script. Transform returns a
 * plain UnitTypeDescriptor without extenders. TransformFactory returns a ScriptUnitFactory for
 * Script config units, returns null for a null config unit, and otherwise defers to the base,
 * which it only reaches for types other than Script.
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
    public class ScriptConfigurator : BaseConfigurator
    {
        public override bool AcceptFactory(UnitType factoryType)
        {
            return factoryType == UnitType.Script;
        }

        protected override bool Match(string unitId, UnitType unitType)
        {
            return unitType == UnitType.Script;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            return new UnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }

        protected override IUnitFactory TransformFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            // The parent may be null here; it is passed on to the base unchanged.
            if (configUnit == null)
                return null;

            if ((UnitType)configUnit.Type == UnitType.Script)
            {
                return new ScriptUnitFactory(configUnit);
            }
            return base.TransformFactory(configUnit, parent);
        }
    }
}
