/*
 * Adapts a HostSpeaker as a media source that can be played for a set time or until stopped. The
 * base source and the state control are built from the first track's access points, so the speaker
 * is expected to have at least one track. Playing holds the state control at StateOn. In LiveOnly
 * play mode, it first connects audio without video on the video monitor model. When the hold ends,
 * is canceled or fails, the state is set to StateOff and the audio binding is released.
 * StopPlayAsync does the same after an optional delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LegacyComponents;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.NblServices.Equipment;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices
{
	internal class HostSpeakerImpl : MediaSourceImpl, INblHostSpeaker
	{
		private readonly StateControlImpl _stateControl;
		private readonly HostSpeaker _hostSpeaker;
		private readonly IVideoMonitorModelProxy _videoMonitorProxy;
		/// <summary>
		/// Volatile because play and stop continuations write and read this binding from separate
		/// awaits.
		/// </summary>
		private volatile ISourceToMonitorBinding _sourceBinding;

		public HostSpeakerImpl(HostSpeaker hostSpeaker, IRootContainer root)
			: base(hostSpeaker.Tracks.FirstOrDefault().AudioSourceAp, hostSpeaker.Tracks.FirstOrDefault().AudioSourceAp, Enumerable.Empty<ArchiveBinding>(), root)
		{
			_hostSpeaker = hostSpeaker;
			_stateControl = new StateControlImpl(hostSpeaker.Tracks.FirstOrDefault().StateControlAp, Norvivio.Bl.State.EPriority.Local, root);
			// Resolved through the service locator, so an IMainFormController must already be
			// registered when a speaker is constructed.
			_videoMonitorProxy = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IMainFormController>().VideoMonitorModel;
		}

		public event EventHandler ConfigurationChanged;
		/// <summary>
		/// True while the state control reports StateOn, which the play methods hold until they
		/// finish.
		/// </summary>
		public bool IsBusy => _stateControl.CurrentState == CommonNotification.StateControlSwitch.StateOn;
		public event EventHandler DisplayNameChanged;
		public event EventHandler IsActivatedChanged;
		public IDisposable GrabAudioFromMicrophone(int deviceId, int sensitivity)
		{
			return new LiveAudioGrabConnection(Root.Root.CorbaRoot, Root.Qualify(_hostSpeaker.AccessPoint).ToString(), deviceId, sensitivity);
		}

		public NotifierType Type => NotifierType.Bd;
		public string DisplayName => _hostSpeaker.DisplayName;
		public string DisplayId => _hostSpeaker.DisplayId;
		public bool Enabled => _hostSpeaker.Enabled;
		public bool IsActivated => _hostSpeaker.IsActivated;
		public IEnumerable<HostSpeaker.Types.AudioPlayer> Tracks => _hostSpeaker.Tracks;
		public string AccessPoint => _hostSpeaker.AccessPoint;
		public int Volume => _hostSpeaker.Volume;

		public Task TestAsync()
		{
			// Plays for 5000 ms, which is 5 seconds; with CancellationToken.None the test cannot
			// be cut short.
			return PlayAsync(5000, CancellationToken.None);
		}

		public async Task PlayAsync(int durationMs, CancellationToken token)
		{
			await playAction(() => _stateControl.HoldStateAsync(CommonNotification.StateControlSwitch.StateOn, durationMs, token));
		}

		public async Task PlayAsync(CancellationToken token)
		{
			await playAction(() => _stateControl.HoldStateIndefinitelyAsync(CommonNotification.StateControlSwitch.StateOn, token));
		}

		public async Task StopPlayAsync(int delayMs)
		{
			try
			{
				// A delay of zero or less turns the speaker off at once.
				if (delayMs > 0)
					await Task.Delay(delayMs).ConfigureAwait(false);
				await _stateControl.SetStateAsync(CommonNotification.StateControlSwitch.StateOff).ConfigureAwait(false);
			}
			finally
			{
				// Disconnecting in finally releases the audio binding even when setting StateOff
				// throws.
				disconnectAudio();
			}
		}

		private async Task playAction(Func<Task> action)
		{
			try
			{
				// Only LiveOnly mode opens an audio-only connection; in other modes _sourceBinding
				// is left as it is.
				if (_hostSpeaker.PlayMode == PlayMode.LiveOnly)
					_sourceBinding = _videoMonitorProxy.Model.ConnectAudioWithoutVideo(this);
				await action.Invoke().ConfigureAwait(false);
			}
			catch (TaskCanceledException)
			{
			}
			finally
			{
				// StateOff is set after every hold, including a timed hold that ran to its end,
				// and also after a quiet cancellation. Exceptions other than TaskCanceledException
				// propagate after this step.
				await _stateControl.SetStateAsync(CommonNotification.StateControlSwitch.StateOff).ConfigureAwait(false);
				disconnectAudio();
			}
		}

		private void disconnectAudio()
		{
			// The null check and reset make repeated calls harmless, for example StopPlayAsync
			// followed by playAction's finally.
			if (_sourceBinding != null)
				_videoMonitorProxy.Model.DisconnectAudioWithoutVideo(_sourceBinding);
			_sourceBinding = null;
		}

		public void Dispose()
		{
			// The audio binding is released before the state control is disposed.
			disconnectAudio();
			_stateControl.Dispose();
		}

		public PlayMode PlayMode => _hostSpeaker.PlayMode;
	}
}
