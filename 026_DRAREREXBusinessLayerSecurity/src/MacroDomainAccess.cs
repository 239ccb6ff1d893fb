/*
 * Defines three access levels for a macro domain, each tagged with a resource key for its
 * localized display name.
 */
using System;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Declaration order fixes the underlying values: Custom 0, NoAccess 1, FullAccess 2.
	/// </summary>
	[Serializable]
	public enum MacroDomainAccess
	{
		[LocalizableDisplayName("PermissionConfigurationDialog_HostDevicesAccess_NotSelected")]
		Custom,
		[LocalizableDisplayName("Permission_NoAccess")]
		NoAccess,
		[LocalizableDisplayName("PermissionConfigurationDialog_ArchiveAccess_FullAccess")]
		FullAccess
	}
}
