using System;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    /// <summary>
    /// Shows a security object (an LDAP server, ...) in the property grid by its name.
    /// </summary>
    public class SecurityObjectTypeConverter<T> : TypeConverter where T : INamedComponent
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return destinationType == typeof(string) && value is T securityObject
                ? securityObject.Name
                : base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
