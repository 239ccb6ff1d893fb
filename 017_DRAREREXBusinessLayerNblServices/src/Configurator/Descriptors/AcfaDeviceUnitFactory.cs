/*
 * Creates a new unit from the configuration unit's property template, and exposes the parent
 * descriptor's type and Uid plus the internal type string read from the configuration unit. All
 * three values are captured once in the constructor and do not change afterward.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class AcfaDeviceUnitFactory : BaseUnitFactory, IAcfaDeviceUnitFactory
    {
        public AcfaDeviceUnitFactory(IConfigUnit configUnit, IUnitTypeDescriptor parentUnit) : base(configUnit)
        {
            ParentType = parentUnit.Type;
            ParentUid = parentUnit.Uid;
            InternalType = configUnit.GetPropertyValue<string>(PropertyName.InternalType);
        }

        public string ParentUid { get; }
        public UnitType ParentType { get; }
        public string InternalType { get; }

        public Unit Create()
        {
            // No custom initializer is passed, so each property keeps its template value, and any
            // property with enumeration items takes the first item along with that item's nested
            // properties.
            return CreateUnitWithProperties();
        }
    }
}
