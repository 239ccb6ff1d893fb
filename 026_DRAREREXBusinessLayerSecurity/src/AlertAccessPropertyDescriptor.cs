/*
 * Keeps alert access values in a property grid from being reset: it wraps a property with an
 * AlertAccess value and turns reset off.
 */
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
    public class AlertAccessPropertyDescriptor : ValuePropertyDescriptor
    {
        public AlertAccessPropertyDescriptor(PropertyDescriptor property, AlertAccess alertAccess, bool isReadOnly) : base(property, alertAccess, isReadOnly)
        {
        }

        /// <summary>
        /// Returning false hides the grid's reset command, so the empty ResetValue below is never
        /// needed.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }
    }
}
