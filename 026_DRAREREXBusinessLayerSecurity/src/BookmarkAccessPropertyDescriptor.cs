/*
 * Wraps a property together with a BookmarkAccess value for the property grid. Reset is disabled,
 * so the value can only be edited or shown read-only.
 */
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
    public class BookmarkAccessPropertyDescriptor : ValuePropertyDescriptor
    {
        public BookmarkAccessPropertyDescriptor(PropertyDescriptor property, BookmarkAccess bookmarkAccess, bool isReadOnly)
            : base(property, bookmarkAccess, isReadOnly)
        {
        }

        /// <summary>
        /// With false here, the grid offers no reset, which matches the ResetValue that does
        /// nothing.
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
