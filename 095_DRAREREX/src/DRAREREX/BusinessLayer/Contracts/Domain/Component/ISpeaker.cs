using System;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// Speaker equipment with a sink endpoint, where pushed audio goes.
/// </summary>
public interface ISpeaker : IEquipmentComponent
{
  /// <summary>
  /// Returns pipe for data pushing
  /// </summary>
  string SinkEndpoint { get; }

  /// <summary>
  /// Returns the busy state of speaker. It is true when a microphone is connected. 
  /// </summary>
  bool IsBusy { get; }

  /// <summary>
  /// Attach audio grabber for recording sound from the microphone and relaying it to speaker.
  /// </summary>
  /// <param name="deviceId"></param>
  /// The identifier of device represented by microphone
  /// <param name="sensitivity"></param>
  /// The sensitivity of the audio grabber while relaying audio signal from the microphone to speaker.
  /// <returns>Disposable instance to stop grabbing and detach audio grabber</returns>
  /// <remarks>
  /// The speaker will be automatically busy while grabber is active.
  /// If you dispose returned object audio grabber will be detached and speaker become free.
  /// </remarks>
  IDisposable GrabAudioFromMicrophone(int deviceId, int sensitivity);

  /// <summary>
  /// Whether the speaker is broadcasting now. It can be set from outside.
  /// </summary>
  bool IsBroadcasting { get; set; }
}
