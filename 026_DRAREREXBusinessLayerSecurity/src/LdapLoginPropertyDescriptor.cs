/*
 * Holds an LDAP login and DN for one user property in a property grid. Both values are stored on
 * the descriptor and are not read from the component. The wrapped property's attributes are
 * reused. The converter is bound to this descriptor so it can reach LdapLogin and LdapDn.
 */
using System;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
	internal sealed class LdapLoginPropertyDescriptor : PropertyDescriptor
	{
		public override TypeConverter Converter { get; }

		public string LdapLogin { get; private set; }

		public string LdapDn { get; private set; }

		public override Type ComponentType => typeof(DRAREREX.BusinessLayer.Contracts.Security.IUserTypeDescriptor);

		private readonly bool _readOnly;

		public override bool IsReadOnly => _readOnly;

		public override AttributeCollection Attributes => _attributes;

		private readonly AttributeCollection _attributes;

		public LdapLoginPropertyDescriptor(PropertyDescriptor property, string ldapLogin, string ldapDn, bool readOnly)
			: base(property.Name, null)
		{
			_readOnly = readOnly;
			LdapLogin = ldapLogin;
			LdapDn = ldapDn;
			_attributes = property.Attributes;
			Converter = new Converters.LdapLoginConverter(this);
		}

		public override Type PropertyType => typeof(string);

		public override bool CanResetValue(object component) => false;

		/// <summary>
		/// Only the login is shown; the DN is available only through LdapDn.
		/// </summary>
		public override object GetValue(object component) => LdapLogin;

		public override void ResetValue(object component)
		{
		}

		/// <summary>
		/// Only an LdapLoginInput is accepted: login and DN are replaced together, then listeners
		/// are notified. Any other value is ignored, and no event is raised for it.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			if (value is LdapLoginInput login)
			{
				LdapLogin = login.Login;
				LdapDn = login.Dn;
				OnValueChanged(component, EventArgs.Empty);
			}
		}

		public override bool ShouldSerializeValue(object component) => false;

		public override string ToString() => LdapLogin;
	}
}
