using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Security;
using System.Linq;
using Norvivio.Bl.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Equality is by Name only, ignoring case, so two servers with different settings but the same
	/// name compare equal.
	/// </summary>
	[Serializable]
	public sealed class Ldap : Contracts.SerializableObject, ILdap, IEquatable<Ldap>
	{
		/// <summary>
		/// Ldap Name
		/// </summary>
		private string _name;

		/// <summary>
		/// Gets or sets Name.
		/// </summary>
		public string Name
		{
			get => _name;
			// Rejects null names; the constructors assign _name directly and skip this check.
			internal set => _name = Guard.ArgumentNotNull(value, nameof(value));
		}

		/// <summary>
		/// Default ldap search filter.
		/// </summary>
		private const string DEFAULT_LDAP_SEARCH_FILTER = "(objectClass=person)";

		/// <summary>
		/// Default group search filter
		/// </summary>
		private const string DEFAULT_LDAP_GROUP_SEARCH_FILTER = "(objectClass=group)";

		/// <summary>
		/// Default ldap login attribute.
		/// </summary>
		private const string DEFAULT_LDAP_LOGIN_ATTRIBUTE = "cn";

		/// <summary>
		/// Default ldap dn attribute.
		/// </summary>
		private const string DEFAULT_LDAP_DN_ATTRIBUTE = "entrydn";

		/// <summary>
		/// Default ldap port.
		/// </summary>
		private const int DEFAULT_PORT = 636;



		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		/// <param name="other">The object to compare with the current object. </param><filterpriority>2</filterpriority>
		public override bool Equals(object other) => other is Ldap ldap && Equals(ldap);

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		public override int GetHashCode() => _name == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(_name);

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		/// <param name="other">The object to compare with the current object. </param>
		public bool Equals(Ldap other) => other != null && string.Equals(other.Name, _name, StringComparison.InvariantCultureIgnoreCase);

		/// <summary>
		/// New server starts with placeholder connection values and SSL on the default port 636;
		/// SearchMode is left at its default.
		/// </summary>
		public Ldap(Guid sid, string name)
		{
			_name = name;
			Sid = sid;
			Port = DEFAULT_PORT;
			SearchFilter = DEFAULT_LDAP_SEARCH_FILTER;
			GroupSearchFilter = DEFAULT_LDAP_GROUP_SEARCH_FILTER;
			UserNameAttribute = DEFAULT_LDAP_LOGIN_ATTRIBUTE;
			DnAttribute = DEFAULT_LDAP_DN_ATTRIBUTE;
			RolesAssignmentsForNewUsers = Array.Empty<Guid>();
			Groups = Array.Empty<LDAPServer.Types.Group>();
			ServerName = "ldap.directory.example";
			BaseDn = "ou=Address,dc=company,dc=domain";
			Login = "uid=your.login,ou=Users,dc=company,dc=domain";
			Password = "admin";
			UseSsl = true;
		}

		/// <summary>
		/// Copies a server message; the index is turned into the Sid and role indexes into Guids,
		/// and Groups becomes a new list.
		/// </summary>
		public Ldap(LDAPServer ldapInfo)
		{
			_name = ldapInfo.FriendlyName;
			Sid = ldapInfo.Index.ToGuid();
			ServerName = ldapInfo.ServerName;
			Port = ldapInfo.Port;
			BaseDn = ldapInfo.BaseDn;
			Login = ldapInfo.Login;
			Password = ldapInfo.Password;
			UseSsl = ldapInfo.UseSsl;
			SearchFilter = ldapInfo.SearchFilter;
			GroupSearchFilter = ldapInfo.GroupSearchFilter;
			SearchMode = ldapInfo.SearchMode;
			UserNameAttribute = ldapInfo.UsernameAttribute;
			DnAttribute = ldapInfo.DnAttribute;
			RolesAssignmentsForNewUsers = ldapInfo.RolesAssignmentsForNewUsers.Select(x => x.ToGuid()).ToArray();
			Groups = ldapInfo.Groups.ToList();
		}

		/// <summary>
		/// Copies field by field; the roles array and Groups list are shared with the source, not
		/// duplicated, so editing the clone's Groups changes the original.
		/// </summary>
		private Ldap(Ldap ldap)
		{
			_name = ldap.Name;
			Sid = ldap.Sid;
			ServerName = ldap.ServerName;
			Port = ldap.Port;
			BaseDn = ldap.BaseDn;
			Login = ldap.Login;
			Password = ldap.Password;
			UseSsl = ldap.UseSsl;
			SearchFilter = ldap.SearchFilter;
			GroupSearchFilter = ldap.GroupSearchFilter;
			SearchMode = ldap.SearchMode;
			UserNameAttribute = ldap.UserNameAttribute;
			DnAttribute = ldap.DnAttribute;
			RolesAssignmentsForNewUsers = ldap.RolesAssignmentsForNewUsers;
			Groups = ldap.Groups;
		}

		[Browsable(false)]
		public Guid Sid { get; set; }

		[Browsable(false)]
		public string Uid => Sid.ToString();

		public string ServerName { get; set; }

		public int Port { get; set; }

		public string BaseDn { get; set; }

		public string Login { get; set; }

		public string Password { get; set; }

		public bool UseSsl { get; set; }

		public LDAPServer.Types.SearchMode SearchMode { get; set; }

		public string SearchFilter { get; set; }

		public string GroupSearchFilter { get; set; }

		public string UserNameAttribute { get; set; }

		public string DnAttribute { get; set; }

		public IReadOnlyCollection<Guid> RolesAssignmentsForNewUsers { get; set; }

		public IList<LDAPServer.Types.Group> Groups { get; set; }

		public override string ToString() => _name;

		public ILdap Clone() => new Ldap(this);
	}
}
