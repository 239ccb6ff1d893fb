/*
 * Wraps a property with a MapAccess value for the property grid and blocks resetting it; the empty
 * ResetValue goes with CanResetValue returning false.
 */
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
    public class MapAccessPropertyDescriptor : ValuePropertyDescriptor
    {
        public MapAccessPropertyDescriptor(PropertyDescriptor property, MapAccess mapAccess, bool isReadOnly)
            : base(property, mapAccess, isReadOnly)
        {
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }
    }
}
