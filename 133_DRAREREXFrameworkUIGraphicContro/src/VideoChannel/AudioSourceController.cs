/*
 * Shows, mutes and enables the audio level control of a video channel according to the camera's
 * audio source adapter. The adapter is taken from the channel's camera on construction, on video
 * source change and on selection, and its handlers are released on deselection. The level is
 * visible only when the adapter reports the source available, the channel view is selected and the
 * channel state is Started. Mute toggles on the control start or stop the adapter, and while the
 * channel is selected each prepared scene refreshes the enabled state at most once per 200 ms.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SoundLevel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame.Titles;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
	public class AudioSourceController
	{
		#region Fields

		private readonly ISoundLevel _soundLevel;
		/// <summary>
		/// Minimum interval between two enabled-state refreshes from PrepareSceneExecuted.
		/// </summary>
		private readonly TimeSpan _delta = TimeSpan.FromMilliseconds(200);
		/// <summary>
		/// Starts at construction time, so the first refresh comes at least 200 ms later.
		/// </summary>
		private DateTime _lastUpdateTime = DateTime.UtcNow;

		private IVideoChannel _channel;
		private IAudioSourceAdapter _audioSourceAdapter;

		#endregion

		/// <summary>
		/// The adapter is taken before the first visibility check so that check sees it.
		/// PrepareSceneExecuted is subscribed only when the channel becomes selected.
		/// </summary>
		public AudioSourceController(IVideoChannel channel)
		{
			_channel = channel.ArgumentNotNull(nameof (channel));
			_soundLevel = _channel.View.Elements.View.AudioSourceLevel;

            trySetAdapter();
            setLevelVisibility();
            _soundLevel.IsControlButtonVisible = false;
            _soundLevel.MutedStateChanged += soundLevel_MutedStateChanged;
            _channel.VideoSourceChanged += channel_VideoSourceChanged;
            _channel.View.SelectedChanged += channel_SelectedChanged;
            _channel.StateController.StateChanged += channel_StateChanged;
            _channel.ConnectionBrokenChanged += channel_ConnectionBrokenChanged;
        }

		public void Dispose()
		{
			// Adapter handlers are released first, while _channel is still set.
			resetCurrentAudioSourceAdapter();
			_channel.View.VideoFrame.PrepareSceneExecuted -= view_PrepareSceneExecuted;
            _soundLevel.MutedStateChanged -= soundLevel_MutedStateChanged;
            _channel.VideoSourceChanged -= channel_VideoSourceChanged;
            _channel.View.SelectedChanged -= channel_SelectedChanged;
            _channel.StateController.StateChanged -= channel_StateChanged;
            _channel.ConnectionBrokenChanged -= channel_ConnectionBrokenChanged;
			_channel = null;
		}

		private void trySetAdapter()
		{
			IAudioSourceAdapter audioSourceAdapter = null;
			// A channel without a camera yields a null adapter, which keeps the level hidden.
			if (_channel.Camera != null)
			{
				audioSourceAdapter = _channel.Camera.AudioSourceAdapter;
			}
			// Unsubscribes from the current adapter before replacing or resubscribing it.
			resetCurrentAudioSourceAdapter();
			_audioSourceAdapter = audioSourceAdapter;
			if (_audioSourceAdapter == null) return;
            // Subscribes here after unsubscribing above, so each adapter holds one set of handlers.
            _audioSourceAdapter.WorkStarted += audioSourceAdapter_WorkStarted;
            _audioSourceAdapter.WorkStopped += audioSourceAdapter_WorkStopped;
            _audioSourceAdapter.AudioSourceAvailabilityChanged += audioSourceAdapter_AudioSourceAvailabilityChanged;
        }

        private void audioSourceAdapter_WorkStopped(object sender, EventArgs e)
        {
            setLevelVisibility();
        }

		private void resetCurrentAudioSourceAdapter()
		{
			if (_audioSourceAdapter == null) return;
            _audioSourceAdapter.WorkStarted -= audioSourceAdapter_WorkStarted;
            _audioSourceAdapter.WorkStopped -= audioSourceAdapter_WorkStopped;
            _audioSourceAdapter.AudioSourceAvailabilityChanged -= audioSourceAdapter_AudioSourceAvailabilityChanged;
		}

        private void audioSourceAdapter_WorkStarted(object sender, EventArgs e)
        {
            setLevelVisibility();
        }

        private void channel_SelectedChanged(object sender, EventArgs e)
        {
            // Selection adds the scene handler and takes the current adapter; deselection removes
            // both, so frame-driven refreshes run only for the selected channel.
            if (_channel.View.IsSelected)
            {
                _channel.View.VideoFrame.PrepareSceneExecuted += view_PrepareSceneExecuted;
                trySetAdapter();
            }
            else
            {
                _channel.View.VideoFrame.PrepareSceneExecuted -= view_PrepareSceneExecuted;
                resetCurrentAudioSourceAdapter();
            }
            setLevelVisibility();
        }

		private void view_PrepareSceneExecuted(object sender, EventArgs e)
        {
            // No refresh while there is no adapter or its source is unavailable.
            if (_audioSourceAdapter == null ||
                !_audioSourceAdapter.IsAudioSourceAvailable)
				return;

		    var now = DateTime.UtcNow;
            // Example: last refresh at t=0, a scene at 150 ms is skipped, and one at 250 ms
            // refreshes and moves _lastUpdateTime to 250 ms.
            if (now - _lastUpdateTime > _delta)
            {
                _lastUpdateTime = now;
                setSoundLevelEnabled();
            }
        }

        private void setSoundLevelEnabled()
		{
            if (_audioSourceAdapter == null) return;
		    // The level is enabled exactly when the adapter is not busy.
		    _soundLevel.IsEnabled = !_audioSourceAdapter.IsBusy;
		}

        private void soundLevel_MutedStateChanged(object sender, DataEventArgs<bool> e)
		{
            if (_soundLevel.IsMuted)
            {
                stop();
            }
            else
            {
                start();
            }
        }

        private void start()
		{
            if (_audioSourceAdapter == null) return;
            // учет состояния для отдельных микрофонов в AudioSwitcher
            var audioSwitcherManager = ServiceLocator.GetInstanceOrDefault<IAudioSwitcherManager>();
            // The switcher is optional and, when present, is told the channel id before the
            // adapter starts.
            audioSwitcherManager?.BeginSpeakerListen(_channel.ChannelId);
            _audioSourceAdapter.Start();
            setLevelVisibility();
        }
        
        /// <summary>
        /// All three must hold: source available, view selected and channel state Started.
        /// </summary>
        private bool isSoundLevelVisible =>
            _audioSourceAdapter?.IsAudioSourceAvailable == true &&
                _channel?.View.IsSelected == true && _channel.State == VideoChannelStateType.Started;

        private void setLevelVisibility()
		{
            _soundLevel.IsVisible = isSoundLevelVisible;
            if (_audioSourceAdapter != null)
                _soundLevel.IsMuted = !_audioSourceAdapter.IsWorking;
            if (_soundLevel.IsVisible)
                setSoundLevelEnabled();
		}

        private void stop()
        {
            // Stops through the camera's current adapter rather than the cached field.
            _channel.Camera.AudioSourceAdapter?.Stop();
        }
        
        private void channel_VideoSourceChanged(object sender, EventArgs e)
        {
            trySetAdapter();
            setLevelVisibility();
        }

        private void channel_ConnectionBrokenChanged(object sender, EventArgs e)
        {
            setLevelVisibility();
        }

        private void channel_StateChanged(object sender, EventArgs e)
        {
            setLevelVisibility();
        }

        private void audioSourceAdapter_AudioSourceAvailabilityChanged(object sender, EventArgs e)
        {
            setLevelVisibility();
        }
	}
}
