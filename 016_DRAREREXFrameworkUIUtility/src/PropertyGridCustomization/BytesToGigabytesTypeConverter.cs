/*
 * Formats a ulong byte count as gigabyte text for a property grid, and parses typed gigabyte text
 * back into bytes, with UnitsConverter doing both conversions. Any other value or target type is
 * passed to the Int64Converter base.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public class BytesToGigabytesTypeConverter : Int64Converter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is ulong)
            {
                var bytes = (ulong)value;
                var gigabytes = UnitsConverter.ConvertBytesToGigabytes(bytes);
                // Values that round to zero at two decimals use "F0", so 0.004 shows as "0" and
                // not "0.00". Both formats, and the parse below, use the current culture rather
                // than the culture argument.
                if (Math.Round(gigabytes, 2) != 0 )
                {
                    return gigabytes.ToString("F2");
                }

                return gigabytes.ToString("F0");
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string gigabytes)
            {
                gigabytes = gigabytes.Trim();
                return UnitsConverter.ConvertGigabytesToBytes(
                    double.Parse(gigabytes, NumberStyles.Float,
                        CultureInfo.CurrentCulture.GetFormat(typeof(NumberFormatInfo)) as NumberFormatInfo));
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
