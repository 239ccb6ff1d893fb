/*
 * Drives talkback from a client microphone to a camera's speaker. It tracks the camera's speakers
 * and uses the first activated one. Changes to speaker activation, the component, the connection
 * or the configured audio source make it select the speaker again. Start opens a broadcast from
 * the resolved microphone and Stop disposes it. A broken connection stops broadcasting and marks
 * it for restart once the connection returns.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reactive.Subjects;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	public class AudioSourceAdapter : IAudioSourceAdapter
	{
		/// <summary>
		/// For an empty camera adapter nothing is subscribed and no storage is read; Dispose checks
		/// the same flag before unsubscribing.
		/// </summary>
		public AudioSourceAdapter(ICameraAdapter cameraAdapter)
		{
			_cameraAdapter = cameraAdapter.ArgumentNotNull(nameof(cameraAdapter));
			if (_cameraAdapter.IsEmpty)
				return;

			_storage = DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>();
            _audioSourceId = _storage.AudioSourceId;
			_storage.ConfigurationChanged += storage_ConfigurationChanged; ;
			_cameraAdapter.IsConnectionBrokenChanged += cameraAdapter_IsConnectionBrokenChannged;
			_cameraAdapter.ComponentChanged += cameraAdapter_ComponentChanged;
			_speakers = _cameraAdapter.Speakers.ToList();
			subscribeSpeakers();
			trySetupSpeaker();
		}

		private void speaker_IsActivatedChanged(object sender, EventArgs e)
		{
			trySetupSpeaker();
		}
		public event EventHandler WorkStopped;
		public event EventHandler WorkStarted;
		public event EventHandler AudioSourceAvailabilityChanged;

		public bool IsAudioSourceAvailable => _speaker is not null;
		/// <summary>
		/// Recomputed on each read: busy only when this adapter isn't broadcasting, a speaker is
		/// chosen, and that speaker reports busy.
		/// </summary>
		public bool IsBusy
		{
			get
			{
				setBusyFlag();
				return _isBusy;
			}
		}

		public bool IsWorking => _broadcaster is not null;
		public void Start()
		{
			if (_speaker is null || _broadcaster is not null)
				return;

			var audioSourceId = resolveClientAudioSourceId();
			if (audioSourceId == -1)
			{
				Log.Warn($"Cannot start talkback for camera {_cameraAdapter.Name}: client microphone is not selected and no input device is available.");
				return;
			}
			try
			{
				_broadcaster = _speaker.GrabAudioFromMicrophone(audioSourceId, DEFAULT_SENSITIVITY);
				_speaker.IsBroadcasting = true;
				WorkStarted.Call(this);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "An exception occurred.");
			}
		}

		/// <summary>
		/// Returns -1 when the device list cannot be read or is empty. Otherwise it returns the
		/// configured id if that device exists, else the default input, else the first device.
		/// Example: configured 3 with devices 1 and 2, where 2 is the default, gives 2.
		/// </summary>
		private int resolveClientAudioSourceId()
		{
			IEnumerable<IAudioCardInfo> audioInputDevices = null;
			try
			{
				audioInputDevices = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>()?.RootCollection?.MainRoot?.Root?.AudioInputDevices;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed to enumerate client audio input devices.");
			}
			var devices = audioInputDevices?.ToList();
			if (devices is null || devices.Count == 0)
				return -1;

			if (_audioSourceId != -1 && devices.Any(d => d.DeviceId == _audioSourceId))
				return _audioSourceId;

			var fallback = devices.FirstOrDefault(d => d.IsDefaultInput) ?? devices.FirstOrDefault();
			return fallback?.DeviceId ?? -1;
		}

		public void Stop()
		{
			stopBroadcast();
		}

		/// <summary>
		/// Only a broadcast dropped for a broken connection passes true; Stop passes false, so a
		/// manual stop cancels any pending restart. With no open broadcast the flag is left as it
		/// was.
		/// </summary>
		private void stopBroadcast(bool restartRequired = false)
		{
			if (_broadcaster is null)
				return;
			_broadcaster.Dispose();
			_broadcaster = null;
			_speaker.IsBroadcasting = false;
			_restartRequired = restartRequired;
			WorkStopped.Call(this);
		}

		public void Dispose()
		{
			Stop();
			unsubscribeSpeakers();
			_speakers.Clear();
			if (_cameraAdapter.IsEmpty)
				return;
			_cameraAdapter.IsConnectionBrokenChanged -= cameraAdapter_IsConnectionBrokenChannged;
			_cameraAdapter.ComponentChanged -= cameraAdapter_ComponentChanged;
			_storage.ConfigurationChanged -= storage_ConfigurationChanged;
		}

		private void setBusyFlag() => _isBusy = _broadcaster is null && IsAudioSourceAvailable && _speaker.IsBusy;

		/// <summary>
		/// Takes the first activated speaker. A broadcast is stopped when no audio source is
		/// configured, no speaker is activated, or force is set. Availability is signalled when the
		/// speaker changes or on force, and then the connection state may stop or resume
		/// broadcasting.
		/// </summary>
		private void trySetupSpeaker(bool force = false)
		{
			try
			{
				var speaker = _speakers.FirstOrDefault(sp => sp.IsActivated);
				if (_audioSourceId == -1 || speaker is null || force)
					Stop();

				if (force || _speaker != speaker)
				{
					_speaker = speaker;
					onAudioSourceAvailabilityChanged();
				}
				updateState();
			}
			catch (Exception e)
			{
				Log.Error(e, $"Set speaker failed for camera {_cameraAdapter.Name}.");
			}
		}

		private void onAudioSourceAvailabilityChanged() => AudioSourceAvailabilityChanged.Call(this);

		private void storage_ConfigurationChanged(object sender, EventArgs e)
		{
			if (_audioSourceId == _storage.AudioSourceId)
				return;
			_audioSourceId = _storage.AudioSourceId;
			trySetupSpeaker(true);
		}

		/// <summary>
		/// Replaces the speaker list and moves the handlers to the new speakers before forcing the
		/// speaker to be selected again.
		/// </summary>
		private void cameraAdapter_ComponentChanged(object sender, EventArgs e)
		{
			unsubscribeSpeakers();
			_speakers = _cameraAdapter.Speakers.ToList();
			subscribeSpeakers();
			trySetupSpeaker(true);
		}

		private void cameraAdapter_IsConnectionBrokenChannged(object sender, EventArgs e)
		{
			updateState();
		}

		/// <summary>
		/// A broken connection stops broadcasting with the restart flag set. Once connected again,
		/// the flag is cleared before Start, so the restart is tried once even if Start returns
		/// early.
		/// </summary>
		private void updateState()
		{
			if (_cameraAdapter.IsConnectionBroken)
			{
				stopBroadcast(true);
				return;
			}
			if (!_restartRequired)
				return;
			_restartRequired = false;
			Start();
		}

		private void subscribeSpeakers() => _speakers.ForEach(s => s.IsActivatedChanged += speaker_IsActivatedChanged);

		private void unsubscribeSpeakers() => _speakers.ForEach(s => s.IsActivatedChanged -= speaker_IsActivatedChanged);

		private readonly ICameraAdapter _cameraAdapter;

		private List<ISpeaker> _speakers = new List<ISpeaker>();
		private ISpeaker _speaker;
		private IDisposable _broadcaster;
		private bool _isBusy;
		private int _audioSourceId = -1;
		private readonly IConfigurationStorage _storage;
		private bool _restartRequired;
		private const int DEFAULT_SENSITIVITY = 100;

		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AudioSourceAdapter>();
	}
}
