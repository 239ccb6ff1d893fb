using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using Norvivio.Bl.Security;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// A microphone taken as equipment, a media source and an archive. Access sets what the current
/// user may do with it.
/// </summary>
public interface IMicrophone : IEquipmentComponent, IMediaSource, IMediaArchive, IAudioState
{
  /// <summary>
  /// Get microphone access level
  /// </summary>
  EMicrophoneAccess Access { get; }

  /// <summary>
  /// Get/set audio chunk of data if supported
  /// </summary>
  AudioData AudioData { get; set; }

  /// <summary>
  /// Busy state of microphone
  /// </summary>
  bool IsBusy { get; }

  /// <summary>
  /// Raised when the audio grabber has changed.
  /// </summary>
  event EventHandler AudioSourceChanged;

  /// <summary>
  /// Disposes audio grabber instance if it was created in ValvaRio mode.
  /// </summary>
  void DisposeAudioSource();

  /// <summary>
  /// Grants the role the permissions (by id, each with its parameter) on the microphone (older set-up command).
  /// </summary>
  void SetRolePermissions(Guid roleId, Guid[] permissionIds, string[] parameters);
}
