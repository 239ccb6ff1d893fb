namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Type of a system journal message (ISystemMessage.EventType). The journal looks up its text
    /// as the resource "SystemMessage_" + the type's name.
    /// </summary>
    public enum SystemEventType
    {
        // Cameras
        CameraConnected,
        CameraDisconnected,
        CameraConnectionEstablished,
        CameraConnectionFault,
        CameraServiceMalfunction,
        CameraInvalidSettings,
        CameraSignalLost,
        CameraSignalEstablished,
        CameraRecordActivated,
        CameraRecordDeactivated,
        CameraAlertDetected,
        CameraUserAlertDetected,
        CameraRuleDetected,
        CameraPtzMoved,
        CameraPtzCantMoved,
        CameraTelemetryControlButtonPushed,
        CameraTelemetryControlButtonReleased,
        CameraSensorActivated,
        CameraSensorDeactivated,
        CameraSensorRuleActivated,
        CameraSensorRuleDeactivated,
        CameraArchiveCreate,
        CameraRetrieveArchiveStart,
        CameraRetrieveArchiveStop,
        CameraArchiveRetrieveSlowConnection,
        CameraVmdaEventsArchiveVisit,
        CAMERA_RULE_ACTIVATED,
        CAMERA_RULE_DEACTIVATED,

        // Detectors
        DETECTOR_ACTIVATED,
        DETECTOR_DEACTIVATED,
        DETECTOR_WORKED,
        DetectorAlertStarted,
        DetectorAlertEnded,
        DetectorTurnAlertEnded,
        DetectorAutomationRuleFired,
        DetectorAutomationRuleEnded,
        SmileDetected,
        SmileActivated,

        // Rays (sensors) and relays
        RayAlertStarted,
        RayAlertEnded,
        RayAutomationRuleFired,
        RayAutomationRuleEnded,
        RelayActivated,
        RelayDeactivated,

        // IP devices
        EXTERNAL_DEVICE_CONNECTED,
        EXTERNAL_DEVICE_DISCONNECTED,
        EXTERNAL_DEVICE_RULE_ALERT_DETECTED,
        STATE_HAS_BEEN_LOST,
        STATE_HAS_BEEN_RESTORED,
        IpDeviceRestored,
        IpDeviceVideoStreamBroken,
        IpDeviceVideoStreamRestored,
        VideoStreamCorrupted,
        IpDeviceSensorActivated,
        IpDeviceSensorDeactivated,
        IpDeviceSensorRuleActivated,
        IpDeviceSensorRuleDeactivated,

        // Alerts
        ALERT_STATE_CHANGED,
        AlertEventRegistered,
        AlertEventConfirmed,
        AlertEventDeactivated,

        // Users and comments
        UsersHasBeenChanged,
        CommentalManyIntervalsDeleted,
    }
}
