/*
 * Declares the enumerations for system event contracts: severities, macro initiator kinds, PTZ
 * event reasons, reviewer, notifier and media implementor types, on/off switches and volume health
 * states; none holds any logic.
 */
namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// Members take implicit values from 0 upward in declaration order, so SV_UNCLASSIFIED is the
    /// default value, and inserting or reordering members shifts the values of later ones.
    /// </summary>
    public enum ESeverity
    {
        SV_UNCLASSIFIED,
        SV_FALSE,
        SV_NOTICE,
        SV_WARNING,
        SV_ALARM
    }

    public enum EMacroInitiatorType
    {
        MIT_DETECTOR_EVENT,
        MIT_TIMEZONE_EVENT,
        MIT_ALERT,
        MIT_IP_DEVICE_STATE_EVENT,
        MIT_WRITE_ARCHIVE_EVENT,
        MIT_RELAY_EVENT,
        MIT_PTZ_EVENT,
        MIT_AUDIT_EVENT,
        MIT_VOLUME_HEALTH_EVENT,
        MIT_MANUAL,
        MIT_TIMEOUT,
        MIT_AUTO,
        MIT_KEEP_ALIVE_ITERRUPT,
        MIT_TEXT_EVENT,
        MIT_HOST_STATUS,
        MIT_ARM_STATE_EVENT,
        MIT_FACE_DETECTED_EVENT,
        MIT_PLATE_DETECTED_EVENT,
        MIT_STATISTICS_EVENT,
        /// <summary>
        /// Set explicitly to 100, leaving 19 through 99 unassigned; members added above it continue
        /// the implicit count from 19.
        /// </summary>
        MIT_UNKNOWN = 100
    }

    public enum EPtzEventReason
    {
        PER_ENTERED_PRESET,
        PER_MANUAL_CONTROL,
        PER_CANNOT_ENTER_PRESET
    }

    public enum EReviewerType
    {
        RT_SYSTEM,
        RT_USER,
    }

    public enum ENotifierType
    {
        SMS,
        EMAIL
    }

    public enum EMediaImplementor
    {
        Storage,
        VoiceNotifier,
        Relay
    }

    public enum EStateControlStateSwitch
    {
        ON,
        OFF
    }

    public enum EStorageVolumeHealthState
    {
        CORRUPTED,
        RESTORED,
        MAINTENANCE
    }
}
