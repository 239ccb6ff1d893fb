using System;

#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// The resolution choice for a camera stream. Auto is the default (0).
/// </summary>
[Serializable]
public enum CameraStreamResolution
{
  Auto,
  High,
  Low,
  Manual,
  /// <summary>A medium resolution between the main and the sub stream.</summary>
  Med,
  // The camera's main and sub streams under the names the video models use.
  Main = High,
  Sub = Low,
  // older contract's names, for their callers (133 ResolutionSelectionPanel); OTHER is the manually chosen stream
  AUTO = Auto,
  HIGH = High,
  LOW = Low,
  OTHER = Manual,
  Custom = Manual,
  // The monitor's names (119 MonitorController)
  HighResolution = High,
  // The message board's name (034 MessageBoard) for the stream of its large preview
  Large = High,
  LowResolution = Low,
  // The default choice under the name 083's video data collection uses
  Default = Auto,
  // The main form's name (046 Controllers/MainFormController) for the one stream of a camera without a
  // separate (sub) stream: its main stream
  P720 = High,
  // The stream quality label's name (133 StreamQuality) for the manually chosen stream
  Other = Manual,
  // The text event source's preview (111 TextEventSourceController)
  Medium = Med
}
