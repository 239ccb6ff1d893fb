/*
 * Macro access levels, each paired through AccessEnum with an EMacrosAccess value; the type is not
 * Flags.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  public enum MacroAccess
  {
    [LocalizableDisplayName("PermissionConfigurationDialog_AccessInherited")]
    [AccessEnum(Norvivio.Bl.Security.EMacrosAccess.MacrosAccessUnspecified)]
    Unspecified = 0,
    [LocalizableDisplayName("Permission_NoAccess")]
    [AccessEnum(Norvivio.Bl.Security.EMacrosAccess.MacrosAccessForbid)]
    NoAccess = 10,
    /// <summary>
    /// 1000 rather than the next step of ten. The only members are 0, 10 and 1000, so ordering by
    /// number puts FullAccess last.
    /// </summary>
    [LocalizableDisplayName("PermissionConfigurationDialog_ArchiveAccess_FullAccess")]
    [AccessEnum(Norvivio.Bl.Security.EMacrosAccess.MacrosAccessFull)]
    FullAccess = 1000,
  }
}
