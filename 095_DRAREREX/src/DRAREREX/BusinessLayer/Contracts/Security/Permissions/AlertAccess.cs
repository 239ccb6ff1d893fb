/*
 * Flag-based alert access levels where each higher level contains the bits of the lower ones.
 */
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
    [Serializable]
    [Flags]
    public enum AlertAccess
    {
        /// <summary>
        /// NoAccess is 1, ViewOnly is 3 and Full is 7, so Full &amp; ViewOnly equals ViewOnly. No
        /// member has the value 0.
        /// </summary>
        [AccessEnum(EAlertAccess.AlertAccessForbid)]
        [LocalizableDisplayName("AlertAccess_NoAccess")]
        NoAccess = 1 << 0,

        [AccessEnum(EAlertAccess.AlertAccessViewOnly)]
        [LocalizableDisplayName("AlertAccess_ViewOnly")]
        ViewOnly = 1 << 1 | 1 << 0,

        [AccessEnum(EAlertAccess.AlertAccessFull)]
        [LocalizableDisplayName("AlertAccess_Full")]
        Full = 1 << 2 | 1 << 1 | 1 << 0,
    }
}
