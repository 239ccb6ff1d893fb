/*
 * Shows an entity permission's access value in a property grid. When the permission's own value is
 * 0 and its inherited value differs, the inherited text follows in parentheses. ConvertFrom
 * removes that suffix again before parsing. The standard values are every member of the
 * permission's access enum, and child properties are shown only when the entity descriptor has
 * children.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Описывает отображение правил доступа в PropertyGrid
    /// </summary>
    public class EntityPermissionEnumConverter : LocalizableEnumTypeConverter
    {
        #region Fields

        static readonly Type _baseEntityTypeDescriptor = typeof(BaseEntityTypeDescriptor);

        #endregion

        private readonly EntityAccessPropertyDescriptor _property;

        public EntityPermissionEnumConverter(EntityAccessPropertyDescriptor property)
            : base(property.PropertyType)
        {
            _property = property;
        }

        /// <summary>
        /// Also accepts any type whose direct base type is BaseEntityTypeDescriptor. Deeper
        /// subclasses fall through to the base check.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            // <см. описание BaseEntityTypeDescriptor 1.>
            return srcType.BaseType == _baseEntityTypeDescriptor
                || base.CanConvertFrom(context, srcType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            string displayText = "";

            try
            {
                // A value that is not of the access enum type, such as a descriptor object, is
                // replaced by the permission's current access value before it is formatted.
                if(value.GetType() != _property.EntityPermission.Access.AccessType)
                    value = _property.EntityPermission.Access.AccessValue;

                displayText = (string)base.ConvertTo(context, culture, value, destType);

                // Example: own value 0 and inherited value 2 gives something like "Default(Read)".
                // If the inherited value is also 0, no suffix is added.
                if (_property.EntityPermission.InheritedAccess != null
                    && (int)value == 0
                    && !Equals(value, _property.EntityPermission.InheritedAccess.AccessValue))
                {
                    string localizedInheritedValue =
                        (string)base.ConvertTo(context, culture, _property.EntityPermission.InheritedAccess.AccessValue,
                            destType);
                    displayText += string.Format("({0})", localizedInheritedValue);
                }
            }
            catch (Exception e)
            {
                // Any failure is logged, and the text built up to that point is returned, possibly
                // an empty string.
                Log.Error(e, "");
            }

            return displayText;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string valueName = value.ToString();
            // Only a '(' after the first character cuts the text. "Read(Full)" becomes "Read",
            // while "(x)" is passed on whole.
            var index = valueName.IndexOf('(');
            if (index > 0)
            {
                valueName = valueName.Substring(0, index);
            }
            
            return base.ConvertFrom(context, culture, valueName);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Enum.GetValues(_property.EntityPermission.Access.AccessType));
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // A null entity type descriptor means no expandable children.
            return _property.EntityTypeDescriptor?.HasChildren ?? false;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,
            Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }
}
