/*
 * Group access levels that reuse the CameraAccess numbers 0 to 60 and its text keys, but carry no
 * AccessEnum mapping.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  public enum GroupAccess
  {
    [LocalizableDisplayName("PermissionConfigurationDialog_AccessInherited")]
    Unspecified = 0,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_NoAccess")]
    NoAccess = 10,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_OnlyArchive")]
    OnlyArchive = 15,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_MonitoringOnProtection")]
    MonitoringOnProtection = 20,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_Monitoring")]
    Monitoring = 30,
    /// <summary>
    /// This member is named MonitoringArchive but numbered 40 like CameraAccess.Archive. A numeric
    /// cast (CameraAccess)GroupAccess.MonitoringArchive therefore gives CameraAccess.Archive, and
    /// the same cast lines up every other member too.
    /// </summary>
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_Archive")]
    MonitoringArchive = 40,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_MonitoringArchiveManage")]
    MonitoringArchiveManage = 50,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_FullAccess")]
    FullAccess = 60
  }
}
