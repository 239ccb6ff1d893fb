/*
 * A unit type descriptor for a global tracker source unit. It exposes the unit's Source setting as
 * a read-only string fetched through the base GetPropertyValue. Its LoadPropertyNames override
 * returns a new one-element array holding only the Source property name.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Protocols;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class GlobalTrackerSourceUnitTypeDescriptor : UnitTypeDescriptor, IGlobalTrackerSourceUnitTypeDescriptor
    {
        public GlobalTrackerSourceUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent) : base(configUnit, domain, displayMode, parent)
        {
        }

        public string Source
        {
            get
            {
                return GetPropertyValue<string>(DRAREREX.Framework.UI.Utility.PropertyName.Source);
            }
        }

        protected override string[] LoadPropertyNames
        {
            get { return new string[] { DRAREREX.Framework.UI.Utility.PropertyName.Source }; }
        }
    }
}
