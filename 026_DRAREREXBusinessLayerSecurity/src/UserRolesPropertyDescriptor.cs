/*
 * Exposes a read-only collection of role Guids as a property. The base receives the property, the
 * collection and the read-only flag, and Converter returns the RoleTypeConverter that was given at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>Дескриптор коллекции ролей</summary>
    public class UserRolesPropertyDescriptor : ValuePropertyDescriptor
    {
        public UserRolesPropertyDescriptor(PropertyDescriptor property, IReadOnlyCollection<Guid> roles, bool isReadOnly, RoleTypeConverter roleTypeConverter)
            : base(property, roles, isReadOnly)
        {
            Converter = roleTypeConverter;
        }

        #region Overrides of BindedPropertyDescriptor

        public override TypeConverter Converter { get; }

        #endregion
    }
}
