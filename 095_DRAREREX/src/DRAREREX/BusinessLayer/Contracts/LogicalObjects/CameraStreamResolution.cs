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
  Sub = Low
}
