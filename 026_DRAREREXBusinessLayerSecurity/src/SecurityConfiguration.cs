/*
 * Holds the user, role and LDAP providers together with the security policy settings, and
 * serializes each provider as a flat array. Deserialization runs in two phases. The constructor
 * only keeps the SerializationInfo, and OnDeserialization later rebuilds the providers and
 * reconnects each role and user to its owner, supervisor role, role and LDAP entry. The role
 * provider is built over the user provider, so users are created before roles in both paths.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Represents the security configuration.
	/// </summary>
	/// <remarks>
	/// This configuration is unchaingable but _mutable_. So be careful.
	/// </remarks>
	[Serializable]
	public class SecurityConfiguration : SerializableObject, ISecurityConfiguration, ISerializable, IDeserializationCallback
	{
		#region Constants

		private const string ENTRY_USERS = "users";
		private const string ENTRY_ROLES = "roles";
		private const string ENTRY_LDAPS = "ldaps";
		private const string ENTRY_SEC_POLICY = "securityPolicy";

		#endregion

		#region Fields

		private IRoleProvider _roleProvider;

		private IUserProvider _userProvider;

		private ILdapProvider _ldapProvider;

		/// <summary>
		/// Carries the stream data from the deserialization constructor to OnDeserialization; it is
		/// nulled after use.
		/// </summary>
		[NonSerialized]
		private SerializationInfo _serializationInfo;

		#endregion

		#region Constructors & Destructors

		internal SecurityConfiguration()
		{
			_userProvider = new UserProvider();
			// The role provider is given the user provider, so the user provider must exist first.
			_roleProvider = new RoleProvider(_userProvider);
			_ldapProvider = new LdapProvider();
		}

		/// <summary>
		/// Providers stay null here; they are built in OnDeserialization once the deserialized
		/// users and roles are populated.
		/// </summary>
		protected SecurityConfiguration(SerializationInfo info, StreamingContext context)
			: base(info, context, VersionCheck.UndefinedType)
		{
			_serializationInfo = info;
		}

		#endregion

		#region ISecurityConfiguration Members

		public IRoleProvider Roles
		{
			get { return _roleProvider; }
		}

		public IUserProvider Users
		{
			get { return _userProvider; }
		}

		public ILdapProvider Ldaps
		{
			get { return _ldapProvider; }
		}

		public ISecurityPolicySettings SecurityPolicy
		{
			get;
			set;
		}

		#endregion

		#region ISerializable Members

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Null after normal construction or after a first run, so further callbacks do
			// nothing.
			if (_serializationInfo != null)
			{
				var users = _serializationInfo.TryGetValue<User[]>(ENTRY_USERS);
				var roles = _serializationInfo.TryGetValue<Role[]>(ENTRY_ROLES);
				var ldaps = _serializationInfo.TryGetValue<Ldap[]>(ENTRY_LDAPS);

				_userProvider = new UserProvider(users);
				_roleProvider = new RoleProvider(_userProvider, roles);
				_ldapProvider = new LdapProvider(ldaps);
				// Falls back to a new SecurityPolicySettings when the stream has no policy entry.
				SecurityPolicy = _serializationInfo.TryGetValue<ISecurityPolicySettings>(ENTRY_SEC_POLICY, new SecurityPolicySettings());

				// Roles come from the deserialized array, while users are taken from the rebuilt
				// provider.
				foreach (Role role in roles)
				{
					role.UserProvider = _userProvider;
					role.Owner = _roleProvider;
					role.ResolveAndSetSupervisorRole(_roleProvider);
				}

				foreach (User user in _userProvider)
				{
					user.Owner = _userProvider;
					user.ResolveAndSetRole(_roleProvider);
				}

				// When the stream has no LDAP entries, no LDAP owners are set and no user LDAP
				// references are resolved.
				if (ldaps != null)
				{
					foreach (Ldap ldap in ldaps)
					{
						ldap.Owner = _ldapProvider;
					}

					foreach (User user in _userProvider)
					{
						user.ResolveAndSetLdap(_ldapProvider);
					}
				}

				_serializationInfo = null;
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// Each array is sized from Count and filled by CopyTo, matching the array types
			// OnDeserialization reads back.
			var users = new User[_userProvider.Count];
			_userProvider.CopyTo(users);
			info.AddValue(ENTRY_USERS, users, typeof(User[]));

			var roles = new Role[_roleProvider.Count];
			_roleProvider.CopyTo(roles);
			info.AddValue(ENTRY_ROLES, roles, typeof(Role[]));

			var ldaps = new Ldap[_ldapProvider.Count];
			_ldapProvider.CopyTo(ldaps);
			info.AddValue(ENTRY_LDAPS, ldaps, typeof(Ldap[]));

			info.AddValue(ENTRY_SEC_POLICY, SecurityPolicy);
		}

		#endregion
	}
}
