using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Пользователь: the client copy of a server user record, shown in the property grid by
	/// UserTypeDescriptor and written back by it.
	/// </summary>
	public sealed class User : IUser
	{
		/// <summary>
		/// The form UserTypeDescriptor writes DateCreated in.
		/// </summary>
		private const string DATE_CREATED_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";

		private string _name;

		/// <summary>
		/// Создает пользователя с указанным идентификатором, именем и паролем.
		/// </summary>
		public User(Guid sid, string name, string password, DateTime creationDate, bool stripped = true)
		{
			Sid = sid;
			_name = name;
			Password = password;
			CreationDate = creationDate;
			Stripped = stripped;
			Roles = Array.Empty<IRole>();
		}

		/// <summary>
		/// A new user in the given roles, with no password yet (the permissions tree creates one in the selected role).
		/// </summary>
		public User(Guid sid, string name, IReadOnlyCollection<IRole> roles, DateTime creationDate, bool stripped = true)
			: this(sid, name, (string)null, creationDate, stripped)
		{
			Roles = roles ?? Array.Empty<IRole>();
		}

		/// <summary>
		/// Создает пользователя по записи сервера; the reverse of the record the providers build
		/// from a user (login as name, Enabled as not locked, int.MaxValue as no connection limit).
		/// </summary>
		public User(Norvivio.Bl.Security.User userInfo, IReadOnlyCollection<IRole> roles, ILdap ldap, bool stripped = false)
		{
			Sid = userInfo.Index.ToGuid();
			_name = userInfo.Login;
			Comment = userInfo.Comment;
			Email = userInfo.Email;
			IsLocked = !userInfo.Enabled;
			CloudId = userInfo.CloudId;
			CreationDate = DateTime.TryParseExact(userInfo.DateCreated, DATE_CREATED_FORMAT, CultureInfo.InvariantCulture,
				DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var created)
				? created
				: DateTime.MinValue;
			SocialId = userInfo.ExtraFields.TryGetValue(nameof(SocialId), out var socialId) ? socialId : null;
			CompanyId = userInfo.ExtraFields.TryGetValue(nameof(CompanyId), out var companyId) ? companyId : null;
			IpAddress = userInfo.ExtraFields.TryGetValue(nameof(IpAddress), out var ipAddress) ? ipAddress : null;
			MaxWebConnections = toConnectionLimit(userInfo.Restrictions?.WebCount);
			MaxMobileConnections = toConnectionLimit(userInfo.Restrictions?.MobileCount);
			Ldap = ldap;
			LdapDn = userInfo.LdapLink?.Dn;
			LdapLogin = userInfo.LdapLink?.Username;
			Roles = roles ?? Array.Empty<IRole>();
			Stripped = stripped;
		}

		/// <summary>
		/// Имя (логин).
		/// </summary>
		[DisplayName("UserNamePropertyDescriptor_DisplayName")]
		[Description("UserNamePropertyDescriptor_Description")]
		[Category("UserNamePropertyDescriptor_Category")]
		public string Name
		{
			get => _name;
			internal set => _name = Guard.ArgumentNotNull(value, nameof(value));
		}

		/// <summary>
		/// Пароль: the plain password to send with the next save; null leaves the stored one as it is.
		/// </summary>
		[DisplayName("UserPasswordPropertyDescriptor_DisplayName")]
		[Description("UserPasswordPropertyDescriptor_Description")]
		[Category("UserPasswordPropertyDescriptor_Category")]
		public string Password { get; private set; }

		public bool MustChangePassword { get; set; }

		[DisplayName("UserRolePropertyDescriptor_DisplayName")]
		[Description("UserRolePropertyDescriptor_Description")]
		[Category("UserRolePropertyDescriptor_Category")]
		public IReadOnlyCollection<IRole> Roles { get; }

		[DisplayName("UserLdapPropertyDescriptor_DisplayName")]
		[Description("UserLdapPropertyDescriptor_Description")]
		[Category("UserLdapPropertyDescriptor_Category")]
		public ILdap Ldap { get; set; }

		[DisplayName("UserLdapLoginPropertyDescriptor_DisplayName")]
		[Description("UserLdapLoginPropertyDescriptor_Description")]
		public string LdapLogin { get; set; }

		[Browsable(false)]
		public string LdapDn { get; set; }

		[DisplayName("UserCommentPropertyDescriptor_DisplayName")]
		[Description("UserCommentPropertyDescriptor_Description")]
		[Category("UserCommentPropertyDescriptor_Category")]
		public string Comment { get; set; }

		[DisplayName("UserCreationDatePropertyDescriptor_DisplayName")]
		[Description("UserCreationDatePropertyDescriptor_Description")]
		[Category("UserCreationDatePropertyDescriptor_Category")]
		public DateTime CreationDate { get; }

		[DisplayName("UserEmailPropertyDescriptor_DisplayName")]
		[Description("UserEmailPropertyDescriptor_Description")]
		[Category("UserEmailPropertyDescriptor_Category")]
		public string Email { get; set; }

		[DisplayName("UserSocialIdPropertyDescriptor_DisplayName")]
		public string SocialId { get; set; }

		[DisplayName("UserCompanyIdPropertyDescriptor_DisplayName")]
		public string CompanyId { get; set; }

		[DisplayName("UserIpAddressPropertyDescriptor_DisplayName")]
		public string IpAddress { get; set; }

		[Browsable(false)]
		public long CloudId { get; set; }

		public uint? MaxWebConnections { get; set; }

		public uint? MaxMobileConnections { get; set; }

		public bool IsLocked { get; set; }

		[Browsable(false)]
		public bool Stripped { get; }

		[Browsable(false)]
		public Guid Sid { get; }

		[Browsable(false)]
		public string Uid => Sid.ToString();

		public void SetPassword(string plainPassword)
		{
			Password = plainPassword;
		}

		public override string ToString()
		{
			return _name;
		}

		private static uint? toConnectionLimit(int? count)
		{
			// int.MaxValue is what a user without a limit is sent as.
			return count is null || count == int.MaxValue ? (uint?)null : (uint)count.Value;
		}
	}
}
