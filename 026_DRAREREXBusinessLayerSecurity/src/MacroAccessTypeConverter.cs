/*
 * Formats macro access values for a property grid and always lets the row expand into the value's
 * own properties.
 */
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Описывает отображение прав доступа к макросам в PropertyGrid
    /// </summary>
    public class MacroAccessTypeConverter : LocalizableEnumTypeConverter
    {
        public MacroAccessTypeConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // A MacroModeTypeDescriptor is swapped for its Value. MacroAccess, ResetAccess and any
            // other value reach the base formatter as they are.
            var convertingValue = value is MacroAccess ? ((MacroAccess)value)
                : value is ResetAccess ? ((ResetAccess)value)
                : value is MacroModeTypeDescriptor ? ((MacroModeTypeDescriptor)value).Value
                : value;

            return base.ConvertTo(context, culture, convertingValue, destType);
        }

        #region Overrides of TypeConverter

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes);
        }

        /// <summary>
        /// True for every context, so the grid shows the value's TypeDescriptor properties even
        /// when they are empty.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        #endregion
    }
}
