/*
 * Telemetry priority levels, each paired through AccessEnum with an ETelemetryPriority value. A
 * smaller number means a higher priority, from Highest 100 to Lowest 500.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  public enum TelemetryPriority
  {
    [LocalizableDisplayName("PermissionConfigurationDialog_AccessInherited")]
    [AccessEnum(Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityUnspecified)]
    Unspecified = 0,
    /// <summary>
    /// NoAccess is 1000, above Lowest 500. Sorting ascending by number gives Highest, High, Normal,
    /// Low, Lowest, NoAccess, with Unspecified 0 ahead of all of them, so declaration order differs
    /// from numeric order.
    /// </summary>
    [LocalizableDisplayName("PermissionConfigurationDialog_TelemetryAccess_NoAccess")]
    [AccessEnum(Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityNoAccess)]    
    NoAccess = 1000,
    [LocalizableDisplayName("TelemetryPriority_Lowest")]
    [AccessEnum(Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityLowest)]   
    Lowest = 500,
    [LocalizableDisplayName("TelemetryPriority_Low")]
    [AccessEnum(Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityLow)]    
    Low = 400,
    [LocalizableDisplayName("TelemetryPriority_Normal")]
    [AccessEnum(Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityNormal)]    
    Normal = 300,
    [LocalizableDisplayName("TelemetryPriority_High")]
    [AccessEnum(Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityHigh)]   
    High = 200,
    [LocalizableDisplayName("TelemetryPriority_Highest")]
    [AccessEnum(Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityHighest)]   
    Highest = 100
  }
}
