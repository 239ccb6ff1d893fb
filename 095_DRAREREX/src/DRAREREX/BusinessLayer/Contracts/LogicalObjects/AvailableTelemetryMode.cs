using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// Flags, one bit per ability, so modes combine. For example 1 | 256 = 257 means continuous
/// joystick plus presets.
/// </summary>
[Flags]
public enum AvailableTelemetryMode
{
  /// <summary>
  ///  None available modes.
  /// </summary>
  None = 0,

  /// <summary>
  /// Continuous joystick mode
  /// </summary>
  ContinuousJoystick = 1,

  /// <summary>
  /// Discrete joystick mode
  /// </summary>
  DiscreteJoystick = 2,

  /// <summary>
  /// Continuous focus lever mode
  /// </summary>
  ContinuousFocusLever = 4, // 2 ^ 2

  /// <summary>
  /// Discrete focus lever mode
  /// </summary>
  DiscreteFocusLever = 8,

  /// <summary>
  /// Continuous iris lever mode
  /// </summary>
  ContinuousIrisLever = 16, // 2 ^ 4

  /// <summary>
  /// Discrete iris lever mode
  /// </summary>
  DiscreteIrisLever = 32,

  /// <summary>
  /// Continuous zoom mode
  /// </summary>
  ContinuousZoomLever = 64, // 2 ^ 6

  /// <summary>
  /// Discrete zoom mode
  /// </summary>
  DiscreteZoomLever = 128,

  /// <summary>
  /// Presets mode
  /// </summary>
  Presets = 256, // 2 ^ 8
  /// <summary>
  /// Autofocus is available.
  /// </summary>
  AutoFocus = 512,
  /// <summary>
  /// Discrete control takes priority over continuous control.
  /// </summary>
  DiscreteOverContinous = 1024,

  /// <summary>
  /// Tours
  /// </summary>
  Tours = 2048,

  /// <summary>
  /// Pan and tilt, continuous or discrete.
  /// </summary>
  PanTilt = ContinuousJoystick | DiscreteJoystick,

  /// <summary>
  /// Focus, continuous or discrete.
  /// </summary>
  Focus = ContinuousFocusLever | DiscreteFocusLever,

  // The names the telemetry controller gives the same flags.
  MoveContinuous = ContinuousJoystick,
  MoveDiscrete = DiscreteJoystick,
  FocusContinuous = ContinuousFocusLever,
  FocusDiscrete = DiscreteFocusLever,
  IrisContinuous = ContinuousIrisLever,
  IrisDiscrete = DiscreteIrisLever,
  ZoomContinuous = ContinuousZoomLever,
  ZoomDiscrete = DiscreteZoomLever,

  // The telemetry service's names (131 Telemetry/TelemetryService): a relative mode is the discrete step the
  // controller sends as DiscreteMove (RelMode).
  RelativeMoveMode = DiscreteJoystick,
  RelativeFocusMode = DiscreteFocusLever,
  RelativeIrisMode = DiscreteIrisLever,
  RelativeZoomMode = DiscreteZoomLever,
  AutoFocusMode = AutoFocus,
  PresetMode = Presets,
  SwitchableMode = DiscreteOverContinous,
  // older contract's names, for its callers (131 Telemetry/TelemetryService)
  AbsoluteMoveMode = 4096,
  AbsoluteFocusMode = 8192,
  AbsoluteIrisMode = 16384,
  AbsoluteZoomMode = 32768,
  // The telemetry panel's names (133 TelemetryPanel): continuous and step pan/tilt, the levers' step modes, and
  // a camera driven by steps even where it could move continuously
  Continuous = ContinuousJoystick,
  DiscreteLowSpeed = DiscreteJoystick,
  FocusLowSpeed = DiscreteFocusLever,
  IrisLowSpeed = DiscreteIrisLever,
  ZoomLowSpeed = DiscreteZoomLever,
  AnyStep = DiscreteOverContinous
}
