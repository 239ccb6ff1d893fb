using System;
using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.BusinessLayer.Security.Converters
{
    /// <summary>
    /// Shows the password of its row masked, one asterisk a character; the text is not typed in the grid (the
    /// password editor changes it).
    /// </summary>
    public class PasswordConverter : TypeConverter
    {
        private readonly PasswordPropertyDescriptor _descriptor;

        public PasswordConverter(PasswordPropertyDescriptor descriptor)
        {
            _descriptor = descriptor;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return new PasswordInput(_descriptor.Password).ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
