using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// EnumConverter using DisplayName attributes of enum members.
    /// Changes valid Enum DisplayNames from PropertyGrid and converts it back to Enum type.
    /// </summary>
    public class LocalizableEnumTypeConverter : EnumConverter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="type"></param>
        public LocalizableEnumTypeConverter(Type type) : base(type)
        {
        }

        /// <summary>
        /// Checks ability to convert from EnumType to string.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) => destType == typeof(string);

        /// <summary>
        /// Converts EnumType to string type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // A null value falls through to the base converter, so conversion of null keeps the
            // framework's default behaviour.
            if (value == null)
            {
                return base.ConvertTo(context, culture, null, destType);
            }
            // Only real enum types are looked up by member attributes. Any failure while reading
            // them falls back to ToString below.
            if (EnumType.BaseType == typeof(Enum))
            {
                try
                {
                    // Enum.GetName returns null for a value that matches no single member, such as
                    // combined flags. GetField then throws, and the catch sends the value to
                    // ToString.
                    if (Attribute.GetCustomAttribute(EnumType.GetField(Enum.GetName(EnumType, value)), typeof(DisplayNameAttribute)) is DisplayNameAttribute displayNameAttribute)
                    {
                        return displayNameAttribute.DisplayName;
                    }
                }
                catch (Exception)
                {
                    //ignored
                }
            }
            // This is used for members without a DisplayName attribute and for values no member
            // name matches.
            return value.ToString();
        }

        /// <summary>
        /// Checks ability to convert from string to EnumType.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="srcType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType) => srcType == typeof(string);

        /// <summary>
        /// Converts string from PropertyGrid values to special enumeration type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
            {
                return base.ConvertFrom(context, culture, null);
            }
            var destination = value.ToString();
            // Display names are matched first, so text shown in the grid converts back to its
            // member. With duplicate display names, the first field declared wins.
            foreach (var enumMember in EnumType.GetFields())
            {
                if (Attribute.GetCustomAttribute(enumMember, typeof(DisplayNameAttribute)) is DisplayNameAttribute displayNameAttribute && destination == displayNameAttribute.DisplayName)
                {
                    return Enum.Parse(EnumType, enumMember.Name);
                }
            }
            // When no display name matches, the text is parsed as a member name or number. Unknown
            // text throws from Enum.Parse.
            return Enum.Parse(EnumType, destination);
        }

        /// <summary>
        /// Gets StandardValues from EnumType.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(Enum.GetValues(EnumType));
    }
}
