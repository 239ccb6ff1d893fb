namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// Defines PTZ play mode
/// </summary>
public enum PlayState
{
  /// <summary>
  /// Play without video data, play with video data, or no play.
  /// </summary>
  WithoutVideoData,
  WithVideoData,
  None,
  // older contract's name for no play, for its callers (017 MicrophoneImpl.cs)
  Stopped = None,
  // The video model's name for audio played with its video (083 VideoMonitorModel)
  Running = WithVideoData
}
