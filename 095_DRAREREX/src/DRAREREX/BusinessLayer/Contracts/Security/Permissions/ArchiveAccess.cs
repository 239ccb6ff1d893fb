/*
 * Lists the archive access levels, each member paired through AccessEnum with an EArchiveAccess
 * value and through LocalizableDisplayName with a text key.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  public enum ArchiveAccess
  {
    /// <summary>
    /// Zero, so default(ArchiveAccess) and any unset field read as Unspecified.
    /// </summary>
    [LocalizableDisplayName("PermissionConfigurationDialog_AccessInherited")]
    [AccessEnum(Norvivio.Bl.Security.EArchiveAccess.ArchiveAccessUnspecified)]
    Unspecified = 0,
    [LocalizableDisplayName("PermissionConfigurationDialog_ArchiveAccess_NoAccess")]
    [AccessEnum(Norvivio.Bl.Security.EArchiveAccess.ArchiveAccessForbid)]
    NoAccess = 10,
    [LocalizableDisplayName("PermissionConfigurationDialog_ArchiveAccess_FullAccess")]
    [AccessEnum(Norvivio.Bl.Security.EArchiveAccess.ArchiveAccessFull)]
    FullAccess = 20
  }
}
