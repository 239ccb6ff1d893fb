using System;
using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.BusinessLayer.Security.Converters
{
    /// <summary>
    /// Shows the directory login of its row; the text is not typed in the grid (the login editor picks a login and
    /// its distinguished name together).
    /// </summary>
    internal class LdapLoginConverter : TypeConverter
    {
        private readonly LdapLoginPropertyDescriptor _descriptor;

        public LdapLoginConverter(LdapLoginPropertyDescriptor descriptor)
        {
            _descriptor = descriptor;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return _descriptor.LdapLogin ?? string.Empty;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
