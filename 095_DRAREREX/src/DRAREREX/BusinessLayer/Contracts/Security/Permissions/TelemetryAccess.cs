using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  /// <summary>
  /// Only two states; Control maps to the server's normal telemetry priority.
  /// </summary>
  [Serializable]
  [Flags]
  public enum TelemetryAccess
  {
    [LocalizableDisplayName("PermissionConfigurationDialog_TelemetryAccess_NoAccess")]
    [AccessEnum(Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityNoAccess)]
    NoAccess = 0,
    [LocalizableDisplayName("PermissionConfigurationDialog_TelemetryAccess_Control")]
    [AccessEnum(Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityNormal)]
    Control = 1,
    /// <summary>
    /// The right the telemetry cache asks for before it shows the PTZ's live video: the one non-empty level.
    /// </summary>
  }
}
