/*
 * A type converter that turns any value into an empty string and reports that it cannot convert to
 * or from string. A property grid using it therefore shows no text and offers no typed entry, and
 * every other type is left to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class HsvColorTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The value is ignored, so every value converts to the same empty text.
            if (destinationType == typeof(string))
            {
                return string.Empty;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return false;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return false;
            }

            return base.CanConvertTo(context, destinationType);
        }
    }
}
