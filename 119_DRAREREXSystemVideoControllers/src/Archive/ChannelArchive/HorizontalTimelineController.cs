/*
 * Keeps the horizontal timeline on the video monitor in step with the selected video channel and
 * the archive model, and turns the timeline's user requests into archive playback and position
 * changes. View, model and channel events come in through handlers wired in the constructor and
 * removed in Dispose. Redraws that need fresh track data go through one subject that is read
 * twice: a 50 ms buffer redraws segments and a 500 ms buffer may widen the loaded range and ask
 * the model for more data. When the configuration enables it, hover thumbnails are requested from
 * an image receiver and kept in a cache keyed by request; a null value marks a pending request
 * until its image arrives. In live state, a per-channel recording history is drawn instead of
 * archive segments.
 */
#region using
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.BusinessLayer.Contracts;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using IArchive = garvito.ngp.BusinessLayer.IArchive;
#endregion

namespace DRAREREX.System.Video.Controllers.Archive.ChannelArchive
{
	/// <summary>
	/// The controller of horizontal timeline on video monitor screen.
	/// </summary>
	public class HorizontalTimelineController : IHorizontalTimelineController
	{
		#region Constants
		/// <summary>
		/// Length of the buffer window that groups queued whole-range updates before
		/// onUpdateWholeRange runs, so several requests close together cause one track-data
		/// request.
		/// </summary>
		private const int WAIT_MS = 500;
		/// <summary>
		/// Shorter buffer window on the same subject, used only to redraw segments and the cursor
		/// from the data already held.
		/// </summary>
		private const int WAIT_TIMELINE_MS = 50;
		/// <summary>
		/// Upper limit for the step used by the forward and backward buttons; the step grows by
		/// DEFAULT_MOVE_FORWARD_BACKWARD_TIME_SPAN, so it moves through 30 s, 1 min and so on up to
		/// 5 min.
		/// </summary>
		private static readonly TimeSpan MAX_MOVE_FORWARD_BACKWARD_TIME_SPAN = TimeSpan.FromMinutes(5);
		private static readonly TimeSpan DEFAULT_MOVE_FORWARD_BACKWARD_TIME_SPAN = TimeSpan.FromSeconds(30);

		/// <summary>
		/// Share of the visible timeline span kept as a margin around the cursor when checking for
		/// loaded data; with one hour visible the margin is 6 minutes.
		/// </summary>
		private const float PART_OF_RANGE_AREA = 0.1f;
		#endregion

		#region Fields
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<HorizontalTimelineController>();
		private readonly IVideoMonitorView _videoMonitorView;
		private readonly IArchiveModel _archiveModel;
		/// <summary>
		/// Current jump size for the move forward and backward buttons, changed with Ctrl or the
		/// mouse wheel and always between the default and the maximum.
		/// </summary>
		private TimeSpan _moveForwardBackwardTimeSpan = DEFAULT_MOVE_FORWARD_BACKWARD_TIME_SPAN;
		/// <summary>
		/// Time range whose track data has been requested from the model. It is widened by an hour
		/// at a time when the cursor nears an edge without data, and set to TimeRange.Empty when
		/// the archive selection changes.
		/// </summary>
		private TimeRange _wholeRange;
		private readonly IArchiveController _archiveController;
		private readonly IPlayControl _playControl;
		private ITimelineTrackData _trackData;
		/// <summary>
		/// Channel the timeline follows. It is null until a channel is selected and also when the
		/// selected channel is not a VideoChannel.
		/// </summary>
		private VideoChannel _videoChannel;
		private CancellationTokenSource _wholeRangeUpdateToken;
		private Stopwatch _updateWholeRangeWatch;
		/// <summary>
		/// Each item carries two flags, whether the loaded range must be rebuilt from the track
		/// records and whether the cursor should be redrawn. The two buffered subscriptions each OR
		/// their own flag over a batch.
		/// </summary>
		private readonly Subject<Tuple<bool, bool>> _onUpdateWholeRange;
		private readonly CompositeDisposable _cleanup;

		/// <summary>
		/// For each channel, runs of recording state in time order. Each pair holds the recording
		/// flag and the time that run ends, and a run is extended while the flag stays the same.
		/// </summary>
		private readonly Dictionary<VideoChannel, List<Pair<bool, DateTime>>> _recordingHistory =
			new Dictionary<VideoChannel, List<Pair<bool, DateTime>>>();

		#endregion

		#region Thumbnails

		/// <summary>
		/// Spacing between requested thumbnails and the margin added on each side of the visible
		/// range, in milliseconds.
		/// </summary>
		private const int THUMBNAIL_SEPARATOR_MS = 1000;
		private readonly bool _showArchiveTimelineThumbnail;
		private readonly ImagesReceiver _imagesReceiver;
		private ISearchFragmentThumbnail _thumbnail;
		/// <summary>
		/// Mouse position rounded down to the second for which a thumbnail is shown.
		/// DateTime.MinValue means no preview is active.
		/// </summary>
		private DateTime _previewThumbnailPosition = DateTime.MinValue;
		private readonly TimeSpan _thumbnailSeparator;
		/// <summary>
		/// Created only when thumbnails are enabled, so every cache use first checks the flag or
		/// the field for null. A key with a null value is a request still waiting for its image.
		/// </summary>
		private readonly ConcurrentDictionary<ArchiveImageRequest, ImagesReceiver.ImageResult> _thumbnailsCache;
		private readonly Subject<Unit> _onThumbnailRequested;

		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="HorizontalTimelineController"/> class.
		/// </summary>
		/// <param name="monitorView">The video monitor view.</param>
		/// <param name="archiveModel">The archive model.</param>
		/// <param name="view">The horizontal timeline view associated with this controller.</param>
		/// <param name="archiveController">The archive controller.</param>
		public HorizontalTimelineController(IVideoMonitorView monitorView, IArchiveModel archiveModel, IHorizontalTimeline view, IArchiveController archiveController)
		{
			_videoMonitorView = Guard.ArgumentNotNull(monitorView, "monitorView");
			_archiveModel = Guard.ArgumentNotNull(archiveModel, "archiveModel");
			Timeline = Guard.ArgumentNotNull(view, "view");
			_archiveController = Guard.ArgumentNotNull(archiveController, "archiveController");
			// The play control is read once here, and timeline_PlayRequestedWithSpeed takes its
			// list of available speeds from it.
			_playControl = _archiveController.ArchivePanel.PlayControl;

			_thumbnailSeparator = new TimeSpan(0, 0, 0, 0, THUMBNAIL_SEPARATOR_MS);

			// Sets the tooltips to the default 30 s step before any user change.
			Timeline.UpdateMoveButtonsToolTips(_moveForwardBackwardTimeSpan);
			Timeline.CursorTimeChangeRequested += timeline_CursorTimeChangeRequested;
			Timeline.PlayRequested += timeline_PlayRequested;
			Timeline.PauseRequested += timeline_PauseRequested;
			Timeline.MoveToBeginRequested += timeline_MoveToBeginRequested;
			Timeline.MoveToEndRequested += timeline_MoveToEndRequested;
			Timeline.MoveToLeftRequested += timeline_MoveToLeftRequested;
			Timeline.MoveToRightRequested += timeline_MoveToRightRequested;
			Timeline.MoveToNextFragmentRequested += timeline_MoveToNextFragmentRequested;
			Timeline.MoveToPreviousFragmentRequested += timeline_MoveToPreviousFragmentRequested;
			Timeline.PlayRequestedWithSpeed += timeline_PlayRequestedWithSpeed;
			Timeline.IncreaseSpeedRequested += timeline_IncreaseSpeedRequested;
			Timeline.DecreaseSpeedRequested += timeline_DecreaseSpeedRequested;
			((ILayoutableControl)Timeline).ClientSizeChanged += timeline_ClientSizeChanged;
			Timeline.ArchiveComboItemSelected += archiveCombo_ItemSelected;
			Timeline.ArchiveComboItemCheckedChanged += archiveCombo_ItemCheckedChanged;
			Timeline.MoveForwardTimeSpanRequested += timeline_MoveForwardTimeSpanRequested;
			Timeline.MoveBackwardTimeSpanRequested += timeline_MoveBackwardTimeSpanRequested;
			Timeline.ChangeMoveTimeSpanRequested += timeline_ChangeMoveTimeSpanRequested;
			Timeline.SelectionBorderChanged += timeline_SelectionBorderChanged;
			Timeline.ThumbnailVisibleChanged += timeline_ThumbnailVisibleChanged;

			_archiveModel.TrackCollectionChanged += archiveModel_TrackCollectionChanged;
			_archiveModel.ArchivePlaySpeedChanged += archiveModel_ArchivePlaySpeedChanged;
			_archiveModel.ArchivePositionUpdated += archiveModel_ArchivePositionUpdated;
			_archiveModel.SelectedTrackChanged += archiveModel_SelectedTrackChanged;

			_videoMonitorView.ChannelCollection.SelectedArchiveChanged += channelCollection_SelectedArchiveChanged;
			_videoMonitorView.ChannelCollection.SelectedChannelChanged += channelCollection_SelectedChannelChanged;
			_videoMonitorView.ChannelStateChanged += videoMonitorView_ChannelStateChanged;

			_archiveController.ArchivePanel.Timeline.CursorTimeChanged += archivePanel_CursorTimeChanged;
			// Registers the timeline with the selection manager so it takes part in selection
			// handling.
			_archiveController.SelectionManager.AddHolder(Timeline);

			_onUpdateWholeRange = new Subject<Tuple<bool, bool>>();
			_cleanup = new CompositeDisposable();
			// Within each 50 ms batch, the cursor is redrawn if any queued item asked for it;
			// otherwise only the segments are replaced.
			_cleanup.Add(_onUpdateWholeRange
				.Buffer(TimeSpan.FromMilliseconds(WAIT_TIMELINE_MS))
				.Where(c => c.Count > 0)
				.ObserveOnMain()
				.Subscribe(updateParams => onUpdateTimelineWholeRange(updateParams.Any(updateParam => updateParam.Item2))));
			// Each 500 ms batch rebuilds the loaded range from the track records if any item had
			// the init flag; otherwise it only extends the range.
			_cleanup.Add(_onUpdateWholeRange
				.Buffer(TimeSpan.FromMilliseconds(WAIT_MS))
				.Where(c => c.Count > 0)
				.ObserveOnMain()
				.Subscribe(updateParams => onUpdateWholeRange(updateParams.Any(updateParam => updateParam.Item1))));

			// The thumbnail option is read once, so changing the configuration later has no effect
			// on this instance.
			_showArchiveTimelineThumbnail = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.ShowArchiveTimelineThumbnail;
			if (_showArchiveTimelineThumbnail)
			{
				_thumbnailsCache = new ConcurrentDictionary<ArchiveImageRequest, ImagesReceiver.ImageResult>();

				// Hover tracking is attached only when thumbnails are on. The matching removal in
				// Dispose is harmless otherwise, because removing a handler that was never added
				// does nothing in C#.
				Timeline.MouseTimePositionChanged += timeline_MouseTimePositionChanged;

				_onThumbnailRequested = new Subject<Unit>();
				// Thumbnail requests for the whole visible range are made on the main thread
				// through this subject, not inside the mouse handler.
				_cleanup.Add(_onThumbnailRequested
					.ObserveOnMain()
					.Subscribe(_ => onThumbnailRequested()));
				_cleanup.Add(_onThumbnailRequested);

				_imagesReceiver = new ImagesReceiver("TML", 1, HorizontalTimeline.THUMBNAIL_SIZE, true);
				_imagesReceiver.Images += imagesReceiver_ImagesReceived;

				// Disposing the composite runs cleanupThumbnailCache, which releases captured
				// textures before the image receiver and the timeline are disposed with it.
				_cleanup.Add(Disposable.Create(cleanupThumbnailCache));

				_cleanup.Add(_imagesReceiver);
			}
			_cleanup.Add(Timeline);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the timeline view associated with this controller.
		/// </summary>
		public IHorizontalTimeline Timeline { get; }
		#endregion

		#region Public methods
		/// <summary>
		/// Called before the channel's camera adapter is replaced, so handlers are removed from the
		/// old camera and video data while _videoChannel still refers to them.
		/// </summary>
		public void BeforeChannelCameraAdapterChange()
		{
			unsubscribeVideoChannel();
		}

		/// <summary>
		/// Pairs with BeforeChannelCameraAdapterChange. It refills the archive combo for the new
		/// adapter and attaches handlers to it again.
		/// </summary>
		public void AfterChannelCameraAdapterChange()
		{
			updateArchiveCombo();
			subscribeVideoChannel();
		}

		/// <summary>
		/// Releases resources allocated by instance of this class.
		/// </summary>
		public void Dispose()
		{
			// Channel handlers are removed first, while _videoChannel is still valid. Disposing
			// _cleanup at the end then stops the buffered subscriptions, clears the thumbnails and
			// disposes the receiver and the timeline.
			unsubscribeVideoChannel();

			Timeline.CursorTimeChangeRequested -= timeline_CursorTimeChangeRequested;
			Timeline.PlayRequested -= timeline_PlayRequested;
			Timeline.PauseRequested -= timeline_PauseRequested;
			Timeline.MoveToBeginRequested -= timeline_MoveToBeginRequested;
			Timeline.MoveToEndRequested -= timeline_MoveToEndRequested;
			Timeline.MoveToLeftRequested -= timeline_MoveToLeftRequested;
			Timeline.MoveToRightRequested -= timeline_MoveToRightRequested;
			Timeline.MoveToNextFragmentRequested -= timeline_MoveToNextFragmentRequested;
			Timeline.MoveToPreviousFragmentRequested -= timeline_MoveToPreviousFragmentRequested;
			Timeline.PlayRequestedWithSpeed -= timeline_PlayRequestedWithSpeed;
			Timeline.IncreaseSpeedRequested -= timeline_IncreaseSpeedRequested;
			Timeline.DecreaseSpeedRequested -= timeline_DecreaseSpeedRequested;
			((ILayoutableControl)Timeline).ClientSizeChanged -= timeline_ClientSizeChanged;
			Timeline.ArchiveComboItemSelected -= archiveCombo_ItemSelected;
			Timeline.ArchiveComboItemCheckedChanged -= archiveCombo_ItemCheckedChanged;
			Timeline.MoveForwardTimeSpanRequested -= timeline_MoveForwardTimeSpanRequested;
			Timeline.MoveBackwardTimeSpanRequested -= timeline_MoveBackwardTimeSpanRequested;
			Timeline.ChangeMoveTimeSpanRequested -= timeline_ChangeMoveTimeSpanRequested;
			Timeline.MouseTimePositionChanged -= timeline_MouseTimePositionChanged;
			Timeline.SelectionBorderChanged -= timeline_SelectionBorderChanged;
			Timeline.ThumbnailVisibleChanged -= timeline_ThumbnailVisibleChanged;

			_archiveModel.TrackCollectionChanged -= archiveModel_TrackCollectionChanged;
			_archiveModel.ArchivePlaySpeedChanged -= archiveModel_ArchivePlaySpeedChanged;
			_archiveModel.ArchivePositionUpdated -= archiveModel_ArchivePositionUpdated;
			_archiveModel.SelectedTrackChanged -= archiveModel_SelectedTrackChanged;

			_videoMonitorView.ChannelCollection.SelectedArchiveChanged -= channelCollection_SelectedArchiveChanged;
			_videoMonitorView.ChannelCollection.SelectedChannelChanged -= channelCollection_SelectedChannelChanged;
			_videoMonitorView.ChannelStateChanged -= videoMonitorView_ChannelStateChanged;

			_archiveController.ArchivePanel.Timeline.CursorTimeChanged -= archivePanel_CursorTimeChanged;

			_cleanup.Dispose();
		}
		#endregion

		/// <summary>
		/// Requires _videoChannel to be set. Callers must pair it with unsubscribeVideoChannel on
		/// the same channel object, or handlers stay attached to a channel that is no longer
		/// followed.
		/// </summary>
		private void subscribeVideoChannel()
		{
			_videoChannel.VideoData.LastRenderedFrameTimeChanged += videoData_LastRenderedFrameTimeChanged;
			_videoChannel.Camera.ArchiveChanged += camera_ArchiveChanged;
		}

		private void unsubscribeVideoChannel()
		{
			if (_videoChannel == null)
				return;

			_videoChannel.VideoData.LastRenderedFrameTimeChanged -= videoData_LastRenderedFrameTimeChanged;
			_videoChannel.Camera.ArchiveChanged -= camera_ArchiveChanged;
		}

		/// <summary>
		/// Handles a cursor move made on the timeline. In archive or paused state it seeks to the
		/// requested time. In live state it switches the channel to archive and, if the camera is
		/// recording, seeks there and starts normal forward playback.
		/// </summary>
		private void timeline_CursorTimeChangeRequested(object sender, KeyValueDataEventArgs<DateTime, bool> e)
		{
			if (isChannelInArchiveState())
			{
				// Segments are redrawn from the current track data before seeking.
				updateSegments();

				var cursorTime = e.Key;
				if (_thumbnailsCache != null)
				{
					// If the hovered preview lies near the requested time and its image has
					// arrived, the seek uses the image's own position, so the video lands on the
					// frame the thumbnail showed.
					var pos = roundToSecond(cursorTime);
					if (_previewThumbnailPosition != DateTime.MinValue && Math.Abs((_previewThumbnailPosition - pos).TotalSeconds) <= THUMBNAIL_SEPARATOR_MS)
					{
						var key = getThumbnailKey(pos);
						if (key != null)
						{
							if (_thumbnailsCache.TryGetValue(key, out var imageRes) && imageRes != null)
							{
								cursorTime = imageRes.Position; //if image already received, then share this image for more precise time position
							}
						}
					}
				}
				// e.Value is passed through unchanged to the archive controller with the resolved
				// time.
				_archiveController.ChangeArchivePosition(cursorTime, null, true, e.Value);
			}
			else if (_videoChannel?.State == VideoChannelStateType.Live)
			{
				// The state is changed before seeking, so the position change below is made in
				// archive state.
				_videoChannel.SetState(VideoChannelStateType.Archive, "");
				if (_videoChannel.Camera.IsRecordingActive)
				{
					_archiveController.ChangeArchivePosition(e.Key, null, false, e.Value);
					_archiveController.ChangePlaySpeed(PlaySpeed.DefaultPositivePlaySpeed);
				}
			}
		}

		private void timeline_PauseRequested(object sender, EventArgs e)
		{
			// Keeps the current speed value and only switches it to its paused form, so resuming
			// plays at the same speed.
			_archiveModel.ChangeArchivePlaySpeed(_archiveModel.CurrentPlaySpeed.ToPause());
		}

		private void timeline_PlayRequested(object sender, EventArgs e)
		{
			_archiveModel.ChangeArchivePlaySpeed(_archiveModel.CurrentPlaySpeed.ToPlay());
		}

		private void timeline_MoveToRightRequested(object sender, EventArgs e)
		{
			_archiveModel.MoveToNextFrame();
		}

		private void timeline_MoveToLeftRequested(object sender, EventArgs e)
		{
			_archiveModel.MoveToPreviousFrame();
		}

		private void timeline_MoveToBeginRequested(object sender, EventArgs e)
		{
			_archiveModel.MoveToBegin();
		}

		private void timeline_MoveToEndRequested(object sender, EventArgs e)
		{
			_archiveModel.MoveToEnd();
		}

		private void timeline_MoveToPreviousFragmentRequested(object sender, EventArgs e)
		{
			_archiveController.ProcessMoveToPreviousFragment();
		}

		private void timeline_MoveToNextFragmentRequested(object sender, EventArgs e)
		{
			_archiveController.ProcessMoveToNextFragment();
		}

		/// <summary>
		/// Without Ctrl, the archive position jumps forward by the current step. With Ctrl, the
		/// step grows by 30 s up to the 5 minute limit and the tooltips are updated; for example
		/// 4:30 becomes 5:00 and then stays there.
		/// </summary>
		private void timeline_MoveForwardTimeSpanRequested(object sender, EventArgs e)
		{
			if (!KeyboardHelper.IsControlKeyPressed)
				_archiveModel.ChangeArchivePosition(_archiveModel.ArchivePosition + _moveForwardBackwardTimeSpan, true, false);
			else
			{
				if (_moveForwardBackwardTimeSpan < MAX_MOVE_FORWARD_BACKWARD_TIME_SPAN)
				{
					_moveForwardBackwardTimeSpan += DEFAULT_MOVE_FORWARD_BACKWARD_TIME_SPAN;
					Timeline.UpdateMoveButtonsToolTips(_moveForwardBackwardTimeSpan);
				}
			}
		}

		/// <summary>
		/// Mirrors the forward handler: without Ctrl it jumps back by the step; with Ctrl the step
		/// shrinks by 30 s but never below 30 s.
		/// </summary>
		private void timeline_MoveBackwardTimeSpanRequested(object sender, EventArgs e)
		{
			if (!KeyboardHelper.IsControlKeyPressed)
				_archiveModel.ChangeArchivePosition(_archiveModel.ArchivePosition - _moveForwardBackwardTimeSpan, true, false);
			else
			{
				if (_moveForwardBackwardTimeSpan > DEFAULT_MOVE_FORWARD_BACKWARD_TIME_SPAN)
				{
					_moveForwardBackwardTimeSpan -= DEFAULT_MOVE_FORWARD_BACKWARD_TIME_SPAN;
					Timeline.UpdateMoveButtonsToolTips(_moveForwardBackwardTimeSpan);
				}
			}
		}

		/// <summary>
		/// The wheel changes the step in 30 s increments within the same limits. e.Trapped is set
		/// in every case, including a zero delta or a step already at its limit.
		/// </summary>
		private void timeline_ChangeMoveTimeSpanRequested(object sender, ChainedMouseEventArgs e)
		{
			if (e.Delta > 0 && _moveForwardBackwardTimeSpan < MAX_MOVE_FORWARD_BACKWARD_TIME_SPAN)
			{
				_moveForwardBackwardTimeSpan += DEFAULT_MOVE_FORWARD_BACKWARD_TIME_SPAN;
				Timeline.UpdateMoveButtonsToolTips(_moveForwardBackwardTimeSpan);
			}
			else if (e.Delta < 0 && _moveForwardBackwardTimeSpan > DEFAULT_MOVE_FORWARD_BACKWARD_TIME_SPAN)
			{
				_moveForwardBackwardTimeSpan -= DEFAULT_MOVE_FORWARD_BACKWARD_TIME_SPAN;
				Timeline.UpdateMoveButtonsToolTips(_moveForwardBackwardTimeSpan);
			}

			e.Trapped = true;
		}

		private void timeline_DecreaseSpeedRequested(object sender, EventArgs e)
		{
			_archiveController.DecreaseSpeed();
		}

		private void timeline_IncreaseSpeedRequested(object sender, EventArgs e)
		{
			_archiveController.IncreaseSpeed();
		}

		/// <summary>
		/// Maps the requested speed to a velocity multiplier: above 0 and below 0.8 gives 2, below
		/// 1.2 gives 4, otherwise 16; 0 or a value above -1 gives -2, and -1 or below gives -4. For
		/// example 1.0 gives 4 and -0.5 gives -2. The first play speed in the list with that
		/// multiplier is started; if none matches, nothing changes.
		/// </summary>
		private void timeline_PlayRequestedWithSpeed(object sender, DataEventArgs<float> e)
		{
			int playSpeedVelocity;
			if (e.Data > 0)
			{
				if (e.Data < 0.8f)
					playSpeedVelocity = 2;
				else if (e.Data < 1.2f)
					playSpeedVelocity = 4;
				else
					playSpeedVelocity = 16;
			}
			else
			{
				if (e.Data > -1)
					playSpeedVelocity = -2;
				else
					playSpeedVelocity = -4;
			}
			foreach (PlaySpeed playSpeed in _playControl.PlaySpeedValueList)
			{
				if (playSpeedVelocity == playSpeed.VelocityMultiplier)
				{
					_archiveModel.ChangeArchivePlaySpeed(playSpeed.ToPlay());
					break;
				}
			}
		}

		/// <summary>
		/// Segment pixel positions depend on the timeline width, so they are rebuilt on every
		/// resize.
		/// </summary>
		private void timeline_ClientSizeChanged(object sender, EventArgs e)
		{
			updateSegments();
		}

		private void timeline_SelectionBorderChanged(object sender, EventArgs e)
		{
			// cleanup thumbnails not in range
			cleanupExpiredThumbnails();
		}

		private void timeline_ThumbnailVisibleChanged(object sender, DataEventArgs<bool> e)
		{
			resetMouseTimePosition();
		}

		/// <summary>
		/// Shows the hover thumbnail. The nearest image already in the cache is shown at once. If
		/// it is not at the exact rounded second, a loading marker is shown and that second is
		/// requested unless a request for it already exists. A request for the whole visible range
		/// is then queued.
		/// </summary>
		private void timeline_MouseTimePositionChanged(object sender, EventArgs e)
		{
			if (!isChannelInArchiveState() || Timeline.MouseTimePosition == DateTime.MinValue)
			{
				// hide thumbnail
				hideThumbnail();
				return;
			}
			var position = Timeline.MouseTimePosition;
			_previewThumbnailPosition = roundToSecond(position);
			// get closest thumbnail
			var closestThumbnail = _thumbnailsCache
				.Where(thumbnail => thumbnail.Value != null)
				.OrderBy(thumbnail => Math.Abs((thumbnail.Key.Position - _previewThumbnailPosition).TotalMilliseconds))
				.FirstOrDefault();
			if (closestThumbnail.Key != null)
			{
				updateThumbnail(closestThumbnail.Value);
			}

			if (closestThumbnail.Key == null || closestThumbnail.Key.Position != _previewThumbnailPosition)
			{
				Timeline.ShowThumbnailLoading(_previewThumbnailPosition);
				if (getThumbnailKey(_previewThumbnailPosition) == null)
				{
					requestThumbnails(new[] { _previewThumbnailPosition });
				}
			}

			thumbnailRequest();
		}

		/// <summary>
		/// Only queues a range request when the timeline is visible and not in live mode. The range
		/// is read when the queued item is handled, so it follows where the view has moved by then.
		/// </summary>
		private void thumbnailRequest()
		{			
			//need to recheck for thumbnails, because mouse can move away from position
			if (_showArchiveTimelineThumbnail)
			{
				var tm = Timeline;
				if (tm != null && tm.IsVisible && !tm.LiveMode)
				{
					_onThumbnailRequested.OnNext(Unit.Default);
				}
			}
		}

		/// <summary>
		/// Drops thumbnails outside the current border first, then asks for one image per piece of
		/// the border split at one-second spacing, using each piece's start.
		/// </summary>
		private void onThumbnailRequested()
		{
			cleanupExpiredThumbnails();
			if (tryGetThumbnailBorder(out var range))
			{
				requestThumbnails(range
					.Split(_thumbnailSeparator)
					.Select(t => t.Begin));
			}
		}

		/// <summary>
		/// Drops milliseconds and sub-millisecond ticks, so 10:00:05.900 becomes 10:00:05. Cache
		/// keys and preview positions are compared on these whole seconds.
		/// </summary>
		private DateTime roundToSecond(DateTime d)
		{
			return new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
		}

		/// <summary>
		/// Requests only positions that have no cache entry for the current archive camera. Each
		/// new request is stored with a null value before the receiver is called, which marks it
		/// pending. If TryAdd fails, the position is not sent a second time. Nothing is requested
		/// outside archive or paused state.
		/// </summary>
		private void requestThumbnails(IEnumerable<DateTime> positions)
		{
			if (!_showArchiveTimelineThumbnail || _videoChannel?.Camera == null || !_videoChannel.State.In(VideoChannelStateType.Archive, VideoChannelStateType.Paused))
				return;

			// The selected archives are copied once, so every request in this batch uses the same
			// set.
			var archives = _videoChannel.SelectedArchives.ToArray();

			var requests = new List<ArchiveImageRequest>();

			positions.ForEach(timestamp =>
			{
				if (getThumbnailKey(timestamp) == null)
				{
					var req = new ArchiveImageRequest(_videoChannel.Camera, archives, timestamp, Guid.NewGuid());
					if (_thumbnailsCache.TryAdd(req, null))
						requests.Add(req);
				}
			});

			if (requests.Any())
				_imagesReceiver.RequestImages(requests);
		}

		/// <summary>
		/// Returns false when there is no key for the position; otherwise it returns the cached
		/// value, which is null while the request is pending.
		/// </summary>
		private bool tryGetThumbnail(DateTime position, out ImagesReceiver.ImageResult thumbnail)
		{
			var key = getThumbnailKey(position);
			if (key != null)
				return _thumbnailsCache.TryGetValue(key, out thumbnail);
			thumbnail = null;
			return false;
		}

		/// <summary>
		/// Accepts an arriving image only if it has a texture, a channel is selected, its position
		/// is still inside the thumbnail border, its camera is the current one and its cache entry
		/// is still pending. Any other result removes the cache entry for that position and camera
		/// and disposes what it held.
		/// </summary>
		private void imagesReceiver_ImagesReceived(object sender, DataEventArgs<IEnumerable<ImagesReceiver.ImageResult>> e)
		{
			var hasRange = tryGetThumbnailBorder(out var borderRange);
			e.Data.ForEach(imageRes =>
			{
				var use = false;
				if (imageRes.Texture != null && _videoChannel != null && hasRange && 
					borderRange.IsInRange(imageRes.Request.Position) && // not in range anymore
					_videoChannel.Camera == imageRes.Request.Camera && 
					tryGetThumbnail(imageRes.Request.Position, out var thumbnail) && thumbnail == null) // thumbnail request pending
				{
                    use = true;

					// The texture is captured under this class's name; cleanupThumbnailCache
					// releases it under the same name.
					imageRes.Texture.CaptureTexture(nameof(HorizontalTimelineController));

					var key = getThumbnailKey(imageRes.Request.Position);
					if (key != null)
					{
						// The update succeeds only while the value is still null, so an entry that
						// was filled or replaced in the meantime is not overwritten.
						_thumbnailsCache.TryUpdate(key, imageRes, null);
					}

					// Shown at once only if the mouse is still over this exact second; other
					// images wait in the cache for a later hover.
					if (imageRes.Request.Position == _previewThumbnailPosition)
					{
						//probably this thumbnail should be drawn
						updateThumbnail(imageRes);
					}
				}

				if (!use)
				{
					var key = getThumbnailKey(imageRes.Request.Position);
					if (key != null)
					{
						removeRequest(key);
					}
				}
			});
			cleanupExpiredThumbnails();
		}

		/// <summary>
		/// Finds the cache key for a second and the current camera. Outside archive or paused state
		/// the camera used is null, so keys made for a real camera do not match.
		/// </summary>
		private ArchiveImageRequest getThumbnailKey(DateTime position)
		{
			ICameraAdapter archiveCamera = _videoChannel == null || !_videoChannel.State.In(VideoChannelStateType.Archive, VideoChannelStateType.Paused) ? null : _videoChannel?.Camera;
			return _thumbnailsCache.Keys.FirstOrDefault(k => k.Position == position && k.Camera == archiveCamera);
		}

		private void updateThumbnail(ImagesReceiver.ImageResult imageRes)
		{
			if (!_showArchiveTimelineThumbnail)
				return;
			// Draws at the preview position, not at the image's own position, together with the
			// image's tracking objects, privacy masks and camera watermark.
			Timeline.UpdateThumbnail(_previewThumbnailPosition, imageRes.Texture, imageRes.TrackingObjects, imageRes.PrivacyMaskSettings, imageRes.Request.Camera.Watermark);
		}

		private void hideThumbnail()
		{
			Timeline.HideThumbnail();
		}
		
		/// <summary>
		/// Clearing the preview position stops arriving images from being drawn, and the cache is
		/// trimmed to the current range.
		/// </summary>
		private void resetMouseTimePosition()
		{
			_previewThumbnailPosition = DateTime.MinValue;
			cleanupExpiredThumbnails();
		}

		#region Timeline updating

		/// <summary>
		/// Reacts only to state changes of the followed channel. Live state shows the current time
		/// with no segments. Archive or paused state queues a full range rebuild with a cursor
		/// redraw. Any other state clears the segments.
		/// </summary>
		private void videoMonitorView_ChannelStateChanged(object sender, KeyValueDataEventArgs<int, VideoChannelStateType> e)
		{
			if (_videoChannel == null || e.Key != _videoChannel.ChannelId)
				return;

			Timeline.LiveMode = (e.Value == VideoChannelStateType.Live);

			if (Timeline.LiveMode)
				Timeline.UpdateCursorTime(
					DateTime.Now,
					Enumerable.Empty<ISegmentWithRange>(),
					Enumerable.Empty<ISegmentWithRange>());
			else if (e.Value == VideoChannelStateType.Archive || e.Value == VideoChannelStateType.Paused)
				updateWholeRange(true, true);
			else
				setSegments(
					Enumerable.Empty<ISegmentWithRange>(),
					Enumerable.Empty<ISegmentWithRange>());
		}

		private void channelCollection_SelectedArchiveChanged(object sender, EventArgs e)
		{
			onVideoChannelSelected(_videoMonitorView.ChannelCollection.SelectedChannel);
		}

		/// <summary>
		/// The previous camera is saved before the field is replaced, so cleanupExpiredThumbnails
		/// can remove thumbnails that belong to it. A channel that is not a VideoChannel leaves the
		/// field null, and the method stops after hiding the thumbnail.
		/// </summary>
		private void onVideoChannelSelected(IVideoChannel videoChannel)
		{
			var prevChannel = _videoChannel?.Camera;
			_videoChannel = videoChannel as VideoChannel;
			hideThumbnail();
			cleanupExpiredThumbnails(prevChannel);
			if (_videoChannel == null)
				return;
			Timeline.ShowArchiveTimelineThumbnail = _showArchiveTimelineThumbnail;
			updateArchiveCombo();
			updateTrackData();
		}

		/// <summary>
		/// The old channel's handlers must be removed before onVideoChannelSelected replaces
		/// _videoChannel, because unsubscribeVideoChannel works on that field. If no channel is
		/// selected, nothing is attached afterwards.
		/// </summary>
		private void channelCollection_SelectedChannelChanged(object sender, DataEventArgs<int> e)
		{
			unsubscribeVideoChannel();
			onVideoChannelSelected(_videoMonitorView.ChannelCollection.SelectedChannel);
			if (_videoChannel == null)
				return;
			Timeline.LiveMode = (_videoChannel.State == VideoChannelStateType.Live);
			if (isChannelInArchiveState())
				updateWholeRange(true, true);
			else
			{
				// The recording history for every channel is cleared when the new channel is not
				// in archive state, so live drawing starts again from the current frame.
				_recordingHistory.Clear();
				setSegments(Enumerable.Empty<ISegmentWithRange>(), Enumerable.Empty<ISegmentWithRange>());
			}
			subscribeVideoChannel();
		}

		private void camera_ArchiveChanged(object sender, EventArgs e)
		{
			updateArchiveCombo();
		}

		/// <summary>
		/// Filling the combo changes its items and checks from code, so the selection handlers are
		/// removed during the fill. The finally block adds them back even if the fill throws.
		/// </summary>
		private void updateArchiveCombo()
		{
			Timeline.ArchiveComboItemSelected -= archiveCombo_ItemSelected;
			Timeline.ArchiveComboItemCheckedChanged -= archiveCombo_ItemCheckedChanged;

			if (_videoChannel == null)
				return;

			try
			{
				Timeline.FillArchiveCombo(getArchives(), _videoChannel.SelectedArchives);
			}
			finally
			{
				Timeline.ArchiveComboItemCheckedChanged += archiveCombo_ItemCheckedChanged;
				Timeline.ArchiveComboItemSelected += archiveCombo_ItemSelected;
			}
		}

		/// <summary>
		/// Attaches a display color to each combo item: the archive's or storyboard storage's
		/// color, or transparent for any other source.
		/// </summary>
		private IEnumerable<Pair<Pair<string, object>, Color>> getArchives()
		{
			foreach (var pair in getArchivesWithoutColor())
			{
				switch (pair.Second)
				{
					case IArchive archive1:
						yield return new Pair<Pair<string, object>, Color>(pair, archive1.DisplayColor);
						break;
					case IStoryBoardStorage storyBoardStorage1:
						yield return new Pair<Pair<string, object>, Color>(pair, storyBoardStorage1.DisplayColor);
						break;
					default:
						yield return new Pair<Pair<string, object>, Color>(pair, Color.Transparent);
						break;
				}
			}
		}

		/// <summary>
		/// Builds the combo items in three groups. First come archives with a storage binding for
		/// this camera. Next come replica archives whose source archive is found among the data
		/// sources or the equipment's embedded storages. Last come data sources that are not
		/// archives. A missing camera gives an empty list.
		/// </summary>
		private IEnumerable<Pair<string, object>> getArchivesWithoutColor()
		{
			if (_videoChannel?.Camera?.Camera == null)
				return Enumerable.Empty<Pair<string, object>>();

			var comboElements = new List<Pair<string, object>>();

			// The data sources are read once into a list because all three groups below are built
			// from them.
			var archiveDataSources = _videoChannel.Camera.GetAvailableArchiveDataSources(false).ToList();

			comboElements.AddRange(archiveDataSources
				.Select(arcDataSource => new {arcDataSource, archiveImpl = arcDataSource as IArchive})
				.Where(a => a.archiveImpl != null && a.archiveImpl.GetBindings<IStorageArchiveBinding>(_videoChannel.Camera.Name).Any())
				.Select(a => new Pair<string, object>(_videoChannel.NamingService.GetDisplayName(a.archiveImpl) ?? "", a.arcDataSource))
				.ToList()
			);

			// Collects replication bindings from every archive source, including archives that
			// have no storage binding for the camera.
			var replicationArchiveBindings = archiveDataSources
				.Select(arcDataSource => arcDataSource as IArchive)
				.Where(archiveImpl => archiveImpl != null)
				.SelectMany(archiveImpl => archiveImpl.GetBindings<IReplicationArchiveBinding>(_videoChannel.Camera.Name));

			comboElements.AddRange(replicationArchiveBindings
				.Select(repItem => new
				{
					repItem,
					// 0 - ARM Arсhive contained in archiveDataSources, 1 - ARM Embedded Storage contained in archiveDataSources, null - Common archive
					srcArchive = archiveDataSources.FirstOrDefault(arc => arc.Name == repItem.SourceArchiveName) ?? _videoChannel.Camera.Camera.Equipment.EmbeddedStorages.OfType<IArchiveDataSource>().FirstOrDefault(es => es.Name == repItem.SourceArchiveName)
				})
				.Where(a => a.repItem.Archive != null && a.srcArchive != null)
				.Select(a => new {a.repItem, srcArchiveName = _videoChannel.NamingService.GetDisplayName(a.srcArchive)})
				.Select(a => new {a.repItem, a.srcArchiveName, repArchiveName = _videoChannel.NamingService.GetDisplayName(a.repItem.Archive)})
				.Select(a => new Pair<string, object>(
					StringResources.ReplicaArchive_SelectArchiveComboBoxItemFormat(a.repArchiveName, a.srcArchiveName), a.repItem.Archive))
				.ToList()
			);

			comboElements.AddRange(archiveDataSources.Where(arcDataSource => !(arcDataSource is IArchive) && arcDataSource != null)
				.Select(arcDataSource => new Pair<string, object>(_videoChannel.NamingService.GetDisplayName(arcDataSource) ?? "", arcDataSource))
				.ToList());

			return comboElements;
		}

		/// <summary>
		/// In live state, draws the channel's recording history into the left half of the timeline,
		/// ending at the last rendered frame. Any exception is logged at debug level and ignored,
		/// so a failed redraw does not reach the video pipeline.
		/// </summary>
		private void videoData_LastRenderedFrameTimeChanged(object sender, EventArgs e)
		{
			// A zero width leaves nothing to draw and would make the pixel scale below divide by
			// zero.
			if (Timeline.ClientSize.Width == 0)
				return;

			try
			{
				var utcLastFrameTimeTmp = _videoChannel.VideoData.LastRenderedFrameTime.ToLocalTime();

				#region Add/update recording history

				if (!_recordingHistory.ContainsKey(_videoChannel))
					_recordingHistory[_videoChannel] = new List<Pair<bool, DateTime>>();

				// The history window covers half the timeline length before the last frame. With a
				// 600 s timeline it starts 300 s before the frame.
				var startTime = utcLastFrameTimeTmp - new TimeSpan(0, 0, 0, 0, (int) (Timeline.GetTimelineLengthInSeconds() * 1000f / 2f));

				var canAddValue = _recordingHistory[_videoChannel].Any();
				// If the recording flag has not changed since the last run, that run is extended
				// to this frame. Otherwise a new run starts. For example, a run of true ending at
				// 10:00:00 becomes 10:00:01 on the next recorded frame.
				if (canAddValue && _recordingHistory[_videoChannel].Last().First == _videoChannel.Camera.IsRecordingActive)
				{
					_recordingHistory[_videoChannel].Last().Second = utcLastFrameTimeTmp;
				}
				else
				{
					_recordingHistory[_videoChannel].Add(new Pair<bool, DateTime>(_videoChannel.Camera.IsRecordingActive, utcLastFrameTimeTmp));
				}

				// Remove all history items (exclude last because we should start history from element where the ol thumb starts) where end time is less then border time
				_recordingHistory[_videoChannel].RemoveRange(0,
					_recordingHistory[_videoChannel]
						.Where(o => o.Second < startTime)
						.Count());

				#endregion

				#region Build timeline history and paint

				var historySegments = new List<ISegmentWithRange>();
				var rectangleBegin = startTime;
				var widthInTime = (int) (Timeline.GetTimelineLengthInSeconds() * 1000f / 2f);
				var timelineWidth = Timeline.ClientSize.Width;
				// Integer milliseconds per pixel across the half width. A 600 s timeline that is
				// 1000 px wide gives 300000 / 500 = 600 ms per pixel, so a run ending 60 s into
				// the window ends at pixel 100.
				var pixelLengthInTime = widthInTime / (timelineWidth / 2);
				foreach (var containerSetHist in _recordingHistory[_videoChannel])
				{
					var pBeg = (int) (rectangleBegin - startTime).TotalMilliseconds / pixelLengthInTime;
					var pEnd = (int) (containerSetHist.Second - startTime).TotalMilliseconds / pixelLengthInTime;

					// Each run is drawn from the end of the previous run (the window start for the
					// first) to its own end, as recorded archive or as empty background.
					historySegments.Add(new SegmentWithRange(pBeg, pEnd, new TimeRange(rectangleBegin, containerSetHist.Second),
						containerSetHist.First ? SegmentTypeUI.ArchiveRecord : SegmentTypeUI.EmptyBackground));
					rectangleBegin = containerSetHist.Second;
				}
				Timeline.UpdateCursorTime(utcLastFrameTimeTmp, historySegments, null);
				
				// Called directly, not through the subject, so archive segments are redrawn on
				// every rendered frame when a selected track exists.
				onUpdateTimelineWholeRange(true);
				
				#endregion
			}
			catch (Exception ex)
			{
				Log.Debug(ex, "LastRenderedFrameTimeChanged");
			}
		}

		#endregion

		/// <summary>
		/// Applies the checked archives to the selected channel only in archive or paused state.
		/// SelectedArchiveChanged is detached while assigning, so onVideoChannelSelected is not run
		/// again. The loaded range is then reset and track data is requested for the controller's
		/// archive range.
		/// </summary>
		private void archiveCombo_ItemCheckedChanged(object sender, EventArgs e)
		{
			var checkedDataSource = Timeline.CheckedArchiveComboItems;
			if (checkedDataSource != null)
			{
				if (_videoMonitorView.ChannelCollection.SelectedChannel.State == VideoChannelStateType.Archive ||
				    _videoMonitorView.ChannelCollection.SelectedChannel.State == VideoChannelStateType.Paused)
				{
					_videoMonitorView.ChannelCollection.SelectedArchiveChanged -= channelCollection_SelectedArchiveChanged;
					try
					{
						_videoMonitorView.ChannelCollection.SelectedChannel.SelectedArchives = checkedDataSource;
					}
					finally
					{
						_videoMonitorView.ChannelCollection.SelectedArchiveChanged += channelCollection_SelectedArchiveChanged;
					}

					_wholeRange = TimeRange.Empty;
					_archiveModel.SendTrackDataUpdateRequest(_archiveModel.SelectedTrackId, _archiveController.ArchiveRange);
				}
			}
		}

		/// <summary>
		/// Selecting one combo item makes that data source the only selected archive. The loaded
		/// range is reset and track data is requested in the same way as for checked items.
		/// </summary>
		private void archiveCombo_ItemSelected(object sender, EventArgs e)
		{
			if (Timeline.SelectedArchiveComboItem is IArchiveDataSource archive)
			{
				if (_videoMonitorView.ChannelCollection.SelectedChannel.State == VideoChannelStateType.Archive ||
					_videoMonitorView.ChannelCollection.SelectedChannel.State == VideoChannelStateType.Paused)
				{
					_videoMonitorView.ChannelCollection.SelectedChannel.SelectedArchives = new List<IArchiveDataSource>(){ archive };
					_wholeRange = TimeRange.Empty;
					_archiveModel.SendTrackDataUpdateRequest(_archiveModel.SelectedTrackId, _archiveController.ArchiveRange);
				}
			}
		}

		/// <summary>
		/// Reacts only to changes of the track currently shown, and only in archive or paused
		/// state.
		/// </summary>
		private void archiveModel_TrackCollectionChanged(object sender, TrackCollectionChangedEventArgs e)
		{
			if (!isChannelInArchiveState() || _trackData == null || _trackData.TrackId != e.ChangedTrackId)
				return;

			// A change with no track parameters is a deletion. For an eternity range a non-init
			// update is queued. For an empty range the loaded range is cleared and the segments
			// are left as they are. Any other deleted range is ignored.
			if (e.TrackParams == null) //no trackParams => range deleted
			{
				//get border of newly selected track 
				if (e.ChangedRange == TimeRange.Eternity) 
					updateWholeRange(false); //for archive change track data after change for all time range
				else
				{
					//but don't need to remove segments 
					if (e.ChangedRange == TimeRange.Empty) //delete all archive
						_wholeRange = TimeRange.Empty;
				}
			}
			else
			{
				var updateTimeline = false;

				// New archive or alert data merges into the loaded range when the two overlap. It
				// replaces the loaded range when that range is empty or the change covers the
				// cursor. Otherwise it is ignored and no update is queued.
				if (e.TrackParams.HasArchive || e.TrackParams.HasAlerts)
				{
					if (_wholeRange.IsIntersectWith(e.ChangedRange))
					{
						_wholeRange = _wholeRange.GetConcatWith(e.ChangedRange);
						updateTimeline = true;
					}
					else if (_wholeRange == TimeRange.Empty || e.ChangedRange.IsInRange(Timeline.CursorTime))
					{
						//here is possible that cursor is left with previously empty range (will be better to use cursor range, but now it's not in the Timeline interface)
						_wholeRange = e.ChangedRange;
						updateTimeline = true;
					}
				}

				if (updateTimeline)
					updateWholeRange(false);
			}
		}

		private void archiveModel_ArchivePlaySpeedChanged(object sender, DataEventArgs<PlaySpeed> e)
		{
			// The play button is offered only while the current speed is paused.
			Timeline.PlayRequestAvailable = e.Data.IsPause;
		}

		/// <summary>
		/// Redraws segments from track data already held. Without track data, or outside archive or
		/// paused state, the timeline keeps what it shows.
		/// </summary>
		private void updateSegments()
		{
			if (_trackData == null || !isChannelInArchiveState())
				return;
			var (mainSegments, additionalSegments) = getSegments();
			setSegments(mainSegments, additionalSegments);
		}

		/// <summary>
		/// Every segment change also trims the thumbnail cache to the current border.
		/// </summary>
		private void setSegments(IEnumerable<ISegmentWithRange> segments, IEnumerable<ISegmentWithRange> withoutArchiveSegments)
		{
			cleanupExpiredThumbnails();
			Timeline.SetSegments(segments, withoutArchiveSegments);
		}

		private (IEnumerable<ISegmentWithRange>, IEnumerable<ISegmentWithRange>) getSegments()
		{
			if (_trackData == null || !isChannelInArchiveState())
				return (Enumerable.Empty<ISegmentWithRange>(), Enumerable.Empty<ISegmentWithRange>());

			// SegmentBuilder returns the main segments and passes the second list through its out
			// parameter.
			var externalSegments = new SegmentBuilder(Timeline, _trackData).Build(out var additionalSegments);
			return (externalSegments, additionalSegments);
		}

		/// <summary>
		/// Only queues the request. Both buffered subscriptions receive it, and the work happens on
		/// the main thread after the 50 ms and 500 ms windows.
		/// </summary>
		private void updateWholeRange(bool init, bool updateCursorTime = false)
		{
			_onUpdateWholeRange.OnNext(Tuple.Create(init, updateCursorTime));
		}

		/// <summary>
		/// Redraws from the current track data. With updateCursorTime the cursor is moved to the
		/// archive panel's cursor time along with the segments; otherwise only the segments are
		/// replaced.
		/// </summary>
		private void onUpdateTimelineWholeRange(bool updateCursorTime = false)
		{
			if (!_archiveModel.ContainsTrack(_archiveModel.SelectedTrackId))
				return;

			var (mainSegments, additionalSegments) = getSegments();
			
			if (updateCursorTime)
				Timeline.UpdateCursorTime(_archiveController.ArchivePanel.Timeline.CursorTime, mainSegments, additionalSegments);
			else
				setSegments(mainSegments, additionalSegments);
		}

		/// <summary>
		/// Refreshes the track data. With init, the loaded range is reset to span from the first
		/// record's begin to the last record's end. Then it checks both sides of the cursor for
		/// missing data. Nothing happens without a selected track, track data or records.
		/// </summary>
		private void onUpdateWholeRange(bool init)
		{
			if (!_archiveModel.ContainsTrack(_archiveModel.SelectedTrackId))
				return;

			updateTrackData();
			if (_trackData == null)
				return;

			if (!_trackData.ArchiveRecordCollection.Any())
				return;

			if (init)
				_wholeRange = new TimeRange(_trackData.ArchiveRecordCollection.FirstOrDefault().Begin,
				                            _trackData.ArchiveRecordCollection.LastOrDefault().End);

			var cursorTimeDelta = getCursorTimeDelta();
			var notEnoughAtLeft = notEnoughTrackDataAtLeft(cursorTimeDelta);
			// One hour is added on the left, but not past the archive borders. For example, with
			// the range starting at 10:00 and the borders starting at 9:30, the begin becomes
			// 9:30, not 9:00.
			if (notEnoughAtLeft)
				_wholeRange.Begin = MathHelper.Max(_wholeRange.Begin.AddHours(-1), _trackData.ArchiveBorders.Begin);

			var notEnoughAtRight = notEnoughTrackDataAtRight(cursorTimeDelta);
			// One hour is added on the right, but not past the current time.
			if (notEnoughAtRight)
				_wholeRange.End = MathHelper.Min(_wholeRange.End.AddHours(1), SystemTime.Now);
			
			// The model is asked for data only when the range was widened.
			if (notEnoughAtLeft || notEnoughAtRight)
				_archiveModel.SendTrackDataUpdateRequest(_archiveModel.SelectedTrackId, _wholeRange);
		}

		private TimeSpan getCursorTimeDelta()
		{
			return new TimeSpan((long) (Timeline.Range.Span.Ticks * PART_OF_RANGE_AREA));
		}

		/// <summary>
		/// True when every archive or empty-background segment ends before the cursor minus the
		/// margin, which also holds when there are no such segments. A range that already starts at
		/// DateTime.MinValue is never widened. A missing track always counts as not enough.
		/// </summary>
		private bool notEnoughTrackDataAtLeft(TimeSpan timeDelta)
		{
			//if track can be extended in one direction - don't check other direction
			if (_wholeRange.Begin == DateTime.MinValue)
				return false;
			if (_trackData == null)
				return true;
			// With no cursor set (DateTime.MinValue), the margin is not subtracted, so the check
			// does not go below the smallest DateTime.
			var checkTime = Timeline.CursorTime == DateTime.MinValue ? Timeline.CursorTime : Timeline.CursorTime - timeDelta;
			return Timeline.Segments
				.Where(segment => segment.Type.In(SegmentTypeUI.ArchiveRecord, SegmentTypeUI.EmptyBackground))
				.All(segment => segment.Range.End < checkTime); //no segment of first kind near left border
		}

		/// <summary>
		/// Right-hand version of the left check: true when every archive or empty segment starts
		/// after the cursor plus the margin.
		/// </summary>
		private bool notEnoughTrackDataAtRight(TimeSpan timeDelta)
		{
			//if track can be extended in one direction - don't check other direction
			if (_wholeRange.End == DateTime.MaxValue)
				return false;
			if (_trackData == null)
				return true;
			var checkTime = Timeline.CursorTime + timeDelta;
			return Timeline.Segments
				.Where(segment => segment.Type.In(SegmentTypeUI.ArchiveRecord, SegmentTypeUI.EmptyBackground))
				.All(segment => segment.Range.Begin > checkTime); //no segment of first kind near right border
		}

		/// <summary>
		/// When the data flag is set and the cursor is near an edge with no data, or when there is
		/// no track data at all, a range update with a cursor redraw is queued. Otherwise the
		/// cursor and segments are redrawn at once from the data held.
		/// </summary>
		private void archivePanel_CursorTimeChanged(object sender, DataEventArgs<bool> e)
		{
			if (!_archiveModel.ContainsTrack(_archiveModel.SelectedTrackId) || !isChannelInArchiveState())
				return;

			var cursorTimeDelta = getCursorTimeDelta();
			if (_trackData == null || (e.Data && (notEnoughTrackDataAtLeft(cursorTimeDelta) || notEnoughTrackDataAtRight(cursorTimeDelta))))
			{
				updateWholeRange(false, true);
				return;
			}

			var (mainSegments, additionalSegments) = getSegments();
			Timeline.UpdateCursorTime(_archiveController.ArchivePanel.Timeline.CursorTime, mainSegments, additionalSegments);
		}

		private bool isChannelInArchiveState()
		{
			return _videoChannel != null && (_videoChannel.State == VideoChannelStateType.Archive || _videoChannel.State == VideoChannelStateType.Paused);
		}

		/// <summary>
		/// Only final position updates of the selected track, in archive or paused state, are
		/// reported to the timeline as a received frame.
		/// </summary>
		private void archiveModel_ArchivePositionUpdated(object sender, DataEventArgs<ArchivePositionUpdate> e)
		{
			if (_archiveModel.ContainsTrack(_archiveModel.SelectedTrackId)
				&& e.Data.IsFinal
				&& isChannelInArchiveState())
			{
				Timeline.FrameReceived();
			}
		}

		/// <summary>
		/// A new track first replaces the track data and segments, then queues a full range rebuild
		/// with a cursor redraw.
		/// </summary>
		private void archiveModel_SelectedTrackChanged(object sender, EventArgs e)
		{
			if (!isChannelInArchiveState())
				return;
			updateTrackData();
			updateWholeRange(true, true);
		}

		private void updateTrackData()
		{
			if (!_archiveModel.ContainsTrack(_archiveModel.SelectedTrackId))
				return;

			// Track data is taken for all time. The archive range shown on the timeline then
			// follows that track's archive borders.
			_trackData = _archiveModel.ExtractTrackData(_archiveModel.SelectedTrackId, TimeRange.Eternity);
			updateSegments();

			if (_trackData != null)
				Timeline.ArchiveRange = _trackData.ArchiveBorders;
		}
		/// <summary>
		/// Releases every captured texture and empties the cache. The outer loop repeats until no
		/// keys are left, so entries added during a pass are removed as well.
		/// </summary>
		private void cleanupThumbnailCache()
		{
			hideThumbnail();
			_imagesReceiver.Clear();
			// delete all images
			while (_thumbnailsCache.Keys.Any())
			{
				_thumbnailsCache.Keys.ForEach(key =>
				{
					if (_thumbnailsCache.TryRemove(key, out var image))
					{
						if (image?.Texture != null)
							image.Texture.ReleaseTexture(nameof(HorizontalTimelineController));
					}
				});
			}
		}
		/// <summary>
		/// The visible range rounded down to whole seconds and widened by one second on each side.
		/// For example, 10:00:00.700 to 10:05:00.300 becomes 09:59:59 to 10:05:01. It fails when
		/// the range or either end is empty.
		/// </summary>
		private bool tryGetThumbnailBorder(out TimeRange range)
		{
			range = Timeline.Range;
			if (range.IsEmpty() || range.Begin.IsEmpty() || range.End.IsEmpty())
				return false;
			range = new TimeRange(roundToSecond(range.Begin).AddMilliseconds(-THUMBNAIL_SEPARATOR_MS), roundToSecond(range.End).AddMilliseconds(THUMBNAIL_SEPARATOR_MS));
			return true;
		}
		
		/// <summary>
		/// Keeps only entries for the current archive camera, other than cameraToCleanup, whose
		/// position lies inside a valid border and that are either pending or hold a non-empty
		/// texture. Every other entry has its request cancelled in the receiver and is then removed
		/// from the cache.
		/// </summary>
		private void cleanupExpiredThumbnails(ICameraAdapter cameraToCleanup = null)
		{
			if (_thumbnailsCache == null)
				return;

			var requestToCancel = new List<ArchiveImageRequest>();
			var hasRange = tryGetThumbnailBorder(out var borderRange);
			// Outside archive or paused state the camera is null, so all real-camera entries count
			// as expired.
			ICameraAdapter archiveCamera = _videoChannel == null || !_videoChannel.State.In(VideoChannelStateType.Archive, VideoChannelStateType.Paused) ? null : _videoChannel?.Camera;
			_thumbnailsCache.Keys.ForEach(key =>
			{
				if (_thumbnailsCache.TryGetValue(key, out var image))
				{
					// not expired
					if (key.Camera == archiveCamera && key.Camera != cameraToCleanup && hasRange && borderRange.IsInRange(key.Position) && (image?.Texture == null || !image.Texture.IsEmpty))
					{
						return;
					}
					requestToCancel.Add(key);
				}
			});
			cancelAndRemoveRequest(requestToCancel.ToArray());
		}

		/// <summary>
		/// The receiver is told to cancel first, then each entry is removed and its texture
		/// disposed.
		/// </summary>
		private void cancelAndRemoveRequest(ArchiveImageRequest[] requests)
		{
			if (requests.IsNullOrEmpty())
				return;
			_imagesReceiver.CancelRequests(requests);
			requests.ForEach(removeRequest);
		}

		private void removeRequest(ArchiveImageRequest request)
		{
			// Removes the entry only if it is still present; a pending entry holds null, so there
			// is no texture to dispose.
			if (_thumbnailsCache.TryRemove(request, out var imageResult))
			{
				if (imageResult?.Texture != null)
					imageResult.Texture.Dispose();
			}
		}
	}
}
