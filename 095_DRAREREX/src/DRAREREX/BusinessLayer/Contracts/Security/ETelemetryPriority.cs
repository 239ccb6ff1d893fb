/*
 * Telemetry priority levels, numbered upward from NoAccess at 0 to HIGHEST at 5. Each member
 * carries a localized display-name key, and every level except NoAccess also carries an
 * OperationInfo identifier.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    [Serializable]
    public enum ETelemetryPriority
    {
        [LocalizableDisplayName("PermissionConfigurationDialog_TelemetryAccess_NoAccess")]
        NoAccess = 0,

        /// <summary>
        /// The values rise by one per level, so a comparison such as priority &gt;= LOW holds for
        /// LOW through HIGHEST.
        /// </summary>
        [LocalizableDisplayName("TelemetryPriority_Lowest")]
        [OperationInfo("{E55B8171-459A-4B68-9223-FE85C4BCB9BB}")]
        LOWEST = 1,

        [LocalizableDisplayName("TelemetryPriority_Low")]
        [OperationInfo("{A644F32A-391B-409D-9B7A-C2C9B02D3F05}")]
        LOW = 2,

        [LocalizableDisplayName("TelemetryPriority_Normal")]
        [OperationInfo("{3FBBE47A-92E8-4495-8827-3A75C2C02706}")]
        NORMAL = 3,

        [LocalizableDisplayName("TelemetryPriority_High")]
        [OperationInfo("{8D3BC0F8-E974-4789-9276-F42183C7CA85}")]
        HIGH = 4,

        [LocalizableDisplayName("TelemetryPriority_Highest")]
        [OperationInfo("{3574B499-BD74-4257-9560-45640F989E0F}")]
        HIGHEST = 5
    }
}
