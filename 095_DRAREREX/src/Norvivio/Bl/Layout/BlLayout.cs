#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.Layout {

  #region Enums
  /// <summary>
  /// Metadata averaging interval unit type.
  /// </summary>
  public enum EAveragingIntervalType {
    /// <summary>
    /// Wire names are matched exactly as written, including the spelling of DAYES and the singular
    /// MONTH; renaming them would break JSON mapping by name.
    /// </summary>
    [pbr::OriginalName("MINUTES")] Minutes = 0,
    [pbr::OriginalName("HOURS")] Hours = 1,
    [pbr::OriginalName("DAYES")] Dayes = 2,
    [pbr::OriginalName("WEEKS")] Weeks = 3,
    [pbr::OriginalName("MONTH")] Month = 4,
  }

  /// <summary>
  /// Enumeration of allowed values of camera stream resolution.
  /// </summary>
  public enum ECameraStreamResolution {
    /// <summary>
    /// Default.
    /// </summary>
    [pbr::OriginalName("CAMERA_STREAM_RESOLUTION_AUTO")] CameraStreamResolutionAuto = 0,
    /// <summary>
    /// Main stream.
    /// </summary>
    [pbr::OriginalName("CAMERA_STREAM_RESOLUTION_HIGH")] CameraStreamResolutionHigh = 1,
    /// <summary>
    /// Secondary stream.
    /// </summary>
    [pbr::OriginalName("CAMERA_STREAM_RESOLUTION_LOW")] CameraStreamResolutionLow = 2,
    /// <summary>
    /// Adaptive (with arbitrary resolution).
    /// </summary>
    [pbr::OriginalName("CAMERA_STREAM_RESOLUTION_ADAPTIVE")] CameraStreamResolutionAdaptive = 3,
  }

  /// <summary>
  /// Cell view mode type for the MapViewer widget.
  /// </summary>
  public enum EMapViewMode {
    /// <summary>
    /// Zero is the proto3 default, so an unset cell shows the layout only.
    /// </summary>
    [pbr::OriginalName("MAP_VIEW_MODE_LAYOUT_ONLY")] MapViewModeLayoutOnly = 0,
    [pbr::OriginalName("MAP_VIEW_MODE_MAP_AND_LAYOUT")] MapViewModeMapAndLayout = 1,
    [pbr::OriginalName("MAP_VIEW_MODE_MAP_ONLY")] MapViewModeMapOnly = 2,
    [pbr::OriginalName("MAP_VIEW_MODE_IMMERSION")] MapViewModeImmersion = 3,
  }

  /// <summary>
  /// Video processing filter.
  /// </summary>
  public enum EVideoFilterType {
    /// <summary>
    /// This wire name carries the type name as a prefix, unlike the other filters, so generated
    /// code strips it to plain Unspecified.
    /// </summary>
    [pbr::OriginalName("EVideoFilterType_UNSPECIFIED")] Unspecified = 0,
    [pbr::OriginalName("CONTRAST_VIDEO_FILTER")] ContrastVideoFilter = 1,
    [pbr::OriginalName("SHARPNESS_VIDEO_FILTER")] SharpnessVideoFilter = 2,
    [pbr::OriginalName("DEINTERLACE_VIDEO_FILTER")] DeinterlaceVideoFilter = 3,
  }

  /// <summary>
  /// Enumeration of allowed values of camera modes details.
  /// </summary>
  public enum EViewMode {
    /// <summary>
    /// Default. Layout items and camera names only.
    /// </summary>
    [pbr::OriginalName("VIEW_MODE_ONLY_META")] ViewModeOnlyMeta = 0,
    /// <summary>
    /// Advanced mode with camera resources details.
    /// </summary>
    [pbr::OriginalName("VIEW_MODE_FULL")] ViewModeFull = 1,
    // older contract's name, for its callers (038 DomainComponentCollections.ComponentChangesLayoutsAndMaps.cs)
    [pbr::OriginalName("VIEW_MODE_FLAT")] Flat = 2,
  }

  #endregion

}

#endregion Designer generated code
