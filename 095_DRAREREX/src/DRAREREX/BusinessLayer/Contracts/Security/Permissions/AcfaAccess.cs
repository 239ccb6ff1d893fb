/*
 * Acfa access levels offered in the permission editor. Each one is tied through AccessEnum to its
 * E-prefixed counterpart and has a localized label. Values go up by 10 from Forbid (10) to
 * ViewManageConfigure (40), so comparing two values orders them along that list.
 */
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
    [Serializable]
    public enum AcfaAccess
    {
        /// <summary>
        /// Zero is the enum default, so an unset value reads as Unspecified and is labelled as
        /// inherited.
        /// </summary>
        [AccessEnum(EAcfaAccess.AcfaAccessUnspecified)]
        [LocalizableDisplayName("PermissionConfigurationDialog_AccessInherited")]
        Unspecified = 0,

        [AccessEnum(EAcfaAccess.AcfaAccessForbid)]
        [LocalizableDisplayName("PermissionConfigurationDialog_AcfaAccess_Forbid")]
        Forbid = 10,

        [AccessEnum(EAcfaAccess.AcfaAccessView)]
        [LocalizableDisplayName("PermissionConfigurationDialog_AcfaAccess_View")]
        View = 20,

        [AccessEnum(EAcfaAccess.AcfaAccessViewManage)]
        [LocalizableDisplayName("PermissionConfigurationDialog_AcfaAccess_ViewManage")]
        ViewManage = 30,

        [AccessEnum(EAcfaAccess.AcfaAccessViewManageConfigure)]
        [LocalizableDisplayName("PermissionConfigurationDialog_AcfaAccess_ViewManageConfigure")]
        ViewManageConfigure = 40,
    }
}
