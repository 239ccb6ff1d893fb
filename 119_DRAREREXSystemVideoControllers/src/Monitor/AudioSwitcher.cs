/*
 * Keeps a single audio-playback owner, a channel id plus microphone stored as an
 * AudioPlaybackOwnership value, where a channel id of -1 counts as no owner. It drives audio
 * connect, disconnect and volume on the video model for the owner's inner viewport. It registers
 * itself with an IAudioSwitcherManager from the service locator on construction and removes itself
 * in Dispose. Choosing a microphone on a channel clears the current microphone on every other
 * channel, connects audio unless muted, hooks that channel's volume event and records ownership.
 * Later volume changes go to the model and are copied to other channels showing the same camera
 * with the same last microphone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    internal class AudioSwitcher : IAudioSwitcher
    {
        private readonly IVideoMonitorModelProxy _videoModel;
        private readonly IMonitorController _monitorController;
        /// <summary>
        /// Replaced as a whole through Create or CreateEmpty rather than modified field by field.
        /// </summary>
        private AudioPlaybackOwnership _audioPlaybackOwnership;
        private readonly IVideoChannelCollection _channelCollection;
        private readonly IAudioSwitcherManager _audioSwitcherManager;

        public AudioSwitcher(IVideoMonitorModelProxy model, IVideoChannelCollection channelCollection, IMonitorController monitorController)
        {
            _videoModel = Guard.ArgumentNotNull(model, "model");
            _channelCollection = Guard.ArgumentNotNull(channelCollection, "channelCollection");
            _monitorController = Guard.ArgumentNotNull(monitorController, "monitorController");
            _audioPlaybackOwnership = AudioPlaybackOwnership.CreateEmpty();
            _audioSwitcherManager = ServiceLocator.GetInstance<IAudioSwitcherManager>();
            _audioSwitcherManager.Add(this);
        }

        /// <summary>
        /// Raised just before each ConnectAudio call, through onAudioConnection.
        /// </summary>
        public event EventHandler ConnectToAudioRequired;

        public int AudioPlaybackOwnershipChannelId => _audioPlaybackOwnership.ChannelId;

        /// <summary>
        /// Acts only when channelId is the current owner. It reconnects the stored microphone at
        /// the channel's current volume, provided the permission check passes and the channel is
        /// not muted.
        /// </summary>
        public void RestoreAudioPlayback(int channelId)
        {
            if (!IsAudioPlaybackSwitchedOnFor(channelId))
            {
                return;
            }

            IVideoChannel channel = _channelCollection.GetVideoChannel(_audioPlaybackOwnership.ChannelId);
            // The owning channel has gone, so ownership is dropped instead of reconnecting.
            if (channel == null)
            {
                Log.Error("Cannot reconnect audio. There is no video channel with the required id to reconnect audio in.");
                resetCurrentAudioPlayback();
                return;
            }

            if (canAssignMicrophoneToChannel(channel) && !channel.SoundController.IsAudioMuted)
            {
                var innerVideoViewportIndex = _monitorController.GetInnerViewportId(_audioPlaybackOwnership.ChannelId);
                IMicrophone currentMicrophone = _audioPlaybackOwnership.Microphone;

                connectAudio(innerVideoViewportIndex, currentMicrophone, channel.SoundController.AudioVolume);
            }
        }

        /// <summary>
        /// Disposes the microphone source and disconnects audio but keeps ownership, so
        /// RestoreAudioPlayback can reconnect later; Mute relies on this pairing.
        /// </summary>
        public void CancelAudioPlayback(int channelId)
        {
            if (!IsAudioPlaybackSwitchedOnFor(channelId))
            {
                return;
            }

            var innerVideoViewportIndex = _monitorController.GetInnerViewportId(_audioPlaybackOwnership.ChannelId);
            _audioPlaybackOwnership.Microphone?.DisposeAudioSource();
            _videoModel.Model.DisconnectAudio(innerVideoViewportIndex, true);
        }

        public void RevokeAudioPlaybackOwnershipIfChannelMatch(int channelId)
        {
            // resetCurrentAudioPlayback does nothing when there is no owner, so passing -1 while
            // unowned has no effect.
            if (_audioPlaybackOwnership.ChannelId == channelId)
            {
                resetCurrentAudioPlayback();
            }
        }

        public void RevokeAudioPlaybackOwnershipIfNoRights(int channelId, IEnumerable<IMicrophone> availableMicrophones)
        {
            // Revokes when this channel is the owner and its microphone is not among the available
            // ones, compared with the sequence's default equality.
            if (isRevocationOfAudioPlaybackOwnershipRequiredFor(channelId, availableMicrophones))
            {
                RevokeCurrentAudioPlaybackOwnership();
            }
        }

        public void RevokeAudioPlaybackOwnershipIfChannelRemoved()
        {
            if (isRevocationOfAudioPlaybackOwnershipRequired())
            {
                RevokeCurrentAudioPlaybackOwnership();
            }
        }

        public void RevokeCurrentAudioPlaybackOwnership()
        {
            resetCurrentAudioPlayback();
        }

        /// <summary>
        /// Finds another channel whose camera adapter and last microphone are the same instances as
        /// those given. The first match's volume is returned with true; with no match, volume stays
        /// 0 and the result is false.
        /// </summary>
        public bool GetAudioVolumeFromAnySameCamera(int channelId, ICameraAdapter cameraAdapter, IMicrophone microphone, out int volume)
        {
            volume = 0;
            foreach (var ch in _channelCollection.Channels)
            {
                if (ch.ChannelId != channelId && ReferenceEquals(ch.Camera, cameraAdapter) && ReferenceEquals(ch.SoundController.LastMicrophone, microphone))
                {
                    volume = ch.SoundController.AudioVolume;
                    return true;
                }
            }
            return false;
        }

        public void ProcessMicrophoneChanged(int channelId, IMicrophone microphone)
        {
            var innerVideoViewportIndex = _monitorController.GetInnerViewportId(channelId);
            // -1 means the monitor controller has no inner viewport for this channel.
            if (innerVideoViewportIndex == -1)
            {
                Log.Error("Channel not found.");
                return;
            }

            var channel = _channelCollection.GetVideoChannel(channelId);
            if (channel == null)
            {
                Log.Error($"Channel not found for microphone change. channelId={channelId}");
                return;
            }

            // When the new microphone belongs to this channel's camera and is not busy, the
            // viewport's audio is disconnected and the previous owner's source is disposed before
            // the new connection.
            if (microphone     != null && channel.Camera != null            &&
                channel.Camera.Microphones.Contains(microphone)              &&
                !microphone.IsBusy)
            {
                _videoModel.Model.DisconnectAudio(innerVideoViewportIndex, true);
                resetAudioPlaybackOwnership();
            }

            // A null microphone only unhooks the volume handler; ownership is left as it is.
            if (microphone == null)
            {
                channel.SoundController.AudioVolumeChanged -= videoChannel_AudioVolumeChanged;
                return;
            }

            // Only one channel keeps a current microphone: every other channel's is cleared.
            foreach (var ch in _channelCollection.Channels)
            {
                if (ch.ChannelId != channelId && ch.SoundController.CurrentMicrophone != null)
                {
                    ch.SoundController.CurrentMicrophone = null;
                }
            }

            // A muted channel still becomes owner without connecting, so a later
            // RestoreAudioPlayback can connect it.
            if (!channel.SoundController.IsAudioMuted)
            {
                connectAudio(innerVideoViewportIndex, microphone, channel.SoundController.AudioVolume);
            }

            channel.SoundController.AudioVolumeChanged += videoChannel_AudioVolumeChanged;
            SetAudioPlaybackOwnership(channelId, microphone);
        }

        /// <summary>
        /// Stops working audio sources on every channel except the given one; an unknown channel id
        /// changes nothing.
        /// </summary>
        public void BeginSpeakerListen(int channelId)
        {
            if (_channelCollection.GetVideoChannel(channelId) == null)
            {
                return;
            }

            foreach (var channel in _channelCollection.Channels)
            {
                if (channel.ChannelId != channelId)
                {
                    stopSpeakerOn(channel);
                }
            }


        }

        /// <summary>
        /// Muting cancels playback but keeps ownership, and unmuting restores it. Both do nothing
        /// when there is no owner.
        /// </summary>
        public void Mute(bool isMute)
        {
            if (isMute)
            {
                CancelAudioPlayback(_audioPlaybackOwnership.ChannelId);
            }
            else
            {
                RestoreAudioPlayback(_audioPlaybackOwnership.ChannelId);
            }
        }

        public void MuteVolume(bool isMute)
        {
            int innerViewportId = _monitorController.GetInnerViewportId(_audioPlaybackOwnership.ChannelId);
            IVideoChannel channel = _channelCollection.GetVideoChannel(_audioPlaybackOwnership.ChannelId);
            if (channel == null)
            {
                return;
            }
            var currentMicrophone = _audioPlaybackOwnership.Microphone;
            // Changes the volume but not the connection. For example, with the channel volume at
            // 70, muting sends 0 and unmuting sends 70.
            var volume = isMute ? 0 : channel.SoundController.AudioVolume;
            _videoModel.Model.SetAudioVolume(innerViewportId, currentMicrophone, volume);
        }

        public bool IsAudioPlaybackSwitchedOnFor(int channelId)
        {
            return isAudioPlaybackSwitchedOn() && _audioPlaybackOwnership.ChannelId == channelId;
        }

        public void Dispose()
        {
            // Only the owning channel's volume handler is removed here.
            _audioSwitcherManager.Remove(this);
            var scp = _channelCollection.GetVideoChannel(_audioPlaybackOwnership.ChannelId);
            if (scp != null)
            {
                scp.SoundController.AudioVolumeChanged -= videoChannel_AudioVolumeChanged;
            }
        }

        private void connectAudio(int viewportId, IMicrophone microphone, int audioVolume)
        {
            onAudioConnection();
            _videoModel.Model.ConnectAudio(viewportId, microphone, audioVolume);
        }

        private static void stopSpeakerOn(IVideoChannel channel)
        {
            var audioSourceAdapter = channel.Camera?.AudioSourceAdapter;
            // Sources that are missing or not working are left alone; a stopped source also has
            // its level indicator shown as muted.
            if (audioSourceAdapter == null || !audioSourceAdapter.IsWorking)
            {
                return;
            }
            audioSourceAdapter.Stop();
            channel.View.Elements.View.AudioSourceLevel.IsMuted = true;
        }

        private bool isAudioPlaybackSwitchedOn()
        {
            return !(_audioPlaybackOwnership.ChannelId == -1);
        }

        public void SetAudioPlaybackOwnership(int channelId, IMicrophone microphone)
        {
            _audioPlaybackOwnership = AudioPlaybackOwnership.Create(channelId, microphone);
        }

        private bool canAssignMicrophoneToChannel(IVideoChannel videoChannel)
        {
            ICameraAdapter cameraAdapter = videoChannel.Camera;
            // Requires a camera adapter with a camera, a current owner, and microphone access for
            // the owner's microphone at the level the channel requires.
            return cameraAdapter != null && 
                cameraAdapter.Camera != null && isAudioPlaybackSwitchedOn() && SecurityPermissionChecker.CheckMicrophoneAccess(_audioPlaybackOwnership.Microphone, videoChannel.GetRequiredMicrophoneAccess());
        }

        private void resetCurrentAudioPlayback()
        {
            if (!isAudioPlaybackSwitchedOn())
            {
                return;
            }

            // The owner's channel id is read before the reset below replaces ownership with an
            // empty value.
            setChannelCurrentMicrophoneIfChannelExists(_audioPlaybackOwnership.ChannelId, null);
            resetAudioPlaybackOwnership();
        }

        private void resetAudioPlaybackOwnership()
        {
            _audioPlaybackOwnership.Microphone?.DisposeAudioSource();
            _audioPlaybackOwnership = AudioPlaybackOwnership.CreateEmpty();
        }

        private void setChannelCurrentMicrophoneIfChannelExists(int channelId, IMicrophone microphone)
        {
            var channel = _channelCollection.GetVideoChannel(channelId);
            if (channel != null)
            {
                channel.SoundController.CurrentMicrophone = microphone;
            }
        }

        private bool isRevocationOfAudioPlaybackOwnershipRequiredFor(int channelId, IEnumerable<IMicrophone> availableMicrophones)
        {
            return _audioPlaybackOwnership.ChannelId == channelId && !availableMicrophones.Contains(_audioPlaybackOwnership.Microphone);
        }

        private bool isRevocationOfAudioPlaybackOwnershipRequired()
        {
            // Owner exists but its channel is no longer in the collection.
            return isAudioPlaybackSwitchedOn() && _channelCollection.GetVideoChannel(_audioPlaybackOwnership.ChannelId) == null;
        }

        private void synchronizeAudioVolumeToAllSameCameras(int channelId, ICameraAdapter cameraAdapter, IMicrophone microphone, int volume)
        {
            foreach (var ch in _channelCollection.Channels)
            {
                if (ch.ChannelId != channelId && ReferenceEquals(ch.Camera, cameraAdapter) && ReferenceEquals(ch.SoundController.LastMicrophone, microphone))
                {
                    ch.SoundController.AudioVolume = volume;
                }
            }
        }

        /// <summary>
        /// The sender must be a sound controller. The model volume is set through the internal id
        /// taken from the channel's video data, then copied to channels with the same camera and
        /// last microphone.
        /// </summary>
        private void videoChannel_AudioVolumeChanged(object sender, DataEventArgs<int> e)
        {
            var scp = sender as ISoundController;
            if (scp == null)
            {
                return;
            }

            var vc = scp.Channel;
            var vmmp = _videoModel.Model;
            var internalId = vmmp.GetInternalId(vc.VideoData);
            vmmp.SetAudioVolume(internalId, vc.SoundController.CurrentMicrophone, e.Data);
            synchronizeAudioVolumeToAllSameCameras(vc.ChannelId, vc.Camera, vc.SoundController.CurrentMicrophone, e.Data);
        }

        private void onAudioConnection()
        {
            ConnectToAudioRequired.Call(this);
        }

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<AudioSwitcher>();
    }
}
