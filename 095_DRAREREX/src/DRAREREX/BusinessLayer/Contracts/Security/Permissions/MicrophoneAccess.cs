/*
 * Microphone access levels in steps of ten from Unspecified 0 to FullAccess 30, each paired
 * through AccessEnum with an EMicrophoneAccess value and a text key.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  public enum MicrophoneAccess
  {
    /// <summary>
    /// Zero, so default(MicrophoneAccess) is Unspecified, shown with the inherited-access text key
    /// that the other level enums share.
    /// </summary>
    [LocalizableDisplayName("PermissionConfigurationDialog_AccessInherited")]
    [AccessEnum(Norvivio.Bl.Security.EMicrophoneAccess.MicrophoneAccessUnspecified)]
    Unspecified = 0,
    [LocalizableDisplayName("PermissionConfigurationDialog_MicrophoneAccess_NoAccess")]
    [AccessEnum(Norvivio.Bl.Security.EMicrophoneAccess.MicrophoneAccessForbid)]
    NoAccess = 10,
    [LocalizableDisplayName("PermissionConfigurationDialog_MicrophoneAccess_Monitoring")]
    [AccessEnum(Norvivio.Bl.Security.EMicrophoneAccess.MicrophoneAccessMonitoring)]
    Monitoring = 20,
    [LocalizableDisplayName("PermissionConfigurationDialog_MicrophoneAccess_FullAccess")]
    [AccessEnum(Norvivio.Bl.Security.EMicrophoneAccess.MicrophoneAccessFull)]
    FullAccess = 30
  }
}
