/*
 * A factory that builds a new configuration Unit for a global tracker from a display name. Create
 * hands the base CreateUnitWithProperties a callback that fills in property values. The callback
 * sets DisplayName to the given name. It sets DetectorTypeName to the first item of that
 * property's enum constraint, when there is one. It leaves every other property at whatever value
 * it already has.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class GlobalTrackerUnitFactory : BaseUnitFactory, ITemplateUnitTypeFactory
    {
        public GlobalTrackerUnitFactory(IConfigUnit configUnit)
            : base(configUnit)
        {
        }

        public Unit Create(string displayName)
        {
            return CreateUnitWithProperties((property, unitProperty) =>
            {
                if ((DRAREREX.Framework.UI.Utility.PropertyName)property.Id == DRAREREX.Framework.UI.Utility.PropertyName.DisplayName)
                {
                    unitProperty.Value = displayName;
                }
                else if((DRAREREX.Framework.UI.Utility.PropertyName)property.Id == DRAREREX.Framework.UI.Utility.PropertyName.DetectorTypeName)
                {
                    // If EnumConstraint is null, the null-conditional comparison is false, so the
                    // detector type stays unset instead of throwing. An empty item list is also
                    // skipped.
                    if(property.EnumConstraint?.Items.Count > 0)
                        unitProperty.Value = property.EnumConstraint.Items[0].Value;
                }

                // The callback returns true for every property, whether or not it changed the
                // value.
                return true;
            });
        }
    }
}
