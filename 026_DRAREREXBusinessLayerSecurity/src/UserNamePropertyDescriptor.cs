using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Shows a user name in the user's property grid.
    /// </summary>
    public class UserNamePropertyDescriptor : ValuePropertyDescriptor
    {
        public UserNamePropertyDescriptor(PropertyDescriptor property, string userName, bool isReadOnly)
            : base(property, userName, isReadOnly) { }
    }
}
