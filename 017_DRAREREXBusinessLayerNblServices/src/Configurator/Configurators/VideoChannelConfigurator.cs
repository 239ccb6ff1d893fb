/*
 * Matches both VideoChannel and PrivacyMask units but accepts only PrivacyMask as a factory type.
 * PrivacyMask units get their own descriptor, while video channels use the generic one. A
 * PrivacyMaskUnitFactory is produced only when the parent descriptor is a VideoChannel. A missing
 * config unit or parent yields null, and a mask under any other parent type falls back to the
 * base.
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
    public class VideoChannelConfigurator : BaseConfigurator
    {
        protected override bool Match(string unitId, UnitType unitType)
        {
            return unitType == UnitType.VideoChannel || unitType == UnitType.PrivacyMask;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            if ((UnitType)configUnit.Type == UnitType.PrivacyMask)
            {
                return new PrivacyMaskUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            }

            return new UnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }
        public override bool AcceptFactory(UnitType factoryType)
        {
            return factoryType == UnitType.PrivacyMask;
        }

        protected override IUnitFactory TransformFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            if (configUnit == null || parent == null)
                return null;

            // Both conditions must hold; for example, a PrivacyMask whose parent is itself a
            // PrivacyMask goes to the base instead.
            if((UnitType)configUnit.Type == UnitType.PrivacyMask && parent.Type == UnitType.VideoChannel)
            {
                return new PrivacyMaskUnitFactory(configUnit);
            }

            return base.TransformFactory(configUnit, parent);
        }
    }
}
