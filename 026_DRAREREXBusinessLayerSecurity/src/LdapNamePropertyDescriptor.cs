/*
 * Exposes one LDAP server's Name as an editable property grid row. It reads from and writes to the
 * wrapped server object and ignores the component argument.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using System;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Свойство, описывающее Ldap-сервер
    /// </summary>
    public class LdapNamePropertyDescriptor : PropertyDescriptor
    {
        private readonly ILdap _ldap;

        public LdapNamePropertyDescriptor(ILdap ldap) : base("Name", null)
        {
            // The wrapped server is required; Guard rejects null here.
            _ldap = Guard.ArgumentNotNull(ldap, "ldap");
        }

        /// <summary>
        /// Returning false keeps the name from being marked as changed or bold in the grid.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return _ldap.Name;
        }

        public override void SetValue(object component, object value)
        {
            // A null value throws before this check. Empty or whitespace-only names are rejected,
            // but a name with spaces around it is stored untrimmed. The write needs the wrapped
            // object to be the concrete Ldap class.
            if (string.IsNullOrEmpty(((String)value).Trim()))
            {
                throw new Exception("incorrect name");
            }
            ((Ldap)_ldap).Name = (String)value;
        }

        public override void ResetValue(object component)
        {
        }

        #region Overrides of PropertyDescriptor

        /// <summary>
        /// Тип значения свойства
        /// </summary>
        public override Type PropertyType
        {
            // The type comes from the current Name at run time, so a null Name throws here.
            get { return _ldap.Name.GetType(); }
        }

        public override Type ComponentType
        {
            get { return typeof(ILdap); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        #endregion
    }
}
