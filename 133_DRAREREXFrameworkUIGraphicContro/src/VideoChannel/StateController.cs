/*
 * Owns a video channel's current display state (live, archive, rollback or editing) and switches
 * between these states, turning each switch into request events for the channel's owners. SetState
 * picks a concrete IChannelState from the requested type, the editing flag, and whether the camera
 * zone allows rollback and the user has rollback permission. setNewState then raises
 * StateChanging, deactivates the old state, resets the channel's content flags and activates the
 * new one. Activation raises the matching Live, Archive or Rollback request, then StateChanged.
 * The suspend counter is only exposed through IsSuspend.
 */
using JetBrains.Annotations;

using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.State;
using DRAREREX.Framework.Utility;

using System;
using System.Threading;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
	public class StateController : IStateController
	{
		public VideoChannelStateType StateType
		{
			// With no state activated yet, the channel is reported as Live.
			get { return _state == null ? VideoChannelStateType.Live : _state.State.Type; }
		}

		public bool IsConnectionBrokenIconApplicable
		{
			get { return _state?.IsConnectionBrokenIconApplicable ?? false; }
		}

		public bool IsSuspend
		{
			// Suspend and Resume calls nest: after two Suspends and one Resume the count is 1, so
			// IsSuspend is still true.
			get { return _suspendCount > 0; }
		}

		#region Public methods
		public void Suspend()
		{
			// Interlocked keeps concurrent increments and decrements from being lost.
			Interlocked.Increment(ref _suspendCount);
		}

		public void Resume()
		{
			Interlocked.Decrement(ref _suspendCount);
		}
		#endregion

		/// <summary>
		/// This is null until the first switch. The minimum-size properties and UpdateBorderStatus
		/// dereference it directly, so they require a state to have been set.
		/// </summary>
		private IChannelState _state;
	    private readonly VideoChannel _channel;
	    private readonly IZoomController _monitorVideoFrameController;
		private bool _isDisposed;
        
        /// <summary>
        /// When this is set, every SetState call that gets past the equality check installs an
        /// EditingState, whatever type was requested.
        /// </summary>
        private readonly bool _isEditingOn;
		private int _suspendCount;

		#region Public events

		/// <summary>
		/// Request to switch to live mode for this channel
		/// </summary>
		public event EventHandler LiveVideoRequested;

		/// <summary>
		/// Request to switch to rollback mode for this channel
		/// </summary>
		public event EventHandler RollbackVideoRequested;

		/// <summary>
		/// Request to switch to archive mode for this channel
		/// </summary>
		public event DataEventHandler<(global::System.Collections.Generic.IEnumerable<IArchiveDataSource>, ITrackParams, DateTime?)> ArchiveVideoRequested;

		/// <summary>
		/// Raised when state is changed
		/// </summary>
		public event EventHandler StateChanged;

		/// <summary>
		/// Raised before the current state is replaced
		/// </summary>
		public event EventHandler StateChanging;

		/// <summary>
		/// Raised when the digital zoom visibility change is requested
		/// </summary>
		public event EventHandler ChangeDigitalZoomVisibilityRequested;

		#endregion  Public events

		#region Construction and finalization

		public StateController([NotNull] VideoChannel videoChannel, [NotNull]IZoomController monitorVideoFrameController, bool isEditingOn)
		{
			_channel = Guard.ArgumentNotNull(videoChannel, "videoChannel");
		    _monitorVideoFrameController = monitorVideoFrameController;
            _isEditingOn = isEditingOn;
		}

		public void Dispose()
		{
			if (_isDisposed)
			{
				return;
			}
			// The current state is deactivated, but the reference is kept, so StateType still
			// reports it after disposal.
			removeCurrentState();
			_isDisposed = true;
		}
		#endregion Construction and finalization

		#region Public methods

		public bool IsInRollbackStateButItNotEnabled()
		{
			// True when the active state is Rollback but the camera's zone does not currently
			// allow rollback.
			return _state != null && _state.State.Type == VideoChannelStateType.Rollback && !_channel.Camera.Zone.IsRollbackStateEnabled();
		}

		public void GotoLiveStateWhenCameraAdapterResetting()
		{
			if (_state != null)
			{
				// These resets happen even when the channel is already live and SetState below
				// returns without switching.
				_state.ResetDigitalZoom(true);
				_state.DeactivateFilter();
			}

			SetState(new VideoChannelState(VideoChannelStateType.Live));
		}
		
		public void SetState(VideoChannelState newState, ITrackParams trackParams = null, DateTime? archivePosition = default)
		{
			Guard.LogAndAssert(_channel != null, "Channel must be set before using this function.");

			// Requesting the state that is already active does nothing, and no events are raised.
			if (_state != null && _state.State.Equals(newState))
			{
				return;
			}

			if (_isEditingOn)
			{
				setNewState(new EditingState(_monitorVideoFrameController));
				_channel?.UpdateVideoChannelAppearance();
				return;
			}

            // Rollback is possible only when the camera has a zone with rollback enabled and the
            // current user holds the ManageArchiveRollback access right.
            bool isControllableZone = _channel?.Camera?.Zone != null && _channel.Camera.Zone.IsRollbackStateEnabled() &&
                                      SecurityPermissionChecker.CheckAlertAccess(
                                          Norvivio.Bl.Security.EAlertAccess.ManageArchiveRollback);

            switch (newState.Type)
			{
				case VideoChannelStateType.Archive:
					// An archive request in a controllable zone is served as rollback: the track
					// parameters are passed on, but the archive position is not.
					if (isControllableZone)
					{
						setNewState(new RollbackState(newState, _monitorVideoFrameController, trackParams));
						break;
					}

					setNewState(new State.ArchiveState(newState, _monitorVideoFrameController, trackParams), archivePosition);
					break;
				case VideoChannelStateType.Live:
					setNewState(new LiveState(newState, _monitorVideoFrameController));
					break;
				case VideoChannelStateType.Rollback:
					// A rollback request in a zone that is not controllable is ignored. No switch
					// happens, though the appearance is still updated below.
					if (isControllableZone)
						setNewState(new RollbackState(newState, _monitorVideoFrameController, trackParams));
					break;
				default:
					// Any other type, such as Recording, is passed to
					// Guard.ThrowValueNotSupported.
					Guard.ThrowValueNotSupported(newState, "newState");
					break;
			}

			_channel?.UpdateVideoChannelAppearance();
		}

		public int MinPossibleVideoFrameHeight
		{
			get { return _state.MinPossibleVideoFrameHeight; }
		}

		public int MinPossibleVideoFrameWidth
		{
			get { return _state.MinPossibleVideoFrameWidth; }
		}

		public void UpdateBorderStatus()
		{
			_state.UpdateBorderStatus();
		}

		#endregion

		#region Private methods

		private void removeCurrentState()
		{
			if (_state == null)
			{
				return;
			}

			_state.Deactivate();
			// Unsubscribing stops a replaced state from forwarding digital zoom visibility
			// requests.
			_state.ChangeDigitalZoomVisibilityRequested -= state_ChangeDigitalZoomVisibilityRequested;
		}

		private void activateNewState(IChannelState newState, DateTime? archivePosition = default)
		{
			// The field is assigned before Activate, so StateType and the other members already
			// reflect the new state during activation and during the events below.
			_state = newState;
			_state.Activate(_channel);

			_state.ChangeDigitalZoomVisibilityRequested += state_ChangeDigitalZoomVisibilityRequested;

			// The request event is chosen from the activated state's own type, not the requested
			// one. For example, an archive request turned into RollbackState raises
			// RollbackVideoRequested.
			switch (_state.State.Type)
			{
				case VideoChannelStateType.Live:
				case VideoChannelStateType.Recording:
					CallHelper.Call(LiveVideoRequested, _channel);
					break;
				case VideoChannelStateType.Archive:
					onArchiveVideoRequested(_state.TrackParams, archivePosition);
					break;
				case VideoChannelStateType.Rollback:
					CallHelper.Call(RollbackVideoRequested, _channel);
					break;
				default:
					Guard.ThrowValueNotSupported(_state.State, "StateId");
                    break;
			}

			onStateChanged();
		}

		private void onArchiveVideoRequested(ITrackParams trackParams, DateTime? archivePosition = default)
		{
			// The tuple bundles the channel's selected archives, the track parameters and the
			// optional start position, and the channel is the sender.
			CallHelper.Call(ArchiveVideoRequested, _channel, (_channel.SelectedArchives, trackParams, archivePosition));
		}

		private void onStateChanged()
		{
			CallHelper.Call(StateChanged, _channel);
		}

		private void state_ChangeDigitalZoomVisibilityRequested(object sender, EventArgs e)
		{
			// This is re-raised with the controller as sender, unlike the other events, which use
			// the channel.
			CallHelper.Call(ChangeDigitalZoomVisibilityRequested, this);
		}

		private void setNewState([NotNull] IChannelState newState, DateTime? archivePosition = default)
		{
			Guard.ArgumentNotNull(newState, "newState");

			// StateChanging fires before the old state is deactivated, so handlers still see the
			// outgoing state.
			CallHelper.Call(StateChanging, _channel);

			if (_state != null)
			{
				removeCurrentState();
			}

			// The new state starts with no content received, and the view's connection-broken and
			// archive recording status is refreshed from that before the new state activates.
			_channel.IsContentReceived = false;
			_channel.UpdateViewConnectionBrokenAndArchiveRecordingStatus();

			activateNewState(newState, archivePosition);
		}
		#endregion
	}
}
