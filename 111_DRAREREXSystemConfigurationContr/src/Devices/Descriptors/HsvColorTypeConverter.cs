/*
 * Keeps text out of HSV color properties. Conversion to a string yields an empty string, and
 * string conversion is reported as unsupported in both directions, so the value cannot be entered
 * or shown as text. No list of standard values is offered. Conversions to or from other types go
 * to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class HsvColorTypeConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            if (destinationType == typeof (string))
            {
                return String.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof (string))
            {
                return false;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof (string))
            {
                return false;
            }
            return base.CanConvertTo(context, destinationType);
        }
    }
}
