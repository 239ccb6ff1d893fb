/*
 * Wraps an existing property descriptor with a role name and read-only flag for
 * ValuePropertyDescriptor, and turns off resetting the value.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
    public class RoleNamePropertyDescriptor : ValuePropertyDescriptor
    {
        public RoleNamePropertyDescriptor(PropertyDescriptor property, string roleName, bool isReadOnly)
            : base(property, roleName, isReadOnly) { }

        /// <summary>
        /// Returns false whatever the wrapped descriptor allows, so ResetValue does nothing.
        /// </summary>
        public override bool CanResetValue(Object component) => false;

        public override void ResetValue(Object component) { }
    }
}
