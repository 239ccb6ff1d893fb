namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// The interface describing the telemetry ability set.
/// </summary>
public interface ITelemetryCapabilities
{
  /// <summary>
  /// Each check is asked per mode, so a device can support continuous move but not discrete move.
  /// </summary>
  bool IsMoveSupported(TelemetryParamMode mode);

  bool IsFocusSupported(TelemetryParamMode mode);

  bool IsZoomSupported(TelemetryParamMode mode);

  bool IsIrisSupported(TelemetryParamMode mode);

  /// <summary>
  /// Gets the maximum amount of presets in device.
  /// </summary>
  int MaximumPresetCount { get; }

  /// <summary>
  /// Whether device supports move to absolute screen coordinates.
  /// </summary>
  bool IsPointMoveSupported { get; }

  /// <summary>
  /// Whether device supports area zoom.
  /// </summary>
  bool IsAreaZoomSupported { get; }

  /// <summary>
  /// Gets value indicating whether device supports tours.
  /// </summary>
  bool IsToursSupported { get; }
}
