/*
 * Grid row standing for a whole group of macro permissions. Its value is the
 * `MacroGroupTypeDescriptor` itself. Setting it to `ResetAccess.NoAccess` writes `NoAccess` into
 * every macro row of the group that has another value, and any other value is ignored. Reset and
 * serialization are disabled, and disposing this row disposes the group descriptor, so the row
 * owns it.
 */
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Custom <see cref="PropertyDescriptor"/> for group style representation by <see cref="MacroGroupTypeDescriptor"/>.
    /// </summary>
    public sealed class MacroGroupPropertyDescriptor : PropertyDescriptor, IDisposable
    {
        private readonly MacroGroupTypeDescriptor _groupTypeDescriptor;
        /// <summary>
        /// Created on the first `Converter` access and reused afterwards.
        /// </summary>
        private MacroGroupAccessTypeConverter _converter;

        public MacroGroupPropertyDescriptor(
            string displayName,
            MacroGroupTypeDescriptor groupTypeDescriptor,
            bool isReadOnly)
            : base(displayName, null)
        {
            // The display name doubles as the property name passed to the base, which receives no
            // attributes; they are set below.
            _groupTypeDescriptor = groupTypeDescriptor;

            IsReadOnly = isReadOnly;
            this.AttributeArray = new Attribute[]
            {
                new DisplayNameAttribute(displayName),
                new CategoryAttribute(StringResources.EntityPermissions_CategoryMacroPermissions)
            };
        }

        /// <summary>
        /// The converter is handed this descriptor, so it can reach the group through
        /// `GroupTypeDescriptor`.
        /// </summary>
        public override TypeConverter Converter => _converter ?? (_converter = new MacroGroupAccessTypeConverter(this));

        public MacroGroupTypeDescriptor GroupTypeDescriptor => _groupTypeDescriptor;

        /// <summary>
        /// Not bound to any component type; `GetValue` and `SetValue` ignore the component
        /// argument.
        /// </summary>
        public override Type ComponentType => null;

        public override bool IsReadOnly { get; }

        public override Type PropertyType => typeof(ResetAccess);

        public override object GetValue(object component)
        {
            return _groupTypeDescriptor;
        }

        public override void SetValue(object component, object value)
        {
            // Unboxing requires a `ResetAccess` value, so another type throws on the cast. Any
            // value other than `NoAccess`, such as `Unselected`, returns without changes.
            if ((ResetAccess)value != ResetAccess.NoAccess)
            {
                return;
            }

            foreach (PropertyDescriptorWrapper wrapper in _groupTypeDescriptor.Properties)
            {
                // Rows already at NoAccess are skipped, so only rows that change are written and
                // marked as edits.
                if (wrapper.WrappedProperty is MacroPropertyDescriptor descriptor && (MacroAccess)descriptor.EntityPermission.Access.AccessValue != MacroAccess.NoAccess)
                {
                    // Written through the wrapper with a null component, just as `GetValue`
                    // ignores the component.
                    wrapper.SetValue(null, MacroAccess.NoAccess);
                }
            }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public void Dispose()
        {
            // The group descriptor must not be used after this row is disposed.
            _groupTypeDescriptor.Dispose();
        }
    }
}
