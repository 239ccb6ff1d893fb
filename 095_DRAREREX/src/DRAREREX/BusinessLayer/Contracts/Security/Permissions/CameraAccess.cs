/*
 * Camera access levels, each paired through AccessEnum with an ECameraAccess value and through
 * LocalizableDisplayName with a text key. The type is not Flags, so members are single levels and
 * not bits to combine. Numbers rise from Unspecified 0 to FullAccess 60 mostly in steps of ten.
 * Because the type is Serializable, changing a member's number changes what stored data reads back
 * as.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  public enum CameraAccess
  {
    /// <summary>
    /// Zero, so default(CameraAccess) is Unspecified.
    /// </summary>
    [LocalizableDisplayName("PermissionConfigurationDialog_AccessInherited")]
    [AccessEnum(Norvivio.Bl.Security.ECameraAccess.CameraAccessUnspecified)]
    Unspecified = 0,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_NoAccess")]
    [AccessEnum(Norvivio.Bl.Security.ECameraAccess.CameraAccessForbid)]
    NoAccess = 10,
    /// <summary>
    /// 15 sits in the gap between NoAccess 10 and MonitoringOnProtection 20, so numeric order still
    /// follows declaration order.
    /// </summary>
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_OnlyArchive")]
    [AccessEnum(Norvivio.Bl.Security.ECameraAccess.CameraAccessOnlyArchive)]
    OnlyArchive = 15,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_MonitoringOnProtection")]
    [AccessEnum(Norvivio.Bl.Security.ECameraAccess.CameraAccessMonitoringOnProtection)]
    MonitoringOnProtection = 20,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_Monitoring")]
    [AccessEnum(Norvivio.Bl.Security.ECameraAccess.CameraAccessMonitoring)]
    Monitoring = 30,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_Archive")]
    [AccessEnum(Norvivio.Bl.Security.ECameraAccess.CameraAccessArchive)]
    Archive = 40,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_MonitoringArchiveManage")]
    [AccessEnum(Norvivio.Bl.Security.ECameraAccess.CameraAccessMonitoringArchiveManage)]
    MonitoringArchiveManage = 50,
    [LocalizableDisplayName("PermissionConfigurationDialog_CameraAccess_FullAccess")]
    [AccessEnum(Norvivio.Bl.Security.ECameraAccess.CameraAccessFull)]
    FullAccess = 60
  }
}
