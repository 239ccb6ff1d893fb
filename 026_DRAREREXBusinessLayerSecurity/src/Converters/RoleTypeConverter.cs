using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Security;
using DynamicData;

namespace DRAREREX.BusinessLayer.Security.Converters
{
    /// <summary>
    /// Shows role ids (a role's supervisor, a user's roles) by the roles' names, from the roles the permissions
    /// editor holds; a name converts back to its role's id. The supervisor may be none (an empty id).
    /// </summary>
    public class RoleTypeConverter : TypeConverter
    {
        private readonly IObservableCache<IRoleTypeDescriptor, Guid> _roles;

        public RoleTypeConverter(IObservableCache<IRoleTypeDescriptor, Guid> roles)
        {
            _roles = roles;
        }

        public IEnumerable<IRoleTypeDescriptor> Roles => _roles.Items;

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string name)
            {
                return name.Length == 0 ? Guid.Empty : Roles.FirstOrDefault(role => role.Name == name)?.Sid ?? Guid.Empty;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value is Guid sid)
                {
                    return nameOf(sid);
                }

                if (value is IEnumerable<Guid> sids)
                {
                    return string.Join(", ", sids.Select(nameOf).Where(name => name.Length > 0));
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// The choices are offered for a single role (the supervisor): none first, then the roles not being removed.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return context?.PropertyDescriptor?.PropertyType == typeof(Guid);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var sids = new List<Guid> { Guid.Empty };
            sids.AddRange(Roles.Where(role => !role.IsRemoving).Select(role => role.Sid));
            return new StandardValuesCollection(sids);
        }

        private string nameOf(Guid sid)
        {
            return sid == Guid.Empty ? string.Empty : Roles.FirstOrDefault(role => role.Sid == sid)?.Name ?? string.Empty;
        }
    }
}
