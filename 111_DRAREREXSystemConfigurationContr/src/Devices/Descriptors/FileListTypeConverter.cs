/*
 * Shows a string array as one semicolon-separated string, so ["a", "b"] becomes "a;b". Any value
 * that is not a string array goes to the ordinary StringConverter.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using global::System;
    using global::System.Collections;
    using global::System.ComponentModel;
    using global::System.Globalization;
    using global::System.Linq;

    public class FileListTypeConverter : StringConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var stringArray = value as string[];
            if (stringArray == null)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Aggregate without a seed throws on an empty sequence, so an empty array is returned
            // as an empty string before that call.
            if (stringArray.Length == 0)
            {
                return string.Empty;
            }

            return stringArray.Cast<string>().Aggregate((i, j) => i + ";" + j);
        }
    }
}
