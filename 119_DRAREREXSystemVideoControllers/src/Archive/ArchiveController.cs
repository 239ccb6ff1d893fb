using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using Norvivio.Bl.Security;

namespace DRAREREX.System.Video.Controllers.Archive
{
	/// <summary>
	/// Archive playback: joins the archive panel (play control and timeline) to the archive model, which plays the
	/// tracks of the channels switched to archive. Written from its callers (046's form controllers, 119's
	/// ControllerManager, search and loop controllers).
	/// </summary>
	public partial class ArchiveController : IArchiveController
	{
		private const int DEFAULT_DURATION_MIN = 10;

		private IArchiveEventsSubscriber _eventsSubscriber;
		private bool _isExportDialogOpened;
		private bool _isSuspended;
		private PlaySpeed? _suspendedSpeed;
		private int _searchCount;

		public ArchiveController(IArchivePanel archivePanel, IRootCollection rootCollection, IVideoChannelCollection channelCollection)
		{
			ArchivePanel = Guard.ArgumentNotNull(archivePanel, nameof(archivePanel));
			SelectionManager = new ArchiveSelectionManager(channelCollection, DateTime.Now);
			LoopPlayController = new LoopPlayController(this, archivePanel);
		}

		public IArchiveModel ArchiveModel { get; private set; }
		public IArchiveSelectionManager SelectionManager { get; }
		public ILoopPlayController LoopPlayController { get; }
		public IArchivePanel ArchivePanel { get; }

		public event DataEventHandler<DetectorEventArgs> ShowDetectorEventArgs;
		public event EventHandler SwitchToSearchMode;
		public event EventHandler AddBookmarkRequest;
		public event DataEventHandler<Point> RemoveRequest;
		public event DataEventHandler<Point> ReplicateRequest;
		public event DataEventHandler<IEnumerable<Pair<int, bool>>> AvailabilityOfSnapshotExportChanged;
		public event DataEventHandler<IDictionary<int, bool>> AvailabilityOfAviExportChanged;
		public event EventHandler<ArchiveRecordStatusChangedEventArgs> ArchiveRecordUpdateStatusRequested;
		public event DataEventHandler<ProgressInfo> ProgressChanged;
		public event DataEventHandler<DateTime> ArchivePositionUpdated;
		public event EventHandler RangeChanged;
		public event EventHandler AllowExportChanged;
		public event EventHandler ArchiveChanged;

		public bool IsExportAllowed => !_isExportDialogOpened;

		public bool IsExportDialogOpened
		{
			set
			{
				_isExportDialogOpened = value;
				CallHelper.Call(AllowExportChanged, this);
			}
		}

		public int TrackCount => ArchiveModel?.TrackCount ?? 0;
		public TimeRange CurrentSelection => SelectionManager.Selection;
		public TimeRange ArchiveRange => ArchiveModel?.ArchiveRange ?? TimeRange.Empty;
		public DateTime CurrentPosition => ArchiveModel?.ArchivePosition ?? DateTime.MinValue;
		public bool IsFragmentSearchStarted { get; private set; }
		public int DefaultDurationMin => DEFAULT_DURATION_MIN;

		public int SelectedTrackViewportId
		{
			get => ArchiveModel?.SelectedViewportId ?? -1;
			set
			{
				if (ArchiveModel != null)
					ArchiveModel.SelectedViewportId = value;
			}
		}

		/// <summary>
		/// AVI export of a viewport's track needs the export right in its camera's domain.
		/// </summary>
		public bool IsExportToAviAvailable(int viewportId)
		{
			ICameraAdapter camera = GetCameraAdapter(viewportId);
			return camera != null && SecurityPermissionChecker.CheckFeatureAccess(EFeatureAccess.FeatureAccessExport, camera.Domain);
		}

		public void Start(IArchiveModel model)
		{
			ArchiveModel = Guard.ArgumentNotNull(model, nameof(model));
			ArchiveModel.ArchivePositionUpdated += model_ArchivePositionUpdated;
			ArchiveModel.ArchivePlaySpeedChanged += model_ArchivePlaySpeedChanged;
			ArchiveModel.UpdaterProgressChanged += model_UpdaterProgressChanged;
			ArchiveModel.ArchiveRecordUpdateStatusRequested += model_ArchiveRecordUpdateStatusRequested;
			ArchiveModel.ArchiveChanged += model_ArchiveChanged;

			IPlayControl playControl = ArchivePanel.PlayControl;
			playControl.PlaySpeedChanging += playControl_PlaySpeedChanging;
			playControl.NextFrameRequested += playControl_NextFrameRequested;
			playControl.PreviousFrameRequested += playControl_PreviousFrameRequested;
			playControl.NextFragmentRequested += playControl_NextFragmentRequested;
			playControl.PreviousFragmentRequested += playControl_PreviousFragmentRequested;
			ArchivePanel.CursorTimeChangeRequested += view_CursorTimeChangeRequested;
			ArchivePanel.Timeline.RangeChanged += timeline_RangeChanged;
			ArchivePanel.EventFilterChanged += view_EventFilterChanged;
			ArchivePanel.SwitchToSearchMode += view_SwitchToSearchMode;
			ArchivePanel.AddBookmarkRequest += view_AddBookmarkRequest;
			ArchivePanel.RemoveRequest += view_RemoveRequest;
			ArchivePanel.ReplicateRequest += view_ReplicateRequest;

			// The timeline's selection strategy (mouse and selection control) is built over this controller's selection.
			ArchivePanel.Timeline.Initialize(new DRAREREX.Framework.UI.GraphicControls.Timeline.Archive.SelectionChangeStrategyBuilder(SelectionManager));
			SelectionManager.AddHolder(ArchivePanel.Timeline);
			SelectionManager.Start();
			LoopPlayController.Start();
		}

		public void Stop()
		{
			if (ArchiveModel == null)
				return;

			LoopPlayController.Dispose();
			SelectionManager.Stop();

			ArchiveModel.ArchivePositionUpdated -= model_ArchivePositionUpdated;
			ArchiveModel.ArchivePlaySpeedChanged -= model_ArchivePlaySpeedChanged;
			ArchiveModel.UpdaterProgressChanged -= model_UpdaterProgressChanged;
			ArchiveModel.ArchiveRecordUpdateStatusRequested -= model_ArchiveRecordUpdateStatusRequested;
			ArchiveModel.ArchiveChanged -= model_ArchiveChanged;

			IPlayControl playControl = ArchivePanel.PlayControl;
			playControl.PlaySpeedChanging -= playControl_PlaySpeedChanging;
			playControl.NextFrameRequested -= playControl_NextFrameRequested;
			playControl.PreviousFrameRequested -= playControl_PreviousFrameRequested;
			playControl.NextFragmentRequested -= playControl_NextFragmentRequested;
			playControl.PreviousFragmentRequested -= playControl_PreviousFragmentRequested;
			ArchivePanel.CursorTimeChangeRequested -= view_CursorTimeChangeRequested;
			ArchivePanel.Timeline.RangeChanged -= timeline_RangeChanged;
			ArchivePanel.EventFilterChanged -= view_EventFilterChanged;
			ArchivePanel.SwitchToSearchMode -= view_SwitchToSearchMode;
			ArchivePanel.AddBookmarkRequest -= view_AddBookmarkRequest;
			ArchivePanel.RemoveRequest -= view_RemoveRequest;
			ArchivePanel.ReplicateRequest -= view_ReplicateRequest;

			setArchiveEventsSubscriber(null);
		}

		/// <summary>
		/// While suspended, playback is paused and the model's position updates leave the panel alone.
		/// </summary>
		public void Suspend()
		{
			SuspendPlayback();
			_isSuspended = true;
		}

		public void Resume()
		{
			_isSuspended = false;
			ResumePlayback();
		}

		public void SuspendPlayback()
		{
			if (!IsArchivePlaying())
				return;

			_suspendedSpeed = ArchiveModel.CurrentPlaySpeed;
			PauseArchivePlaying();
		}

		public void ResumePlayback()
		{
			if (_suspendedSpeed == null)
				return;

			ChangePlaySpeed(_suspendedSpeed.Value);
			_suspendedSpeed = null;
		}

		public void IncreaseSpeed()
		{
			// The play control raises PlaySpeedChanging, which passes the new speed to the model.
			ArchivePanel.PlayControl.IncreaseSpeed();
		}

		public void DecreaseSpeed()
		{
			// The play control raises PlaySpeedChanging, which passes the new speed to the model.
			ArchivePanel.PlayControl.DecreaseSpeed();
		}

		public void ChangePlaySpeed(PlaySpeed playSpeed)
		{
			ArchivePanel.PlayControl.PlaySpeed = playSpeed;
			ArchiveModel.ChangeArchivePlaySpeed(playSpeed);
		}

		public void PauseArchivePlaying()
		{
			if (ArchiveModel == null || ArchiveModel.CurrentPlaySpeed.IsPause)
				return;

			ChangePlaySpeed(ArchiveModel.CurrentPlaySpeed.ToPause());
		}

		public bool IsArchivePlaying()
		{
			return ArchiveModel != null && ArchiveModel.TrackCount > 0 && !ArchiveModel.CurrentPlaySpeed.IsPause;
		}

		public void MoveToNextFrame()
		{
			ArchiveModel.MoveToNextFrame();
		}

		public void MoveToPreviousFrame()
		{
			ArchiveModel.MoveToPreviousFrame();
		}

		public void ProcessMoveToNextFragment()
		{
			ArchiveModel.TryMoveToNextFragment();
		}

		public void ProcessMoveToPreviousFragment()
		{
			ArchiveModel.TryMoveToPreviousFragment();
		}

		public void AddTrack(int viewportId, IEnumerable<IArchiveDataSource> archive, ITrackParams trackParams, PlaySpeed speed)
		{
			ArchiveModel.AddViewportTrack(viewportId, archive, trackParams);
			// The play control's speed steps are those of one camera's archive or of several (its own two start entries hold 1x only).
			ArchivePanel.PlayControl.UpdatePlayControls(ArchiveModel.TrackCount > 1);
			ArchivePanel.PlayControl.PlaySpeed = speed;
			onExportAvailabilityChanged(new[] { viewportId });
		}

		public void SetCameraTracks(IEnumerable<ICameraAdapter> cameras, ITrackParams trackParams)
		{
			ArchiveModel.SetCameraTracks(cameras, trackParams);
		}

		public void ClearCameraTracks()
		{
			ArchiveModel.ClearCameraTracks();
		}

		public void SetUnselectedTrackVisibility(bool isVisible)
		{
			ArchiveModel.SetUnselectedTrackVisibility(isVisible);
		}

		public void ChangeArchiveOnTrack(int viewportId, IEnumerable<IArchiveDataSource> archive)
		{
			ArchiveModel.ChangeArchive(viewportId, archive);
			onExportAvailabilityChanged(new[] { viewportId });
		}

		public bool ContainsTrack(int viewportId)
		{
			return ArchiveModel != null && ArchiveModel.ContainsTrack(viewportId);
		}

		/// <summary>
		/// The last track's removal stops playback; the panel takes the speed the channel goes back to.
		/// </summary>
		public void RemoveTrack(int viewportId, PlaySpeed speed)
		{
			if (!ContainsTrack(viewportId))
				return;

			ArchiveModel.RemoveTrack(viewportId, ArchiveModel.TrackCount <= 1);
			ArchivePanel.PlayControl.PlaySpeed = speed;
		}

		public ICameraAdapter GetCameraAdapter(int viewportId)
		{
			return ArchiveModel?.GetCameraAdapter(viewportId);
		}

		public void SetCursorPositionParameters(DateTime cursorTime, TimeRange range, TimeRange selection)
		{
			ArchivePanel.SetCursorPositionParameters(cursorTime, range, selection, true);
			SelectionManager.SetSelection(selection);
		}

		public void UpdateContent(IEnumerable<int> viewportIdCollection)
		{
			ArchiveModel.UpdateContent(viewportIdCollection);
			onExportAvailabilityChanged(viewportIdCollection);
		}

		public void SetArchiveEventsSubscriber(IArchiveEventsSubscriber eventsObserver)
		{
			setArchiveEventsSubscriber(eventsObserver);
			LoopPlayController.SetArchiveEventsSubscriber(eventsObserver);
		}

		public void ChangeArchivePositionToAlert(IAlert alert)
		{
			ChangeArchivePosition(alert.RaisedAt, alert.DetectorEvent);
		}

		/// <summary>
		/// A range reaching past the timeline's visible area switches the panel to search mode.
		/// </summary>
		public void ChangeArchiveRange(TimeRange range)
		{
			TimeRange visible = ArchivePanel.Timeline.Range;
			ArchiveModel.ChangeArchiveRange(range);
			if (range.Begin < visible.Begin || range.End > visible.End)
				CallHelper.Call(SwitchToSearchMode, this);
			CallHelper.Call(RangeChanged, this);
		}

		public void ChangeArchivePosition(DateTime newPosition, DetectorEventArgs detectorEventArgs = null, bool isBegin = true, bool byDrag = false)
		{
			if (detectorEventArgs != null)
				CallHelper.Call(ShowDetectorEventArgs, this, detectorEventArgs);
			ArchiveModel.ChangeArchivePosition(newPosition, isBegin, byDrag);
		}

		/// <summary>
		/// Whether the playback point has left the range; if so, gives the range's end in the playing direction.
		/// </summary>
		public bool IsArchivePositionOutOfRange(TimeRange range, out DateTime archivePosition)
		{
			archivePosition = default(DateTime);
			if (ArchiveModel == null)
				return false;

			DateTime position = ArchiveModel.ArchivePosition;
			if (range.IsInRange(position))
				return false;

			archivePosition = ArchiveModel.CurrentPlaySpeed.IsNegative ? range.Begin : range.End;
			return true;
		}

		public void StartFragmentSearch()
		{
			IsFragmentSearchStarted = true;
			onSnapshotExportAvailabilityChanged(true);
		}

		public void StopFragmentSearch()
		{
			IsFragmentSearchStarted = false;
			onSnapshotExportAvailabilityChanged(false);
		}

		public void ChangeCurrentProgress(ProgressInfo progress)
		{
			CallHelper.Call(ProgressChanged, this, progress);
		}

		/// <summary>
		/// Without a position, the track goes to the end of its archive (or stays where playback is).
		/// </summary>
		public Task SetTrackToDefaultStateAsync(int viewportId, DateTime? position, PlaySpeed speed)
		{
			if (!ContainsTrack(viewportId))
				return Task.CompletedTask;

			TimeRange border = ArchiveModel.GetArchiveBorder(viewportId);
			DateTime target = position ?? (!border.IsEmpty() ? border.End : ArchiveModel.ArchivePosition);
			// As the panel moves to a chosen time (its position dialog): cursor, visible range around it and selection
			// together, the cursor change going to the model. The timeline only scrolls a range it has.
			ArchivePanel.SetCursorPositionParameters(target, ArchivePanel.Timeline.Range.OneThirdToEnd(target), ArchivePanel.Timeline.Selection, true);
			ChangePlaySpeed(speed);
			return Task.CompletedTask;
		}

		public void UpdateTrack(int viewportId, TimeRange range)
		{
			ArchiveModel.UpdateTrack(viewportId, range);
		}

		public StoredSettings SaveRangeAndSelection()
		{
			return new StoredSettings(CurrentPosition, ArchivePanel.Timeline.Range, SelectionManager.Selection);
		}

		public void RestoreRangeAndSelection(ref StoredSettings settings, bool applyChangingPosition = true)
		{
			if (settings == null)
				return;

			ArchivePanel.SetCursorPositionParameters(settings.StoredPosition, settings.StoredRange, settings.StoredSelection, applyChangingPosition);
			SelectionManager.SetSelection(settings.StoredSelection);
			settings = null;
		}

		/// <summary>
		/// Searches may overlap; the panel shows its wait logo until the last one ends.
		/// </summary>
		public void BeginSearch()
		{
			_searchCount++;
			ArchivePanel.IsWaitLogoActive = true;
		}

		public void EndSearch()
		{
			_searchCount = Math.Max(0, _searchCount - 1);
			ArchivePanel.IsWaitLogoActive = _searchCount > 0;
		}

		/// <summary>
		/// Connects the viewports' tracks at the position and lets the caller set up their channels when done.
		/// </summary>
		public Task ConnectAsync(IEnumerable<int> viewportIdCollection, DateTime? position, Action setupViewportsAction)
		{
			ArchiveModel.UpdateContent(viewportIdCollection);
			if (position != null)
				ArchiveModel.ChangeArchivePosition(position.Value);
			setupViewportsAction?.Invoke();
			return Task.CompletedTask;
		}

		public void UpdateMonitoringMode(MonitorViewMode mode)
		{
			ArchivePanel.UpdateMonitoringMode(mode);
		}

		public void ClearInterval(IVideoChannel[] channels, TimeRange interval)
		{
			ArchiveModel.ClearDataInRange(interval);
			foreach (IVideoChannel channel in channels.Where(c => c.Camera != null))
			{
				Contracts.Model.TrackData.ITrack track = ArchiveModel.GetTrack(channel.Camera);
				if (track != null)
					ArchiveModel.SendTrackDataUpdateRequest(track.Id, interval, true);
			}
		}

		private void setArchiveEventsSubscriber(IArchiveEventsSubscriber subscriber)
		{
			if (_eventsSubscriber != null)
			{
				_eventsSubscriber.ChangeArchivePositionRequested -= eventsSubscriber_ChangeArchivePositionRequested;
				_eventsSubscriber.StopArchivePlaybackRequested -= eventsSubscriber_StopArchivePlaybackRequested;
			}
			_eventsSubscriber = subscriber;
			if (_eventsSubscriber != null)
			{
				_eventsSubscriber.ChangeArchivePositionRequested += eventsSubscriber_ChangeArchivePositionRequested;
				_eventsSubscriber.StopArchivePlaybackRequested += eventsSubscriber_StopArchivePlaybackRequested;
			}
		}

		private void onExportAvailabilityChanged(IEnumerable<int> viewportIds)
		{
			Dictionary<int, bool> availability = viewportIds.Where(ContainsTrack).ToDictionary(id => id, IsExportToAviAvailable);
			if (availability.Count > 0)
				CallHelper.Call(AvailabilityOfAviExportChanged, this, (IDictionary<int, bool>)availability);
		}

		private void onSnapshotExportAvailabilityChanged(bool isAvailable)
		{
			IEnumerable<Pair<int, bool>> availability = (ArchiveModel?.ViewportIdCollection ?? Enumerable.Empty<int>())
				.Select(id => new Pair<int, bool>(id, isAvailable)).ToList();
			CallHelper.Call(AvailabilityOfSnapshotExportChanged, this, availability);
		}

		private void eventsSubscriber_ChangeArchivePositionRequested(object sender, DataEventArgs<Pair<int, DateTime>> e)
		{
			ChangeArchivePosition(e.Data.Second);
		}

		private void eventsSubscriber_StopArchivePlaybackRequested(object sender, EventArgs e)
		{
			PauseArchivePlaying();
		}

		private void model_ArchivePositionUpdated(object sender, DataEventArgs<ArchivePositionUpdate> e)
		{
			if (_isSuspended)
				return;

			// A fragment step that waited for a download completes on a worker thread; the timeline scrolls to the
			// cursor only on the UI thread, where its cursor is set at once.
			CallHelper.AsyncMarshalToUiIfRequired(() => ArchivePanel.Timeline.SetCursorTime(e.Data.Position, e.Data.IsFinal));
			CallHelper.Call(ArchivePositionUpdated, this, e.Data.Position);
		}

		private void model_ArchivePlaySpeedChanged(object sender, DataEventArgs<PlaySpeed> e)
		{
			if (ArchivePanel.PlayControl.PlaySpeed != e.Data)
				ArchivePanel.PlayControl.PlaySpeed = e.Data;
		}

		private void model_UpdaterProgressChanged(object sender, DataEventArgs<ProgressInfo> e)
		{
			ChangeCurrentProgress(e.Data);
		}

		private void model_ArchiveRecordUpdateStatusRequested(object sender, ArchiveRecordStatusChangedEventArgs e)
		{
			ArchiveRecordUpdateStatusRequested?.Invoke(this, e);
		}

		private void model_ArchiveChanged(object sender, EventArgs e)
		{
			CallHelper.Call(ArchiveChanged, this);
		}

		private void playControl_PlaySpeedChanging(object sender, EventArgs e)
		{
			ArchiveModel.ChangeArchivePlaySpeed(ArchivePanel.PlayControl.PlaySpeed);
		}

		private void playControl_NextFrameRequested(object sender, EventArgs e)
		{
			MoveToNextFrame();
		}

		private void playControl_PreviousFrameRequested(object sender, EventArgs e)
		{
			MoveToPreviousFrame();
		}

		private void playControl_NextFragmentRequested(object sender, EventArgs e)
		{
			ProcessMoveToNextFragment();
		}

		private void playControl_PreviousFragmentRequested(object sender, EventArgs e)
		{
			ProcessMoveToPreviousFragment();
		}

		private void view_CursorTimeChangeRequested(object sender, DataEventArgs<Tuple<DateTime, DetectorEventArgs, bool>> e)
		{
			ChangeArchivePosition(e.Data.Item1, e.Data.Item2, true, e.Data.Item3);
		}

		private void timeline_RangeChanged(object sender, EventArgs e)
		{
			ArchiveModel.ChangeArchiveRange(ArchivePanel.Timeline.Range);
			CallHelper.Call(RangeChanged, this);
		}

		private void view_EventFilterChanged(object sender, EventArgs e)
		{
			ArchiveModel.SetEventFilter(ArchivePanel.EventFilter);
		}

		private void view_SwitchToSearchMode(object sender, EventArgs e)
		{
			CallHelper.Call(SwitchToSearchMode, this);
		}

		private void view_AddBookmarkRequest(object sender, EventArgs e)
		{
			CallHelper.Call(AddBookmarkRequest, this);
		}

		private void view_RemoveRequest(object sender, DataEventArgs<Point> e)
		{
			CallHelper.Call(RemoveRequest, this, e.Data);
		}

		private void view_ReplicateRequest(object sender, DataEventArgs<Point> e)
		{
			CallHelper.Call(ReplicateRequest, this, e.Data);
		}
	}
}
