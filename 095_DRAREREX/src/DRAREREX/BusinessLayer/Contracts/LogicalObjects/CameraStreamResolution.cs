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
  Manual
}
