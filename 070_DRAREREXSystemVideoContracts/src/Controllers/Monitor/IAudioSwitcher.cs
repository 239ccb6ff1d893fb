/*
 * Declares a disposable switcher that tracks which channel, by id, owns audio playback. Ownership
 * is set together with a microphone. It is revoked in one of four ways: outright, when the channel
 * id matches, when rights are lacking against the available microphones, or when the channel is
 * removed. The switcher also mutes, cancels and restores playback per channel, and asks for an
 * audio connection through an event.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    public interface IAudioSwitcher : IDisposable
    {
        event EventHandler ConnectToAudioRequired;
        int AudioPlaybackOwnershipChannelId { get; }
        void CancelAudioPlayback(int channelId);
        void RestoreAudioPlayback(int channelId);
        void RevokeCurrentAudioPlaybackOwnership();
        void RevokeAudioPlaybackOwnershipIfChannelMatch(int channelId);
        void RevokeAudioPlaybackOwnershipIfNoRights(int channelId, IEnumerable<IMicrophone> availableMicrophones);
        void RevokeAudioPlaybackOwnershipIfChannelRemoved();
        bool GetAudioVolumeFromAnySameCamera(int channelId, ICameraAdapter cameraAdapter, IMicrophone microphone, out int volume);
        void ProcessMicrophoneChanged(int channelId, IMicrophone microphone);
        void BeginSpeakerListen(int channelId);
        void Mute(bool isMute);
        void MuteVolume(bool isMute);
        bool IsAudioPlaybackSwitchedOnFor(int channelId);
        void SetAudioPlaybackOwnership(int channelId, IMicrophone microphone);
    }
}
