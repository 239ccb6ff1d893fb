#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.Discovery {

  #region Enums
  /// <summary>
  /// Enumeration of device categories.
  /// </summary>
  public enum EDeviceCategory {
    /// <summary>
    /// Equipment category is not specified.
    /// </summary>
    [pbr::OriginalName("DEVICE_CATEGORY_UNSPECIFIED")] DeviceCategoryUnspecified = 0,
    /// <summary>
    /// IP equipment (mostly, cameras).
    /// </summary>
    [pbr::OriginalName("IP_DEVICE")] IpDevice = 1,
    /// <summary>
    /// IP equipment with embedded data storage (mostly, cameras).
    /// </summary>
    [pbr::OriginalName("IP_DEVICE_WITH_STORAGE")] IpDeviceWithStorage = 2,
    /// <summary>
    /// Text event devices (mostly, payment terminals).
    /// </summary>
    [pbr::OriginalName("TEXT_EVENT_DEVICE")] TextEventDevice = 3,
    /// <summary>
    /// Embedded ACFA equipment.
    /// </summary>
    [pbr::OriginalName("ACFA_DEVICE")] AcfaDevice = 4,
  }

  /// <summary>
  /// The progress state enum.
  /// </summary>
  public enum EProgressState {
    /// <summary>
    /// Zero is the proto3 default, so a message that omits the state reads as never ran rather than
    /// as an error.
    /// </summary>
    [pbr::OriginalName("PROGRESS_STATE_NEVER_RAN")] ProgressStateNeverRan = 0,
    [pbr::OriginalName("PROGRESS_STATE_RUNNING")] ProgressStateRunning = 1,
    [pbr::OriginalName("PROGRESS_STATE_COMPLETED")] ProgressStateCompleted = 2,
    [pbr::OriginalName("PROGRESS_STATE_INTERRUPTED")] ProgressStateInterrupted = 3,
    /// <summary>
    /// The name 017's camera discovery gives a run in progress.
    /// </summary>
    [pbr::OriginalName("PROGRESS_STATE_RUNNING", PreferredAlias = false)] Discovering = 1,
  }

  /// <summary>
  /// Enumeration of levels of platform support supported by equipment,
  /// as well as ACFA equipment with embedded Video Service.
  /// </summary>
  public enum ESupportMode {
    /// <summary>
    /// Equipment is not supported yet.
    /// </summary>
    [pbr::OriginalName("UNSUPPORTED")] Unsupported = 0,
    /// <summary>
    /// Basic equipment iteraction commands are defined (for example, Ping).
    /// </summary>
    [pbr::OriginalName("PARTIAL_SUPPORT")] PartialSupport = 1,
    /// <summary>
    /// All relevant interaction commands are defined.
    /// </summary>
    [pbr::OriginalName("FULL_SUPPORT")] FullSupport = 2,
    /// <summary>
    /// The names 017's unit factories give the same modes: None, a factory no device is supported by; Executable,
    /// one that creates its unit fully (the default).
    /// </summary>
    [pbr::OriginalName("UNSUPPORTED", PreferredAlias = false)] None = 0,
    [pbr::OriginalName("FULL_SUPPORT", PreferredAlias = false)] Executable = 2,
  }

  #endregion

}

#endregion Designer generated code
