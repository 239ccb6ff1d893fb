/*
 * Shows one macro permission mode as a single property-grid entry of type ResetAccess, whose value
 * is the mode's MacroModeTypeDescriptor. The grid displays the entry through a
 * MacroAccessTypeConverter built around this descriptor. It writes through SetValue, which sets
 * the mode and, for NoAccess, lowers the macros under it. The descriptor owns the mode descriptor
 * and disposes it.
 */
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class MacroModePropertyDescriptor : PropertyDescriptor, IMacroModePropertyDescriptor
    {
        private readonly MacroModeTypeDescriptor _modeTypeDescriptor;
        private MacroAccessTypeConverter _converter;

        /// <summary>
        /// The base constructor gets no attributes. The array set here supplies the display name,
        /// the description and the macro permissions category.
        /// </summary>
        public MacroModePropertyDescriptor(string name, string displayName, string description,
            MacroModeTypeDescriptor modeTypeDescriptor, bool isReadOnly) : base(name, null)
        {
            _modeTypeDescriptor = modeTypeDescriptor;
            IsReadOnly = isReadOnly;
            AttributeArray = new Attribute[]
            {
                new DisplayNameAttribute(displayName),
                new DescriptionAttribute(description),
                new CategoryAttribute(StringResources.EntityPermissions_CategoryMacroPermissions)
            };
        }

        /// <summary>
        /// The converter is created on first use and cached, so every later read returns the same
        /// instance.
        /// </summary>
        public override TypeConverter Converter => _converter ?? (_converter = new MacroAccessTypeConverter(this));

        public IBaseObjectDescriptor ModeTypeDescriptor => _modeTypeDescriptor;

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

        public override Type ComponentType => null;

        public override bool IsReadOnly { get; }

        public override Type PropertyType => typeof(ResetAccess);

        /// <summary>
        /// Returns the mode descriptor itself rather than a ResetAccess value, and ignores the
        /// component argument.
        /// </summary>
        public override object GetValue(object component)
        {
            return _modeTypeDescriptor;
        }

        /// <summary>
        /// Choosing NoAccess pushes NoAccess down to every macro in the mode, nested groups included. Other
        /// choices change only the mode value and leave the children as they are.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            // Unboxing throws if value is null or is not a ResetAccess.
            var selectedValue = (ResetAccess) value;
            _modeTypeDescriptor.Value = selectedValue;

            if (selectedValue != ResetAccess.NoAccess)
                return;

            // Visits top-level entries and goes one level into each group. Macros that sit
            // directly in the mode, or directly in a top-level group, are lowered to NoAccess.
            foreach (PropertyDescriptorWrapper wrapper in _modeTypeDescriptor.Properties)
            {
                if (wrapper.WrappedProperty is MacroGroupPropertyDescriptor groupDescriptor)
                {
                    foreach (PropertyDescriptorWrapper childWrapper in groupDescriptor.GroupTypeDescriptor.Properties)
                    {
                        // Only entries not already NoAccess are set, which avoids redundant writes
                        // through the wrapper.
                        if (childWrapper.WrappedProperty is MacroPropertyDescriptor
                                macroDescriptor &&
                            (MacroAccess) macroDescriptor.EntityPermission.Access.AccessValue != MacroAccess.NoAccess)
                        {
                            childWrapper.SetValue(null, MacroAccess.NoAccess);
                        }
                    }
                }
                else if (wrapper.WrappedProperty is MacroPropertyDescriptor mapDescriptor &&
                         (MacroAccess) mapDescriptor.EntityPermission.Access.AccessValue != MacroAccess.NoAccess)
                {
                    wrapper.SetValue(null, MacroAccess.NoAccess);
                }
            }
        }

        public void Dispose()
        {
            // Disposing this entry also disposes the mode descriptor, so that descriptor must not
            // be used elsewhere afterwards.
            _modeTypeDescriptor.Dispose();
        }
    }
}
