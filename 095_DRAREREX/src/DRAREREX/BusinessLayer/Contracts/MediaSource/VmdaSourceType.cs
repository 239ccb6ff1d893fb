namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    /// <summary>
    /// Unknown is first, so a default value means Unknown; the other members match AppDataType by
    /// name but not by number.
    /// </summary>
    public enum VmdaSourceType
    {
        Unknown, 
        Vmda, 
        HumanBone, 
        Mask,

        /// <summary>
        /// Names the camera adapter gives the same sources: a VMDA source is served by the VMD and
        /// streaming services, a mask source by the motion-detector SDK.
        /// </summary>
        VmdAndStreamingServices = Vmda,
        MDSDK = Mask,

        /// <summary>
        /// The name the time compressor gives the source whose object tracks are recorded (the VMDA source).
        /// </summary>
        Recorder = Vmda,

        // The video channel's names for the track sources (133 VideoChannel).
        VmdaTrack = Vmda,
        // older contract's name, for its callers (133 VideoChannel)
        CommonVmdaTrack = 4,
        // older contract's name, for its callers (083 ArchiveImagesReceiver)
        Hikvision = 5,
        // The video model's name for the human-bone source (083 VideoMonitorModel)
        Unit = HumanBone,
        // The devices tab's name for the motion-detection (VMDA) source (111 VideoPreviewSupportedController)
        MotionDetection = Vmda,
        // older contract's name, for its callers (133 BaseExportRuleView): the tracks an export can burn in
        OutputTrack = 6,
        // The telemetry tab's name (111 SelectedTelemetryController) for the object tracker's source: the VMDA source
        Tracker = Vmda,
        // The detectors tab's name (111 DetectorConfigurationController) for a detector's tracking source: the VMDA
        // source; and, older contract's name, for its caller: a sensor's (ray's) source, which the preview leaves out
        Detector = Vmda,
        Ray = 7
    }
}
