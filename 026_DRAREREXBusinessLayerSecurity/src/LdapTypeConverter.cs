/*
 * Converts between text and LDAP entries for property grid rows, choosing by the name of the
 * property in the context. The Ldap row gets a fixed drop-down of the servers held in the
 * observable cache, headed by a null entry. The LdapLogin row passes strings through. Other rows
 * use the base converter.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DynamicData;

namespace DRAREREX.BusinessLayer.Security
{
    public class LdapTypeConverter : TypeConverter
    {
        private readonly IObservableCache<ILdapTypeDescriptor, Guid> _ldaps;

        public LdapTypeConverter(IObservableCache<ILdapTypeDescriptor, Guid> ldaps)
        {
            _ldaps = ldaps;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(String)) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Needs a context that carries a PropertyDescriptor; both are dereferenced without
            // checks.
            if (context.PropertyDescriptor.Name == PropertyName.Ldap)
            {
                var ldapName = value as string;
                if (ldapName != null)
                {
                    // An empty string stands for the null choice, meaning no server.
                    if (ldapName == string.Empty)
                    {
                        return null;
                    }

                    // The first server whose name matches exactly is returned. A name with no
                    // match gives null, the same as the empty choice.
                    return _ldaps.Items.FirstOrDefault(l => l.Name == ldapName)?.Ldap;
                }
            }
            else if (context.PropertyDescriptor.Name == PropertyName.LdapLogin)
            {
                return value as string;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context.PropertyDescriptor.Name == PropertyName.Ldap)
            {
                var ldaps = new List<ILdap>(_ldaps.Items.Select(l => l.Ldap));
                // The null at index 0 gives the list a "no server" option. Because the list is
                // exclusive, typed values outside it are not offered.
                ldaps.Insert(0, null);
                return new StandardValuesCollection(ldaps);
            }

            return base.GetStandardValues(context);
        }
    }
}
