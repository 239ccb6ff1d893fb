/*
 * Keeps a video channel's sound-level control in step with a chosen microphone and a list of
 * available ones, and re-raises the control's volume and mute changes as events. The constructor
 * takes the control from the channel view's elements and subscribes to it, and Dispose clears the
 * list and unsubscribes. Setting the list can drop the current microphone, and then
 * SetDefaultSoundLevelMicrophone picks a fallback LastMicrophone and decides whether the control
 * is shown. Setting CurrentMicrophone records it as LastMicrophone and unmutes, while setting it
 * to null only mutes.
 */
using JetBrains.Annotations;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;

using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
	public class SoundController : ISoundController
	{
		#region Public Events

		public event EventHandler AvailableMicrophoneListChanged;

		public event DataEventHandler<IMicrophone> MicrophoneChanged;

		public event DataEventHandler<int> AudioVolumeChanged;

		public event DataEventHandler<bool> AudioMutedStateChanged;

		#endregion

		#region Private fields

		private readonly IVideoChannelElementsView _elements;
		private readonly IVideoChannelView _channelView;
		private readonly IVideoChannel _channel;
		private readonly IObjectNamingService _namingService;

		private IMicrophone _currentMicrophone;
		/// <summary>
		/// Holds the buffered iterator made from the last assigned sequence, and each new
		/// assignment is compared against it so that an unchanged list is skipped.
		/// </summary>
		private IEnumerable<IMicrophone> _availableMicrophoneList;

		#endregion

		#region Construction and finalization

		public SoundController([NotNull] IVideoChannel channel)
		{
			_channel = Guard.ArgumentNotNull(channel, "channel");
			_channelView = _channel.View;
			_elements = _channelView.Elements.View;
			_namingService = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IObjectNamingService>();

			// Assigning through the property rather than the field means the change check runs
			// against the null field, so the default setup and list-change event can already run
			// here.
			AvailableMicrophoneList = new List<IMicrophone>();

			subscribeToSoundControls();
		}

		#endregion

		public IVideoChannel Channel
		{
			get { return _channel; }
		}

		public int AudioVolume
		{
			// The control stores a float, and the cast truncates it, so 42.9 reads as 42.
			get { return (int)_elements.SoundLevel.Value; }
			set { _elements.SoundLevel.Value = Convert.ToInt32(value); }
		}

		public bool IsAudioMuted
		{
			get { return _elements.SoundLevel.IsMuted; }
			set { _elements.SoundLevel.IsMuted = value; }
		}

		/// <summary>
		/// LastMicrophone survives CurrentMicrophone being cleared. It is the microphone named on
		/// the control and the one restored when the user unmutes.
		/// </summary>
		public IMicrophone LastMicrophone { get; private set; }

		public IEnumerable<IMicrophone> AvailableMicrophoneList
		{
			get { return _availableMicrophoneList; }
			set
			{
				// Buffering lets the sequence be enumerated several times below (the equality
				// check, Contains, Any, FirstOrDefault) without re-running a lazy source.
				var newList = CollectionHelper.CreateBufferedIterator(value);
				if (CollectionHelper.CollectionEquals(_availableMicrophoneList, newList))
					return;

				_availableMicrophoneList = newList;

				// A current microphone missing from the new list is cleared, and through
				// setLastUsedMicrophone that also mutes the control.
				if (_currentMicrophone != null && !_availableMicrophoneList.Contains(_currentMicrophone))
				{
					CurrentMicrophone = null;
				}
				SetDefaultSoundLevelMicrophone();
				onAvailableMicrophoneListChanged();
			}
		}

		public IMicrophone CurrentMicrophone
		{
			get { return _currentMicrophone; }
			set
			{
				// Assigning the same microphone again neither re-raises MicrophoneChanged nor
				// unmutes.
				if (_currentMicrophone == value)
				{
					return;
				}

				_currentMicrophone = value;
				setLastUsedMicrophone(_currentMicrophone);
				onMicrophoneChanged();
			}
		}

		#region Public Methods

		public void Dispose()
		{
			// This goes through the setter, so the same change handling as any other list
			// assignment runs before the handlers are detached.
			AvailableMicrophoneList = null;
			_elements.SoundLevel.ValueChanged -= soundLevel_ValueChanged;
			_elements.SoundLevel.MutedStateChanged -= soundLevel_MutedStateChanged;
		}

		public void SetMicrophoneParameters(string microphone, int audioVolume)
		{
			if (!string.IsNullOrEmpty(microphone))
			{
				// Microphones are matched by Identity.Name. An unknown name leaves the current
				// microphone unchanged, but the volume is still applied.
				var selectedPanel = AvailableMicrophoneList.FirstOrDefault(mic => mic.Identity.Name == microphone);
				if (selectedPanel != null)
				{
					CurrentMicrophone = selectedPanel;
				}
			}
			AudioVolume = audioVolume;
		}

		public void SetDefaultSoundLevelMicrophone()
		{
			// The control is hidden first so that every early return leaves it hidden. It becomes
			// visible only once a LastMicrophone is resolved.
			_elements.SoundLevel.IsVisible = false;

			var videoData = _channelView.VideoFrame.VideoData;
			// In time compressor mode the control stays hidden and the microphone state is left
			// untouched.
			if (videoData != null && videoData.TimeCompressorMode)
			{
				return;
			}

			if (videoData != null && _availableMicrophoneList != null && _availableMicrophoneList.Any())
			{
				// A missing or vanished LastMicrophone falls back to the first available
				// microphone, and the control is muted.
				if (LastMicrophone == null || !_availableMicrophoneList.Contains(LastMicrophone))
				{
					LastMicrophone = _availableMicrophoneList.FirstOrDefault();
					IsAudioMuted = true;
				}
				if (LastMicrophone != null)
				{
					_elements.SoundLevel.IsVisible = true;
					updateCurrentMicrophoneDisplayName();
				}
			}
			else
			{
				// With no video data or no microphones there is nothing to remember, and the
				// control is muted.
				LastMicrophone = null;
				IsAudioMuted = true;
			}
		}

		#endregion

		#region Private methods

		private void setLastUsedMicrophone(IMicrophone microphone)
		{
			// Clearing the microphone mutes the control but keeps LastMicrophone, so its name
			// stays displayed.
			if (microphone == null)
			{
				IsAudioMuted = true;
				return;
			}

			LastMicrophone = microphone;
			updateCurrentMicrophoneDisplayName();
			IsAudioMuted = false;
		}

		private void updateCurrentMicrophoneDisplayName()
		{
			_elements.SoundLevel.SetCurrentMicrophoneName(
				LastMicrophone == null ? string.Empty : _namingService.GetDisplayName(LastMicrophone));
		}

		#region Event handling

		private void subscribeToSoundControls()
		{
			_elements.SoundLevel.ValueChanged += soundLevel_ValueChanged;
			_elements.SoundLevel.MutedStateChanged += soundLevel_MutedStateChanged;
		}

		private void soundLevel_ValueChanged(object sender, DataEventArgs<float> e)
		{
			// Volume changes are forwarded only while the control is unmuted and a LastMicrophone
			// exists. The float value is truncated to int.
			if (!IsAudioMuted && LastMicrophone != null)
				onAudioVolumeChanged((int)e.Data);
		}

		private void soundLevel_MutedStateChanged(object sender, DataEventArgs<bool> e)
		{
			// Unmuting with no current microphone selects LastMicrophone. That raises
			// MicrophoneChanged before the muted-state event.
			if (!IsAudioMuted && CurrentMicrophone == null)
			{
				CurrentMicrophone = LastMicrophone;
			}
			onAudioMutedStateChanged(e.Data);
		}

		private void onAudioVolumeChanged(int volume)
		{
			CallHelper.Call(AudioVolumeChanged, this, volume);
		}

		private void onAudioMutedStateChanged(bool muted)
		{
			CallHelper.Call(AudioMutedStateChanged, this, muted);
		}

		private void onMicrophoneChanged()
		{
			CallHelper.Call(MicrophoneChanged, this, _currentMicrophone);
		}

		private void onAvailableMicrophoneListChanged()
		{
			CallHelper.Call(AvailableMicrophoneListChanged, this, EventArgs.Empty);
		}

		#endregion

		#endregion
	}
}
