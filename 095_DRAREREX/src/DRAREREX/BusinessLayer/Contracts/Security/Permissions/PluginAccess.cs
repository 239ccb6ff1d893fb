/*
 * Plugin access levels from Unspecified 0 to FullAccess 30, each paired through AccessEnum with an
 * EPluginAccess value.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  public enum PluginAccess
  {
    [LocalizableDisplayName("PermissionConfigurationDialog_AccessInherited")]
    [AccessEnum(Norvivio.Bl.Security.EPluginAccess.PluginAccessUnspecified)]
    Unspecified = 0,
    [LocalizableDisplayName("Permission_NoAccess")]
    [AccessEnum(Norvivio.Bl.Security.EPluginAccess.PluginAccessForbid)]
    NoAccess = 10,
    /// <summary>
    /// ViewAccess pairs with PluginAccessRead and FullAccess with PluginAccessWrite, so the member
    /// names differ from the mapped names.
    /// </summary>
    [LocalizableDisplayName("PermissionConfigurationDialog_AcfaAccess_View")]
    [AccessEnum(Norvivio.Bl.Security.EPluginAccess.PluginAccessRead)]
    ViewAccess = 20,
    [LocalizableDisplayName("PermissionConfigurationDialog_ArchiveAccess_FullAccess")]
    [AccessEnum(Norvivio.Bl.Security.EPluginAccess.PluginAccessWrite)]
    FullAccess = 30
  }
}
