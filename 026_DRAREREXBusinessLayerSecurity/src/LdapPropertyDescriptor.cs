/*
 * Exposes an ILdap value as a property, passing the property, the value and the read-only flag to
 * the base. Converter returns the supplied LdapTypeConverter, which is fixed at construction.
 */
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    public class LdapPropertyDescriptor : ValuePropertyDescriptor
    {
        public LdapPropertyDescriptor(PropertyDescriptor property, ILdap ldap, bool isReadOnly, LdapTypeConverter ldapTypeConverter)
            : base(property, ldap, isReadOnly)
        {
            Converter = ldapTypeConverter;
        }

        #region Overrides of BindedPropertyDescriptor

        public override TypeConverter Converter { get; }

        #endregion
    }
}
