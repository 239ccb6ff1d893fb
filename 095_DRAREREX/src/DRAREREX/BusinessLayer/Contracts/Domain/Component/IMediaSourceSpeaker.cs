using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using Norvivio.Bl.Domain;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// A speaker seen as a media source with an archive and an audio state. It can play, stop, be
/// tested and relay a microphone.
/// </summary>
public interface IMediaSourceSpeaker : IMediaSource, IMediaArchive, IAudioState, IDisposable
{
  /// <summary>
  /// Get audio sink end point
  /// </summary>
  string AccessPoint { get; }

  /// <summary>
  /// Get spectator volume
  /// </summary>
  int Volume { get; }

  /// <summary>
  /// Get play mode
  /// </summary>
  PlayMode PlayMode { get; }

  /// <summary>
  /// Start play on the speaker
  /// </summary>
  /// <param name="durationMs">Duration, ms</param>
  /// <param name="token">Cancellation token</param>
  /// <returns></returns>
  Task PlayAsync(int durationMs, CancellationToken token);

  /// <summary>
  /// Start play on the speaker
  /// </summary>
  /// <param name="token">Cancellation token</param>
  Task PlayAsync(CancellationToken token);

  /// <summary>
  /// Stop play on the speaker after delayMs milliseconds
  /// </summary>
  /// <param name="delayMs">Delay, ms</param>
  Task StopPlayAsync(int delayMs);

  /// <summary>
  /// Test speaker
  /// </summary>
  Task TestAsync();

  /// <summary>
  /// Get tracks played on the speaker
  /// </summary>
  IEnumerable<AudioPlayer> Tracks { get; }

  /// <summary>
  /// Busy state of the speaker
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
}
