#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.Events {

  #region Enums
  /// <summary>
  /// Alert priority.
  /// </summary>
  public enum EAlertPriority {
    /// <summary>
    /// Zero means no priority was given; the named priorities run from 1 upward, so a higher number
    /// is a higher priority.
    /// </summary>
    [pbr::OriginalName("ALERT_PRIORITY_UNSPECIFIED")] AlertPriorityUnspecified = 0,
    [pbr::OriginalName("AP_MINIMUM")] ApMinimum = 1,
    [pbr::OriginalName("AP_LOW")] ApLow = 2,
    [pbr::OriginalName("AP_MEDIUM")] ApMedium = 3,
    [pbr::OriginalName("AP_HIGH")] ApHigh = 4,
    [pbr::OriginalName("AP_MAXIMUM")] ApMaximum = 5,
    // Names the alert texts and tooltips give "no priority".
    [pbr::OriginalName("ALERT_PRIORITY_UNSPECIFIED", PreferredAlias = false)] Unspecified = 0,
    [pbr::OriginalName("ALERT_PRIORITY_UNSPECIFIED", PreferredAlias = false)] EAlertPriority_Undefined = 0,
    // The alarm board's names for the priorities (034 AlarmPriorityView, AlarmView).
    [pbr::OriginalName("AP_MINIMUM", PreferredAlias = false)] Minimum = 1,
    [pbr::OriginalName("AP_LOW", PreferredAlias = false)] Low = 2,
    [pbr::OriginalName("AP_LOW", PreferredAlias = false)] LOW = 2,
    [pbr::OriginalName("AP_MEDIUM", PreferredAlias = false)] Medium = 3,
    [pbr::OriginalName("AP_HIGH", PreferredAlias = false)] High = 4,
    [pbr::OriginalName("AP_MAXIMUM", PreferredAlias = false)] Maximum = 5,
    // The escalation dialog's names, most to least severe (133 AlertEscalateDialog, AlertPriorityPropertyView).
    [pbr::OriginalName("AP_MAXIMUM", PreferredAlias = false)] Critical = 5,
    [pbr::OriginalName("AP_HIGH", PreferredAlias = false)] Major = 4,
    [pbr::OriginalName("AP_MEDIUM", PreferredAlias = false)] Normal = 3,
    [pbr::OriginalName("AP_LOW", PreferredAlias = false)] Minor = 2,
    [pbr::OriginalName("AP_MINIMUM", PreferredAlias = false)] Info = 1,
  }

  /// <summary>
  /// Detector groups.
  /// </summary>
  public enum EDetectorsGroup {
    /// <summary>
    /// Zero is the proto3 default and means no group was set.
    /// </summary>
    [pbr::OriginalName("DG_UNSPECIFIED")] DgUnspecified = 0,
    [pbr::OriginalName("DG_MOTION_DETECTOR")] DgMotionDetector = 1,
    [pbr::OriginalName("DG_TRACKER")] DgTracker = 2,
    [pbr::OriginalName("DG_FACE_DETECTOR")] DgFaceDetector = 3,
    [pbr::OriginalName("DG_SITUATION_DETECTOR")] DgSituationDetector = 4,
    [pbr::OriginalName("DG_LPR_DETECTOR")] DgLprDetector = 5,
    [pbr::OriginalName("DG_AUDIO_DETECTOR")] DgAudioDetector = 6,
    [pbr::OriginalName("DG_FIRE_DETECTOR")] DgFireDetector = 7,
    [pbr::OriginalName("DG_VIDEO_QUALITY_DETECTOR")] DgVideoQualityDetector = 8,
    [pbr::OriginalName("DG_COUNTER")] DgCounter = 9,
    [pbr::OriginalName("DG_SCENE_CHANGE_DETECTOR")] DgSceneChangeDetector = 10,
    [pbr::OriginalName("DG_TEMPERATURE_DETECTOR")] DgTemperatureDetector = 11,
    [pbr::OriginalName("DG_GEO_POSITION")] DgGeoPosition = 12,
    [pbr::OriginalName("DG_GEO_POSITION", PreferredAlias = false)] GeoPositionChangedV1 = 12,
    [pbr::OriginalName("DG_MASK")] DgMask = 13,
    [pbr::OriginalName("DG_AI_DETECTOR")] DgAiDetector = 14,
    [pbr::OriginalName("DG_SEGMENTATION")] DgSegmentation = 15,
    [pbr::OriginalName("DG_FEATURE_EXTRACTOR")] DgFeatureExtractor = 16,
    [pbr::OriginalName("DG_POSE_ESTIMATION")] DgPoseEstimation = 17,
    [pbr::OriginalName("DG_FACE_EVASION_DETECTOR")] DgFaceEvasionDetector = 18,
    [pbr::OriginalName("DG_PRIVACY_DETECTOR")] DgPrivacyDetector = 19,
    [pbr::OriginalName("DG_VEHICLE_DETECTOR")] DgVehicleDetector = 20,
    /// <summary>
    /// Set far apart from the sequential groups so new detector groups can be added after 20
    /// without colliding with it.
    /// </summary>
    [pbr::OriginalName("DG_NO_DETECTOR")] DgNoDetector = 1000,
    // older contract's name, for its callers (007 DetectorExtensions)
    [pbr::OriginalName("EVANEOS_GROUP3")] EvaneosGroup3 = 1001,
    // The status board's names for its detector columns (034 CameraStatusInfo): degradation, motion, scene change.
    [pbr::OriginalName("DG_VIDEO_QUALITY_DETECTOR", PreferredAlias = false)] Degradation = 8,
    [pbr::OriginalName("DG_MOTION_DETECTOR", PreferredAlias = false)] Motion = 1,
    [pbr::OriginalName("DG_SCENE_CHANGE_DETECTOR", PreferredAlias = false)] RedundancyLost = 10,
  }

  /// <summary>
  /// Enumeration of severity levels.
  /// </summary>
  public enum ESeverity {
    /// <summary>
    /// Severities are spaced 1, 5 and 9, so numeric comparison orders them and intermediate levels
    /// can be inserted later.
    /// </summary>
    [pbr::OriginalName("SEVERITY_UNSPECIFIED")] SeverityUnspecified = 0,
    /// <summary>
    /// Low severity.
    /// </summary>
    [pbr::OriginalName("S_LOW")] SLow = 1,
    /// <summary>
    /// Medium severity.
    /// </summary>
    [pbr::OriginalName("S_MEDIUM")] SMedium = 5,
    /// <summary>
    /// Critcal severity.
    /// </summary>
    [pbr::OriginalName("S_CRITICAL")] SCritical = 9,
  }

  /// <summary>
  /// Object status.
  /// </summary>
  public enum EStatus {
    /// <summary>
    /// the object has been added to the system
    /// </summary>
    [pbr::OriginalName("S_Added")] SAdded = 0,
    /// <summary>
    /// the object has been started and is about to enter the stopped state
    /// </summary>
    [pbr::OriginalName("S_Started")] SStarted = 1,
    /// <summary>
    /// starting has failed
    /// </summary>
    [pbr::OriginalName("S_StartingFailed")] SStartingFailed = 2,
    /// <summary>
    /// the object has been stopped and is about to enter the removed state
    /// </summary>
    [pbr::OriginalName("S_Stopped")] SStopped = 3,
    /// <summary>
    /// the object has been removed
    /// </summary>
    [pbr::OriginalName("S_Removed")] SRemoved = 4,
    /// <summary>
    /// the object has been abnormally terminated and is about to enter the removed state
    /// </summary>
    [pbr::OriginalName("S_Abended")] SAbended = 5,
    /// <summary>
    /// the object is trying to enter the started state
    /// </summary>
    [pbr::OriginalName("S_Starting")] SStarting = 6,
    /// <summary>
    /// the object is trying to enter the stopped state
    /// </summary>
    [pbr::OriginalName("S_Stopping")] SStopping = 7,
    /// <summary>
    /// the object has been reconfigured
    /// </summary>
    [pbr::OriginalName("S_Changed")] SChanged = 8,
    /// <summary>
    /// object should be running, but license failed
    /// </summary>
    [pbr::OriginalName("S_LicenseFailed")] SLicenseFailed = 9,
    /// <summary>
    /// The names 017's recognizer proxy gives a running service: started, or changed while running.
    /// </summary>
    [pbr::OriginalName("S_Started", PreferredAlias = false)] Started = 1,
    [pbr::OriginalName("S_Changed", PreferredAlias = false)] Modified = 8,
  }

  #endregion

}

#endregion Designer generated code
