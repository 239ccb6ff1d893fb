#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.Domain {

  #region Enums
  /// <summary>
  /// Component types.
  /// </summary>
  public enum EComponentType {
    /// <summary>
    /// Zero is the proto3 default, so an unset component type arrives as unspecified; callers
    /// should not treat it as a real device.
    /// </summary>
    [pbr::OriginalName("CT_UNSPECIFIED")] CtUnspecified = 0,
    /// <summary>
    /// An ordinary IP camera, within this system installation.
    /// </summary>
    [pbr::OriginalName("CT_RAY")] CtRay = 1,
    /// <summary>
    /// Relay device type.
    /// </summary>
    [pbr::OriginalName("CT_RELAY")] CtRelay = 2,
    /// <summary>
    /// Unlike the host speaker below, this value has no summary; only the wire name distinguishes
    /// it.
    /// </summary>
    [pbr::OriginalName("CT_SPEAKER")] CtSpeaker = 3,
    /// <summary>
    /// System speaker located on the system server.
    /// </summary>
    [pbr::OriginalName("CT_HOST_SPEAKER")] CtHostSpeaker = 4,
    /// <summary>
    /// Microphone, located on a network device.
    /// </summary>
    [pbr::OriginalName("CT_MICROPHONE")] CtMicrophone = 5,
    /// <summary>
    /// Data export agent.
    /// </summary>
    [pbr::OriginalName("CT_EXPORT_AGENT")] CtExportAgent = 6,
    /// <summary>
    /// Email module.
    /// </summary>
    [pbr::OriginalName("CT_EMAIL_MODULE")] CtEmailModule = 7,
    /// <summary>
    /// GSM module.
    /// </summary>
    [pbr::OriginalName("CT_GSM_MODULE")] CtGsmModule = 8,
    /// <summary>
    /// Analytical detector.
    /// </summary>
    [pbr::OriginalName("CT_DETECTOR")] CtDetector = 9,
    /// <summary>
    /// Text source.
    /// </summary>
    [pbr::OriginalName("CT_TEXT_SOURCE")] CtTextSource = 10,
    /// <summary>
    /// Video stream.
    /// </summary>
    [pbr::OriginalName("CT_VIDEO_STREAMING")] CtVideoStreaming = 11,
    /// <summary>
    /// Telemetry.
    /// </summary>
    [pbr::OriginalName("CT_TELEMETRY")] CtTelemetry = 12,
  }

  /// <summary>
  /// The type of archive storage: either block-based, or object-based.
  /// </summary>
  public enum EStorageType {
    /// <summary>
    /// The block-based type.
    /// </summary>
    [pbr::OriginalName("ST_BLOCK")] StBlock = 0,
    /// <summary>
    /// The object-based type.
    /// </summary>
    [pbr::OriginalName("ST_OBJECT")] StObject = 1,
    /// <summary>
    /// The embedded type: i.e. an archive, embedded into IP device.
    /// </summary>
    [pbr::OriginalName("ST_EMBEDDED")] StEmbedded = 2,
    /// <summary>
    /// The name the device classes give the embedded type: storage in the device's hardware.
    /// </summary>
    [pbr::OriginalName("ST_EMBEDDED", PreferredAlias = false)] Hardware = 2,
    [pbr::OriginalName("ST_EMBEDDED", PreferredAlias = false)] SatBlob = 2,
    // older contract's name, for its callers (017 BaseArchiveBindableComponent.cs)
    [pbr::OriginalName("ST_REPLICA")] Replica = 3,
  }

  /// <summary>
  /// The system integrity. Describes the damage found in a specific file module.
  /// </summary>
  public enum ESystemIntegrityFileError {
    /// <summary>
    /// Zero is the proto3 default, so a file error with the field omitted reads as file not found,
    /// not as no error.
    /// </summary>
    [pbr::OriginalName("SI_FILE_NOT_FOUND")] SiFileNotFound = 0,
    [pbr::OriginalName("SI_FILE_MODIFIED")] SiFileModified = 1,
    [pbr::OriginalName("SI_FILE_FORBIDDEN")] SiFileForbidden = 2,
  }

  /// <summary>
  /// The system integrity. System state in each of the six types of system modules.
  /// </summary>
  public enum ESystemIntegrityState {
    /// <summary>
    /// Zero is the proto3 default, so an unset state reads as unknown rather than compromised or
    /// trusted.
    /// </summary>
    [pbr::OriginalName("SI_UNKNOWN")] SiUnknown = 0,
    [pbr::OriginalName("SI_COMPROMISED")] SiCompromised = 1,
    [pbr::OriginalName("SI_TRUSTED")] SiTrusted = 2,
    // older contract's names, for their callers (046 FormExtenders/TopPanelExtender)
    [pbr::OriginalName("SI_COMPROMISED", PreferredAlias = false)] EG_HOST_UNTRUSTED = 1,
    [pbr::OriginalName("SI_TRUSTED", PreferredAlias = false)] EG_HOST_TRUSTED = 2,
  }

  /// <summary>
  /// Enumeration for view mode of a camera resources returned in response to
  /// camera system request.
  /// </summary>
  public enum EViewMode {
    /// <summary>
    /// List of resources will not have child objects
    /// (microphone, speaker, detector)
    /// </summary>
    [pbr::OriginalName("VIEW_MODE_NO_CHILD_OBJECTS")] ViewModeNoChildObjects = 0,
    /// <summary>
    /// List of camera resources will contain full set of requested objects
    /// </summary>
    [pbr::OriginalName("VIEW_MODE_FULL")] ViewModeFull = 1,
    /// <summary>
    /// The names 017's camera discovery gives the same modes (Sdk: stripped, without child objects).
    /// </summary>
    [pbr::OriginalName("VIEW_MODE_NO_CHILD_OBJECTS", PreferredAlias = false)] Sdk = 0,
    [pbr::OriginalName("VIEW_MODE_FULL", PreferredAlias = false)] Full = 1,
    // older contract's name, for its callers (133 GroupComponentDataSource): captions only
    [pbr::OriginalName("VIEW_MODE_CAPTION")] ViewModeCaption = 2,
    // older contract's names, for its callers (133 MacroObjectRuleView): every node's components, or the own node's only
    [pbr::OriginalName("VIEW_MODE_ALL")] All = 3,
    [pbr::OriginalName("VIEW_MODE_OWN")] Own = 4,
  }

  /// <summary>
  /// Playback mode.
  /// </summary>
  public enum PlayMode {
    /// <summary>
    /// Stopped.
    /// </summary>
    [pbr::OriginalName("PLAY_MODE_NONE")] None = 0,
    /// <summary>
    /// Playback on the client.
    /// </summary>
    [pbr::OriginalName("PLAY_MODE_ONCLIENT")] Onclient = 1,
    /// <summary>
    /// Playback on the server.
    /// </summary>
    [pbr::OriginalName("PLAY_MODE_ONSERVER")] Onserver = 2,
    // older contract's names, for their callers (133 VoiceOnClientStartRuleView, VoiceOnClientStopRuleView, VoiceOnServerRuleView)
    [pbr::OriginalName("PLAY_MODE_BYQUEUE")] ByQueue = 3,
    [pbr::OriginalName("PLAY_MODE_ONLYAUDIO")] OnlyAudio = 4,
  }

  #endregion
}

#endregion Designer generated code
