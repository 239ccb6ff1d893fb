/*
 * Role models one security role: its name and Sid, access levels for maps, bookmarks, alerts, user
 * rights and features, a time zone, a comment, two supervisor ids with their resolved role
 * references, and a GlobalPermissions set. A role is built either from a Sid and a name, or from a
 * Norvivio.Bl.Security.Role plus permissions. Clone copies it through a private constructor that
 * gives the copy its own permissions. Equality and hashing look only at the name, ignoring case,
 * so roles named "Admin" and "ADMIN" are equal even when their Sids differ.
 */
using System;
using System.ComponentModel;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Роль.
	/// </summary>
	public sealed class Role : IRole, IEquatable<Role>
	{
		#region Private data fields

		/// <summary>
		/// The constructors write this field directly, while later changes go through the internal
		/// Name setter.
		/// </summary>
		private string _name;

		#endregion
		
		#region Public properties
		// A new role starts with no map, bookmark and alert access, as with its empty GlobalPermissions.
		/// <summary>
		/// Название.
		/// </summary>
		[DisplayName("MapAccessPropertyDescriptor_DisplayName")]
		[Description("MapAccessPropertyDescriptor_Description")]
		[Category("MapAccessPropertyDescriptor_Category")]
		[TypeConverter(typeof(LocalizableEnumTypeConverter))]
		public MapAccess MapAccess { get; set; } = MapAccess.NoAccess;

		/// <summary>
		/// Уровень доступа для настройки закладок.
		/// </summary>
		[DisplayName("FeatureAccessPropertyDescriptor_DisplayNameBookmark")]
		[Description("FeatureAccessPropertyDescriptor_DescriptionNameBookmark")]
		[Category("FeatureAccessPropertyDescriptor_CategoryFunctionsPermissions")]
		[TypeConverter(typeof(LocalizableEnumTypeConverter))]
		public BookmarkAccess BookmarkAccess { get; set; } = BookmarkAccess.NoAccess;
		
		/// <summary>
		/// Уровень доступа к тревогам.
		/// </summary>
		[DisplayName("FeatureAccessPropertyDescriptor_DisplayNamePendingAlertsTab")]
		[Description("FeatureAccessPropertyDescriptor_DescriptionPendingAlertsTab")]
		[Category("FeatureAccessPropertyDescriptor_CategoryFunctionsPermissions")]
		[TypeConverter(typeof(LocalizableEnumTypeConverter))]
		public AlertAccess AlertAccess { get; set; } = AlertAccess.NoAccess;
		
		/// <summary>
		/// Тайм зона.
		/// </summary>
		[DisplayName("TimezonePropertyDescriptor_DisplayName")]
		[Description("TimezonePropertyDescriptor_Description")]
		[Category("TimezonePropertyDescriptor_Category")]
		public string TimeZone { get; set; } = "";
		
		/// <summary>
		/// Создает роль с указанным идентификатором и именем.
		/// </summary>
		public Role(Guid sid, string name, bool stripped = true)
		{
			// Only the name, Sid, Stripped and the default permissions are set here. The
			// supervisor ids stay at their default, Comment stays null, and the access levels keep
			// their initial or default values.
			_name = name;
			Sid = sid;
			Stripped = stripped;
			GlobalPermissions = GlobalPermissions.Default;
		}

		/// <summary>
		/// Создает экземпляр есть разрешений для конкретной роли.
		/// </summary>
		/// <param name="roleInfo">Сущность с разрешениями.</param>
		/// <param name="permissions">Экземпляр с настройками доступа.</param>
		public Role(Norvivio.Bl.Security.Role roleInfo, GlobalPermissions permissions, bool stripped = false)
		{
			// Index and both supervisor fields are turned into Guids with ToGuid. The Supervisor
			// and SupervisorForExport references are not set here; RoleProvider fills them in as
			// roles pass through its cache.
			Sid = roleInfo.Index.ToGuid();
			Stripped = stripped;
			_name = roleInfo.Name;
			SupervisorId = roleInfo.Supervisor.ToGuid();
			SupervisorForExportId = roleInfo.ExportSupervisor.ToGuid();

			// An empty or null TimezoneId becomes an empty string, and so does a Guid string that
			// parses to Guid.Empty. Any other value, whether it parses as a Guid or not, is kept
			// as given.
			if (string.IsNullOrEmpty(roleInfo.TimezoneId))
			{
				TimeZone = string.Empty;
			}
			else
			{
				if (Guid.TryParse(roleInfo.TimezoneId, out Guid guidId))
				{
					TimeZone = guidId == Guid.Empty ? string.Empty : roleInfo.TimezoneId;
				}
				else
				{
					TimeZone = roleInfo.TimezoneId;
				}
			}

			Comment = roleInfo.Comment;

			// A null permissions argument falls back to GlobalPermissions.Default. Access levels
			// are not read from roleInfo, so MapAccess, BookmarkAccess and AlertAccess stay at
			// NoAccess.
			GlobalPermissions = permissions ?? GlobalPermissions.Default;
		}

		/// <summary>
		/// Clone uses this constructor. The Supervisor and SupervisorForExport references are
		/// copied as they are, so the copy points at the same supervisor objects. Name is set
		/// through its setter, so it passes Guard.ArgumentNotNull.
		/// </summary>
		Role(Role role)
		{
			Sid = role.Sid;
			Name = role.Name;
			Stripped = role.Stripped;
			SupervisorId = role.SupervisorId;
			Supervisor = role.Supervisor;
			SupervisorForExportId = role.SupervisorForExportId;
			SupervisorForExport = role.SupervisorForExport;
			TimeZone = role.TimeZone;
			Comment = role.Comment;
			MapAccess = role.MapAccess;
			BookmarkAccess = role.BookmarkAccess;
			AlertAccess = role.AlertAccess;
			UserRightsSetupAccess = role.UserRightsSetupAccess;
			FeatureAccess = role.FeatureAccess;
			// The permissions are cloned, so editing the copy's GlobalPermissions leaves the
			// original role unchanged.
			GlobalPermissions = role.GlobalPermissions.Clone();
		}

		[Browsable(false)]
		public bool Stripped { get; set; }

		[Browsable(false)]
		public GlobalPermissions GlobalPermissions { get; set; }
		
		/// <summary>
		/// Уровень доступа к пользователям и ролям.
		/// </summary>
		[DisplayName("FeatureAccessPropertyDescriptor_DisplayNameUserRightsSetup")]
		[Description("FeatureAccessPropertyDescriptor_DescriptionUserRightsSetup")]
		[Category("FeatureAccessPropertyDescriptor_CategorySettingsPermissions")]
		[TypeConverter(typeof(LocalizableEnumTypeConverter))]
		public UserRightsSetupAccess UserRightsSetupAccess { get; set; }
		
		/// <summary>
		/// Доступные функции системы.
		/// </summary>
		[Browsable(false)] 
		public FeatureAccess FeatureAccess { get; set; }
		
		/// <summary>
		/// Имя.
		/// </summary>
        [DisplayName("RoleNamePropertyDescriptor_DisplayName")]
        [Description("RoleNamePropertyDescriptor_Description")]
        [Category("RoleNamePropertyDescriptor_Category")]
		public string Name 
		{ 
			get => _name;
			// The setter is internal, so code outside this assembly can only read the name. Each
			// value passes through Guard.ArgumentNotNull before it is stored.
			internal set
			{
				_name = Guard.ArgumentNotNull(value, nameof(value));
			}
		}
		
		/// <summary>
		/// Cистемный (уникальный) идентификатор.
		/// </summary>
		[Browsable(false)]
		public Guid Sid
		{
			// Only the constructors set Sid, so it never changes on an instance; Uid is its string
			// form.
			get;
		}

		[Browsable(false)]
		public string Uid => Sid.ToString();

		/// <summary>
		/// Идентификатор роли-супервизора.
		/// </summary>
        [DisplayName("SupervisorRolePropertyDescriptor_DisplayName")]
		[Description("SupervisorRolePropertyDescriptor_Description")]
		[Category("SupervisorRolePropertyDescriptor_Category")]
		public Guid SupervisorId { get; set; }

		/// <summary>
		/// Идентификатор роли с правами экспорта.
		/// </summary>
        [DisplayName("SupervisorRolePropertyDescriptor_ExportDisplayName")]
		[Description("SupervisorRolePropertyDescriptor_Description")]
        [Category("SupervisorRolePropertyDescriptor_Category")]
		public Guid SupervisorForExportId { get; set; }

		/// <summary>
		/// Роль-супервизор.
		/// </summary>
		[Browsable(false)]
		public IRole Supervisor { get; internal set; }
		
		/// <summary>
		/// Роль с правом экспорта.
		/// </summary>
		[Browsable(false)]
		public IRole SupervisorForExport { get; internal set; }

		/// <summary>
		/// Пользователь имеет неограниченные права.
		/// </summary>
		public bool IsUnrestricted => 
			GlobalPermissions != null && 
			GlobalPermissions.UnrestrictedAccess == EUnrestrictedAccess.UnrestrictedAccessYes;

		/// <summary>
		/// Комментарий.
		/// </summary>
        [DisplayName("UserCommentPropertyDescriptor_DisplayName")]
        [Description("UserCommentPropertyDescriptor_Description")]
        [Category("UserCommentPropertyDescriptor_Category")]
		public string Comment { get; set; }

		#endregion

		#region Public methods

		public IRole Clone()
		{
			return new Role(this);
		}

		public override string ToString()
		{
			return _name;
		}

		#endregion

		public override bool Equals(object other)
		{
			// Any object that is not a Role, null included, gives false.
			var otherRole = other as Role;
			return otherRole != null && Equals(otherRole);
		}

		public override int GetHashCode()
		{
			// The hash uses the upper-invariant form of the name, so names that differ only in
			// case hash alike, which matches Equals.
			return HashCodeUtility.GetHashForObjects(_name?.ToUpperInvariant());
		}
		
		public bool Equals(Role other)
		{
			// Only the names are compared, using the invariant culture and ignoring case. Sid and
			// every permission play no part, so a clone equals its original.
			return other != null && string.Equals(other.Name, _name, StringComparison.InvariantCultureIgnoreCase);
		}
	}
}
