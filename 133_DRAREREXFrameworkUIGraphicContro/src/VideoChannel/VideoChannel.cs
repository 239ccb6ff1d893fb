/*
 * Drives one video cell: it binds a camera adapter to a cell view (video frame, overlay elements,
 * zoom controller), keeps the cell's display options, and reports every change through events.
 * Camera adapter status changes are pushed into Rx subjects, sampled, and handled on the UI
 * thread. State changes requested from handlers are marshalled to the UI thread before they reach
 * the StateController. SetCameraAdapter resets per-camera options and can hold back parameters
 * until a real camera arrives. GetParameters and SetParameters turn those options into a saved
 * CellVideoParameters snapshot and back. Dispose detaches every handler that the constructor and
 * SetCameraAdapter attached.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Model;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
	/// <summary>
	/// Besides IVideoChannel, the class extends UIAHelpTextSupport; its HelpText override at the
	/// end appends the channel's current flags and times to the base help text.
	/// </summary>
	public class VideoChannel : UIAHelpTextSupport, IVideoChannel, IDisposable
	{
		/// <summary>
		/// Sampling period for non-clear archive record statuses: at most one such status reaches
		/// the frame per second, and it is the latest one pushed within that second.
		/// </summary>
		private const int UPDATE_ARCHIVE_STATUS_INTERVAL_MS = 1000;

		/// <summary>
		/// Sampling period for recording, activation and connection-broken notifications: a burst
		/// of camera events inside 250 ms produces one handler call.
		/// </summary>
		private const int UPDATE_STATUS_WAIT_MILLISECONDS = 250;

		private readonly ISoundController _soundController;

		private readonly StateController _stateController;

		private readonly IEquipmentMonitorController _equipmentMonitorController;

		/// <summary>
		/// Time of the last rendered frame shown in the time box; DateTime.MinValue while the
		/// connection is broken outside archive playback.
		/// </summary>
		private DateTime _channelTime;

		/// <summary>
		/// Time captured when the video was frozen; the time box shows it instead of live times
		/// while IsVideoFrozen is true.
		/// </summary>
		private DateTime _channelFreezeTime;

		private PlaySpeed _currentPlaySpeed;

		private bool _isArmed;

		private bool _isVideoFrozen;

		private bool _isShowTrackingEnabled;

		private bool _showOnlyFaces;

		private bool _isAutoTrackingEnabled;

		/// <summary>
		/// Effective stream resolution: SetCameraAdapter resets it to High, and
		/// ManualStreamResolution overwrites it together with the manual value.
		/// </summary>
		private CameraStreamResolution _streamResolution;

		private ZoneStatusAppearance _zoneStatusAppearance;

		private VideoChannelControlAccess _videoChannelControlAccess;

		/// <summary>
		/// Explicitly chosen archives; an empty list means the SelectedArchives getter falls back
		/// to the camera's default or first archive.
		/// </summary>
		private List<IArchiveDataSource> _selectedArchives;

		private CameraStreamResolution _manualStreamResolution;

		private bool _isDisposed;

		private bool _isDisposing;

		/// <summary>
		/// Stream access point used with the Manual resolution; cleared when ManualStreamResolution
		/// changes to anything other than Manual.
		/// </summary>
		private string _manualStreamAccessPoint;

		private readonly IVideoChannelAppearanceTuner _videoChannelAppearanceTuner;

		private readonly ITitlesController _titlesController;

		private MonitoringModeType _monitoringModeType;

		private readonly ILayoutManager _layoutManager;

		private readonly TimePickerController _timePickerController;

		/// <summary>
		/// Parameters received while the adapter is temporary (non-empty but with no camera);
		/// SetCameraAdapter applies them once a real camera adapter replaces it.
		/// </summary>
		private CellVideoParameters _parametersToApply;

		private AudioSourceController _audioSourceController;

		/// <summary>
		/// Tag-and-track object id read from the camera on each content update; -1 means no object
		/// is tracked.
		/// </summary>
		private int _tagAndTrackingObjectId;

		private bool _showCameraId;

		/// <summary>
		/// Explicit request flag; the ShouldConnectToArchive getter combines it with the default
		/// state, alert access and archive activation.
		/// </summary>
		private bool _shouldConnectToArchive;

		/// <summary>
		/// Privacy permission read once in the constructor; later permission changes do not reach
		/// this channel.
		/// </summary>
		private readonly bool _allowShowPrivacyVideoInArchive;

		private readonly PrivacyRestrictions _privacyRestrictions;

		/// <summary>
		/// Play speed saved by SuspendRollback; holding a value marks the rollback as suspended
		/// until ResumeRollback restores it.
		/// </summary>
		private PlaySpeed? _rollbackPlaySpeedForResume;

		/// <summary>
		/// Logical visibility set by callers; the effective visibility also requires
		/// View.IsVisible.
		/// </summary>
		private bool _isVisible = true;

		/// <summary>
		/// Configuration manager of the current main root; rootCollection_MainRootChanged moves the
		/// handler to the new manager.
		/// </summary>
		private IConfigurationManager _configurationManager;

		/// <summary>
		/// True in layout or immersion editing; no bookmark controller is created, and the stream
		/// quality text is shown only in this mode.
		/// </summary>
		private readonly bool _isEditingOn;

		private readonly IRootCollection _rootCollection;

		/// <summary>
		/// Owns the four sampled subscriptions; handlers check IsDisposed on it to skip work that
		/// arrives after Dispose.
		/// </summary>
		private readonly CompositeDisposable _cleanup;

		/// <summary>
		/// Archive record status waiting for the sampled update; reset to (false, false) each time
		/// a status is applied to the frame.
		/// </summary>
		private (bool IsAbsent, bool IsAccessRestricted) _lastArchiveStatus;

		/// <summary>
		/// Fed by camera ArchiveRecordingStatusChanged and
		/// UpdateViewConnectionBrokenAndArchiveRecordingStatus; consumed, sampled, by
		/// onUpdateArchiveRecordingStatus.
		/// </summary>
		private readonly Subject<Unit> _onArchiveRecordingStatusChanged;

		private readonly Subject<Unit> _onActivatedStatusChanged;

		private readonly Subject<Unit> _onConnectionBrokenChanged;

		private readonly Subject<Unit> _onLastArchiveStatusUpdated;

		/// <summary>
		/// Track key to shown flag; besides detector source names it can hold the ALL key, which
		/// GetParameters saves in place of the individual keys.
		/// </summary>
		private Dictionary<string, bool> _tracks;

		/// <summary>
		/// Copy of _tracks taken when export masking starts, restored and cleared when it ends.
		/// </summary>
		private Dictionary<string, bool> _prevTracks;

		/// <summary>
		/// Search pattern id to enabled flag, with the same ALL-key convention as _tracks.
		/// </summary>
		private readonly Dictionary<string, bool> _searchPatterns;

		/// <summary>
		/// Subscription to the telemetry TrackersChanged event; replaced on each
		/// UpdateTagAndTrackParams run and disposed in Dispose.
		/// </summary>
		private IDisposable _trackersDisposable;

		private bool _canSpecifyImmersionVideoPoint;

		private bool _isOverlayTextEnabled;

		private bool _isShowMaskingEnabled;

		private IVideoData _videoData;

		/// <summary>
		/// True while a rollback is suspended; ZoneStatusAppearance uses it to avoid dropping a
		/// paused rollback back to Live.
		/// </summary>
		private bool _isRollbackPlaySpeedForResumed => _rollbackPlaySpeedForResume.HasValue;

		/// <summary>
		/// Builds the channel around its view: the sound, state, equipment, time-picker and fast-search
		/// controllers, the sampled status updates, then the camera, and, outside layout editing, the bookmark
		/// controller (it needs the camera), then the archive watcher (it follows the bookmark controller's jumps to a
		/// bookmark's time). The titles and bookmark controllers are optional (titles null here); every caller checks them.
		/// </summary>
		public VideoChannel(int channelId, IGraphicControlsFactory controlsFactory, IVideoChannelView view, ICameraAdapter cameraAdapter,
			IVideoChannelAppearanceTuner videoChannelAppearanceTuner, IEnumerable<IVideoFilter> videoFilters, MonitorViewMode monitoringMode,
			ILayoutManager layoutManager, CameraStreamResolution streamResolution)
		{
			ControlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
			View = Guard.ArgumentNotNull(view, nameof(view));
			// Set before the controllers are built so that anything reading ChannelId during
			// construction sees the right id.
			View.ChannelId = channelId;
			_videoChannelAppearanceTuner = Guard.ArgumentNotNull(videoChannelAppearanceTuner, nameof(videoChannelAppearanceTuner));
			_layoutManager = layoutManager;
			AvailableFilterList = videoFilters;
			// Either editing mode counts; the flag is fixed for the channel's lifetime.
			_isEditingOn = monitoringMode.IsLayoutEditing || monitoringMode.IsImmersionEditing;
			NamingService = DependencyInjector.ServiceLocator.GetInstance<IObjectNamingService>();
			_privacyRestrictions = SecurityPermissionChecker.PrivacyRestrictions;
			_allowShowPrivacyVideoInArchive = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessAllowShowPrivacyVideoInArchive);
			_selectedArchives = new List<IArchiveDataSource>();
			_tracks = new Dictionary<string, bool>();
			_searchPatterns = new Dictionary<string, bool>();

			// Status changes may come in bursts and off the UI thread: each is sampled and handled on the UI thread.
			_onArchiveRecordingStatusChanged = new Subject<Unit>();
			_onActivatedStatusChanged = new Subject<Unit>();
			_onConnectionBrokenChanged = new Subject<Unit>();
			_onLastArchiveStatusUpdated = new Subject<Unit>();
			// The subjects are created first because the sampled subscriptions are attached to
			// them here; the handlers they call all guard on _cleanup.IsDisposed or run only after
			// construction.
			_cleanup = new CompositeDisposable(
				_onArchiveRecordingStatusChanged.Sample(TimeSpan.FromMilliseconds(UPDATE_STATUS_WAIT_MILLISECONDS)).ObserveOnMain().Subscribe(_ => onUpdateArchiveRecordingStatus()),
				_onActivatedStatusChanged.Sample(TimeSpan.FromMilliseconds(UPDATE_STATUS_WAIT_MILLISECONDS)).ObserveOnMain().Subscribe(_ => onActivatedChanged()),
				_onConnectionBrokenChanged.Sample(TimeSpan.FromMilliseconds(UPDATE_STATUS_WAIT_MILLISECONDS)).ObserveOnMain().Subscribe(_ => onConnectionBrokenChanged()),
				_onLastArchiveStatusUpdated.Sample(TimeSpan.FromMilliseconds(UPDATE_ARCHIVE_STATUS_INTERVAL_MS)).ObserveOnMain().Subscribe(_ => onLastArchiveStatusUpdated()));

			_soundController = new SoundController(this);
			// The state controller gets the view's zoom controller and the editing flag; its
			// StateChanged drives the time format, the button size limit and equipment editing
			// mode.
			_stateController = new StateController(this, View.ZoomController, _isEditingOn);
			_stateController.StateChanged += stateController_StateChanged;
			_equipmentMonitorController = new EquipmentMonitor.EquipmentMonitorFactory(DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>(), controlsFactory)
				.CreateEquipmentMonitorController(this);
			_equipmentMonitorController.SensorsVisibleChanged += equipmentMonitorController_IsSensorsVisibleChanged;
			_timePickerController = new TimePickerController(this);
			SearchController = new FastSearchController(this);

			// Seeds the VideoData setter's comparison with the frame's current data, so assigning
			// that same object later is a no-op.
			_videoData = View.VideoFrame.VideoData;
			subscribeToViewEvents();
			subscribeToVideoDataEvents();
			View.SelectedChanged += view_SelectedChanged;

			// The main root can change at runtime, so the handler on the root collection re-points
			// the configuration subscription.
			_rootCollection = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection;
			_rootCollection.MainRootChanged += rootCollection_MainRootChanged;
			_configurationManager = _rootCollection.MainRoot.ConfigurationManager;
			_configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
			_showCameraId = _configurationManager.UIOptions.ShowCameraId;

			// The view takes the focus and drops from the start: an empty cell's access (none) never changes
			// from the initial one, so the setter alone would leave it neither selectable nor a drop target.
			setAccessibility(VideoChannelControlAccess);
			// Camera is still null here, so for a non-null adapter this runs the full switch: it
			// resets options, subscribes to camera events and goes to Live.
			SetCameraAdapter(cameraAdapter, monitoringMode);
			View.ZoomController.Start(this);
			_audioSourceController = new AudioSourceController(this);
			initElementsForChannel();
			// SetCameraAdapter has just set the resolution to High, so this setter raises
			// StreamResolutionChanged only when the requested value differs from High.
			StreamResolution = streamResolution;
			BookmarkController = _isEditingOn ? null : new Bookmark.BookmarkController(this, View.Elements.View, controlsFactory);
			ArchiveWatcher = new ArchiveEventsWatcher(this, _timePickerController);
		}

		public ISoundController SoundController => _soundController;

		public ITimePickerController TimePickerController => _timePickerController;

		public IVideoChannelView View { get; }

		public MonitoringModeType MonitoringModeType
		{
			get
			{
				return _monitoringModeType;
			}
			// On a real change, auto-tracking becomes available in every mode except Operative,
			// and the clear button and zoom activity are recomputed because both read this value.
			set
			{
				if (_monitoringModeType != value)
				{
					_monitoringModeType = value;
					IsAutoTrackingAvailable = _monitoringModeType != MonitoringModeType.Operative;
					setClearButtonVisibility();
					updateZoomControllerByChannelSelected();
					CallHelper.Call(this.MonitoringModeTypeChanged, this);
				}
			}
		}

		public event EventHandler MonitoringModeTypeChanged;

		public IGraphicControlsFactory ControlsFactory { get; }

		public IEnumerable<IVideoFilter> AvailableFilterList { get; private set; }

		public IStateController StateController => _stateController;

		public IEquipmentMonitorController EquipmentMonitorController => _equipmentMonitorController;

		/// <summary>
		/// A null source is how the clear-camera button asks the owner to empty the cell.
		/// </summary>
		private void onVideoSourceSelected(ICameraAdapter videoSource)
		{
			CallHelper.Call(this.VideoSourceSelected, this, videoSource);
		}

		public event EventHandler ArmedChanged;

		public IObjectNamingService NamingService { get; }

		/// <summary>
		/// Speed set by ProceedToAlertProcessing before entering the perimeter-selected (rollback)
		/// state.
		/// </summary>
		internal PlaySpeed PlaySpeedInRollback { get; private set; }

		public bool ShouldConnectToArchive
		{
			get
			{
				// Any of three reasons suffices (explicit request, default state Archive, no
				// AccessToAlert right), but only when the camera has an activated archive.
				// Example: DefaultState Live and AccessToAlert set gives false unless the flag was
				// set.
				return (_shouldConnectToArchive || DefaultState == VideoChannelStateType.Archive || !CheckControlAccess(VideoChannelControlAccess.AccessToAlert)) && Camera.HasActivatedArchive;
			}
			set
			{
				_shouldConnectToArchive = value;
			}
		}

		public event DataEventHandler<IEnumerable<IArchiveDataSource>> SelectedArchiveChanged;

		public IEnumerable<IArchiveDataSource> SelectedArchives
		{
			// An empty selection is reported as the camera's default or first archive, or as
			// nothing if the camera has none.
			get
			{
				if (!_selectedArchives.Any())
				{
					if (Camera.DefaultOrFirstArchive != null)
					{
						return Camera.DefaultOrFirstArchive.Yield();
					}
					return Enumerable.Empty<IArchiveDataSource>();
				}
				return _selectedArchives;
			}
			set
			{
				// The change test uses the count plus set difference, so [A,B] replacing [B,A] is
				// no change, while [A,A] replacing [A,B] is. Only archives that belong to the
				// camera or replicate it are kept; if none remain the list stays empty, no event
				// is raised and an error is logged.
				if (_selectedArchives.Count != value.Count() || _selectedArchives.Except(value).Any())
				{
					_selectedArchives = new List<IArchiveDataSource>();
					_selectedArchives.AddRange(from o in value
												   where isArchiveBelongsToCamera(Camera, o) || isArchiveReplicaForCamera(Camera, o as IArchive)
												   select o);
					if (_selectedArchives.Any())
					{
						CallHelper.Call(this.SelectedArchiveChanged, this, _selectedArchives);
					}
					else
					{
						Log.Error("Trying assign archives that not exist in camera archive collection.");
					}
				}
			}
		}

		public VideoChannelStateType State => _stateController.StateType;

		/// <summary>
		/// Live and PerimeterEditing count as monitoring; Archive and PerimeterSelected do not.
		/// </summary>
		public bool IsMonitoringState()
		{
			if (_stateController.StateType != VideoChannelStateType.Live)
			{
				return _stateController.StateType == VideoChannelStateType.PerimeterEditing;
			}
			return true;
		}

		/// <summary>
		/// Idle mode forces the deselected look even on a selected cell.
		/// </summary>
		private void updateMode()
		{
			if (IsIdleMode)
			{
				View.Elements.SwitchToDeselectedMode();
			}
			else if (View.IsSelected)
			{
				View.Elements.SwitchToSelectedMode(_stateController.StateType);
			}
			else
			{
				View.Elements.SwitchToDeselectedMode();
			}
		}

		/// <summary>
		/// The _isDisposing flag makes RememberLastFrame skip while teardown is in progress.
		/// Handlers are detached before the view is disposed, and _cleanup goes last so sampled
		/// callbacks still pending see IsDisposed. A second call does nothing.
		/// </summary>
		public void Dispose()
		{
			if (!_isDisposed)
			{
				_isDisposing = true;
				_configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
				_rootCollection.MainRootChanged -= rootCollection_MainRootChanged;
				_audioSourceController.Dispose();
				_audioSourceController = null;
				View.ZoomController.Stop();
				_trackersDisposable?.Dispose();
				unsubscribeFromVideoDataEvents();
				unsubscribeFromCameraAdapterEvents();
				unsubscribeFromElementsEvents();
				unsubscribeFromViewEvents();
				BookmarkController?.Dispose();
				View.Dispose();
				AvailableFilterList = null;
				_cleanup.Dispose();
				_isDisposing = false;
				_isDisposed = true;
			}
		}

		public event EventHandler VideoSourceChanged;

		public event EventHandler VideoDataChanged;

		public event EventHandler DigitalZoomChanged;

		public event DataEventHandler<Size> ViewportSizeChanged;

		public event DataEventHandler<ICameraAdapter> VideoSourceSelected;

		public event EventHandler FavoriteButtonClicked;

		public event EventHandler VideoChannelControlAccessChanged;

		public event EventHandler VideoFrozenChanged;

		public event EventHandler ConnectionBrokenChanged;

		public event EventHandler VmdaSourcesConnectRequested;

		public event EventHandler AutoTrackingEnableRequested;

		public event EventHandler AlertRaiseRequested;

		public event EventHandler ChannelTimeChanged;

		public event DataEventHandler<bool> SearchModeChangeRequested;

		public event EventHandler ViewVisibleChanged;

		public event DataEventHandler<ArmStateChangeRequest> ArmedChangeRequested;

		public event EventHandler ZoneStatusAppearanceChanged;

		public event EventHandler CurrentPlaySpeedChanged;

		public event EventHandler AddToMapRequest;

		public event DataEventHandler<IDetectorTrackingObject> TrackingObjectClicked;

		public event DataEventHandler<IDetectorTrackingObject> TrackingObjectSelected;

		public event EventHandler TrackingObjectDeselected;

		public event EventHandler CanSpecifyImmersionVideoPointChanged;

		public event EventHandler StreamResolutionChanged;

		public event DataEventHandler<DateTime?> ConnectToArchiveByDefaultRequested;

		public event EventHandler<ChainedMouseEventArgs> ElementsViewMouseClick;

		public event EventHandler ArchiveRecordingStatusChanged;

		/// <summary>
		/// Builds a snapshot for saving the cell: microphone name only when a microphone is set and
		/// not muted, so a muted microphone is saved as none.
		/// </summary>
		public CellVideoParameters GetParameters()
		{
			CellVideoParameters result = CellVideoParameters.Empty;
			if (_soundController.CurrentMicrophone != null && !_soundController.IsAudioMuted)
			{
				result.Microphone = _soundController.CurrentMicrophone.Identity.Name;
			}
			result.AudioVolume = _soundController.AudioVolume;
			result.OverlayTextEnabled = IsOverlayTextEnabled;
			result.ShowTrackingEnabled = IsShowTrackingEnabled;
			// If the ALL key is on, only the ALL key is saved; otherwise every key whose flag is
			// true. Example: {ALL:false, D1:true, D2:false} saves ["D1"].
			result.Tracks = ((!_tracks.Any((KeyValuePair<string, bool> track) => track.Key == "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]" && track.Value)) ? (from t in _tracks
																																														 where t.Value
																																														 select t.Key).ToArray() : new string[1]
			{
				"ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]"
			});
			// Same rule as for tracks, applied to search pattern ids.
			result.SearchPatterns = ((!_searchPatterns.Any((KeyValuePair<string, bool> query) => query.Key == "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]" && query.Value)) ? (from t in _searchPatterns
																																							 where t.Value
																																							 select t.Key).ToArray() : new string[1]
			{
				"ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]"
			});
			result.ShowMaskingEnabled = IsShowMaskingEnabled;
			result.AutoFitEnabled = View.ZoomController.AutoFitEnabled;
			result.AutoTrackingEnabled = IsAutoTrackingEnabled;
			result.StreamResolution = ManualStreamResolution;
			result.VideoStream = ManualStreamAccessPoint;
			if (VisualizationFilter != null)
			{
				result.VisualizationFilterId = VisualizationFilter.Id;
			}
			// New lists are built and every LinkInfo is cloned, so the snapshot holds its own
			// position lists apart from the equipment controller's.
			EquipmentInfo equipmentInfo = _equipmentMonitorController.GetEquipmentInfo();
			result.EquipmentInfo = new EquipmentInfo
			{
				IsSensorsVisible = _equipmentMonitorController.IsSensorsVisible,
				IsRelaysVisible = _equipmentMonitorController.IsRelaysVisible,
				IsLinksVisible = _equipmentMonitorController.IsLinksVisible,
				RelaysPositions = new List<Pair<string, PointF>>(equipmentInfo.RelaysPositions),
				SensorsPositions = equipmentInfo.SensorsPositions.Select((Pair<string, LinkInfo> p) => new Pair<string, LinkInfo>(p.First, p.Second?.Clone())).ToList(),
				LinksPositions = equipmentInfo.LinksPositions.Select((Pair<string, LinkInfo> p) => new Pair<string, LinkInfo>(p.First, p.Second?.Clone())).ToList()
			};
			// With auto-fit on, no custom zoom is saved; otherwise it comes from
			// createDefaultZoomParameters, which may be null for a non-panomorph camera.
			result.DefaultZoomInfo = (View.ZoomController.AutoFitEnabled ? CellVideoParameters.Empty.DefaultZoomInfo : createDefaultZoomParameters());
			// Saved from the default state, not the current one: a cell that only visits the
			// archive still reopens live.
			result.ShouldConnectToArchive = (DefaultState == VideoChannelStateType.Archive || DefaultState == VideoChannelStateType.PerimeterSelected);
			result.PlaySpeed = new Tuple<int, uint, bool>(DefaultPlaySpeed.VelocityMultiplier, DefaultPlaySpeed.VelocityDivider, DefaultPlaySpeed.IsPause);
			result.RotationAngle = RotationAngle;
			// ToDictionary throws if two linked text sources share a LiveAddress.
			result.ShowTextSourceFlags = TextSources.ToDictionary((ITextSource o) => o.LiveAddress, IsTextSourceVisible);
			if (View.VideoFrame.Panomorph.PanomorphSettings != null)
			{
				result.PanomorphViewType = View.VideoFrame.Panomorph.PanomorphSettings.ViewType;
			}
			result.AspectRatioType = View.VideoFrame.DrawingArea.AspectRatioType;
			return result;
		}

		/// <summary>
		/// Only panomorph cameras get default zoom parameters: Search mode saves the zoom currently
		/// shown, other modes the zoom controller's default.
		/// </summary>
		private DefaultDigitalZoomParameters createDefaultZoomParameters()
		{
			if (Camera?.PanomorphSettings == null)
			{
				return null;
			}
			IImmervisionPanomorphSettings panomorphSettings = Camera.PanomorphSettings;
			DigitalZoomParameters currentZoomParameters = (MonitoringModeType == MonitoringModeType.Search) ? View.ZoomController.ZoomStrategy.CurrentZoomParameters : View.ZoomController.DefaultZoomParameters;
			return new DefaultDigitalZoomParameters(panomorphSettings.IsPanomorphOn, panomorphSettings.PanomorphCameraPosition, currentZoomParameters);
		}

		public IBookmarkController BookmarkController { get; }

		/// <summary>
		/// The comment chain's controller, the older generation of BookmarkController: the channel
		/// makes none, so it stays null.
		/// </summary>
		public ICommentController CommentController { get; }

		public IFastSearchController SearchController { get; }

		public VideoChannelStateType DefaultState { get; set; }

		public PlaySpeed DefaultPlaySpeed { get; set; } = new PlaySpeed(1, 1);

		/// <summary>
		/// Goes through processNewStateChange, so the switch happens asynchronously on the UI
		/// thread with the camera name as the state id.
		/// </summary>
		public void ConnectToArchive(ITrackParams trackParams, DateTime? archivePosition = default(DateTime?))
		{
			processNewStateChange(VideoChannelStateType.Archive, Camera.Name, trackParams, archivePosition);
		}

		/// <summary>
		/// Only in the perimeter-selected state and only once: a second call while suspended keeps
		/// the first saved speed, so one ResumeRollback undoes any number of suspends.
		/// </summary>
		public void SuspendRollback()
		{
			if (State == VideoChannelStateType.PerimeterSelected && !_rollbackPlaySpeedForResume.HasValue)
			{
				_rollbackPlaySpeedForResume = CurrentPlaySpeed;
				CurrentPlaySpeed = CurrentPlaySpeed.ToPause();
			}
		}

		/// <summary>
		/// Restores the saved speed and clears it; it does nothing outside the perimeter-selected
		/// state, and the saved speed is then kept.
		/// </summary>
		public void ResumeRollback()
		{
			if (State == VideoChannelStateType.PerimeterSelected && _rollbackPlaySpeedForResume.HasValue)
			{
				CurrentPlaySpeed = _rollbackPlaySpeedForResume.Value;
				_rollbackPlaySpeedForResume = null;
			}
		}

		public void NotifyViewportSizeChanged()
		{
			onViewportSizeChanged();
		}

		public void SetParameters(CellVideoParameters parameters, DateTime? archivePosition = default(DateTime?))
		{
			// With a temporary adapter nothing is applied yet; the parameters wait in
			// _parametersToApply, and a later call replaces them.
			if (isTemporaryCameraAdapter(Camera))
			{
				_parametersToApply = parameters;
				return;
			}
			// Manual resolution and access point are set before the appearance update so the
			// stream quality text reflects them.
			ManualStreamResolution = parameters.StreamResolution;
			ManualStreamAccessPoint = parameters.VideoStream;
			UpdateVideoChannelAppearance();
			_soundController.SetMicrophoneParameters(parameters.Microphone, parameters.AudioVolume);
			setVisualizationParameters(parameters.VisualizationFilterId);
			setEquipmentInfo(parameters.EquipmentInfo);
			// DefaultState must be set before the ShouldConnectToArchive check below, because the
			// getter reads it.
			DefaultState = (parameters.ShouldConnectToArchive ? VideoChannelStateType.Archive : VideoChannelStateType.Live);
			DefaultPlaySpeed = new PlaySpeed(parameters.PlaySpeed.Item1, parameters.PlaySpeed.Item2)
			{
				IsPause = parameters.PlaySpeed.Item3
			};
			// The archive connection is requested through an event for the owner to carry out; the
			// channel's state does not change here.
			if (ShouldConnectToArchive)
			{
				onConnectToArchiveByDefaultRequested(archivePosition);
			}
			RotationAngle = parameters.RotationAngle;
			View.ZoomController.SetDefaultZoom(parameters.AutoFitEnabled, parameters.DefaultZoomInfo);
			// The saved panomorph view type is copied from the video data's settings into the
			// frame's panomorph, then applied.
			if (View.VideoFrame.VideoData.PanomorphSettings != null)
			{
				View.VideoFrame.Panomorph.PanomorphSettings.ViewType = View.VideoFrame.VideoData.PanomorphSettings.ViewType;
				View.VideoFrame.Panomorph.UpdatePanomorphSettings();
			}
			setTrackingParameters(parameters.ShowTrackingEnabled, parameters.Tracks, parameters.AutoTrackingEnabled);
			SetSearchPatternsEnabled(parameters.SearchPatterns, enabled: true);
			IsOverlayTextEnabled = parameters.OverlayTextEnabled;
			// Masking can only be restored if the camera has a detector masking source; otherwise
			// it is switched off.
			IsShowMaskingEnabled = (parameters.ShowMaskingEnabled && Camera.HasAnyAvailableDetectorMaskingSource());
			// Saved flags are matched by LiveAddress and unknown addresses are skipped; without
			// saved flags every text source is made visible.
			if (parameters.ShowTextSourceFlags != null && parameters.ShowTextSourceFlags.Any())
			{
				parameters.ShowTextSourceFlags.ForEach(delegate(KeyValuePair<string, bool> o)
				{
					ITextSource textSource = TextSources.FirstOrDefault((ITextSource p) => p.LiveAddress == o.Key);
					if (textSource != null)
					{
						SetTextSourceVisibility(textSource, o.Value);
					}
				});
			}
			else
			{
				TextSources.ForEach(delegate(ITextSource o)
				{
					SetTextSourceVisibility(o, visible: true);
				});
			}
			View.VideoFrame.DrawingArea.AspectRatioType = parameters.AspectRatioType;
		}

		/// <summary>
		/// False without a camera; otherwise the archive must be activated and the access flags
		/// must include AccessToArchive. IsArchiveDataSourceAvailable computes the same value.
		/// </summary>
		public bool IsArchiveAvailable
		{
			get
			{
				if (Camera == null)
				{
					return false;
				}
				return Camera.HasActivatedArchive && CheckControlAccess(VideoChannelControlAccess.AccessToArchive);
			}
		}

		public bool IsArchiveDataSourceAvailable
		{
			get
			{
				if (Camera == null)
				{
					return false;
				}
				return Camera.HasActivatedArchive && CheckControlAccess(VideoChannelControlAccess.AccessToArchive);
			}
		}

		public DateTime ChannelTime
		{
			get
			{
				return _channelTime;
			}
			set
			{
				// Ignored while the video is frozen, so the time box keeps the freeze time;
				// setting the same time raises nothing.
				if (!(_channelTime == value) && !IsVideoFrozen)
				{
					_channelTime = value;
					View.Elements.SetTimeToTimeBox(_channelTime);
					CallHelper.Call(this, this.ChannelTimeChanged);
				}
			}
		}

		public VideoChannelControlAccess VideoChannelControlAccess
		{
			get
			{
				return _videoChannelControlAccess;
			}
			// Private: access is computed from the camera by the appearance tuner and pushed to
			// the view through setAccessibility.
			private set
			{
				if (_videoChannelControlAccess != value)
				{
					_videoChannelControlAccess = value;
					setAccessibility(value);
					CallHelper.Call(this.VideoChannelControlAccessChanged, this);
				}
			}
		}

		public TimeRange SelectedRange
		{
			get { return _selectedRange; }
			// No equality check: every assignment raises SelectedRangeChanged, even with the same
			// range.
			set
			{
				_selectedRange = value;
				CallHelper.Call(SelectedRangeChanged, this);
			}
		}

		private TimeRange _selectedRange;

		public event EventHandler SelectedRangeChanged;

		public ZoneStatusAppearance ZoneStatusAppearance
		{
			get
			{
				return _zoneStatusAppearance;
			}
			private set
			{
				if (!(_zoneStatusAppearance == value))
				{
					_zoneStatusAppearance = value;
					// If the state controller is in a rollback state that is no longer enabled and
					// the rollback is not suspended, the channel falls back to Live before the
					// change is announced.
					if (_stateController.IsInRollbackStateButItNotEnabled() && !_isRollbackPlaySpeedForResumed)
					{
						processNewStateChange(VideoChannelStateType.Live);
					}
					CallHelper.Call(this.ZoneStatusAppearanceChanged, this);
				}
			}
		}

		/// <summary>
		/// Passes straight through to the view; no event is raised.
		/// </summary>
		internal StatusBorder StatusBorder
		{
			get
			{
				return View.StatusBorder;
			}
			set
			{
				View.StatusBorder = value;
			}
		}

		public bool IsDragDropEnabled { get; set; } = true;


		public bool IsArmed
		{
			get
			{
				return _isArmed;
			}
			set
			{
				if (_isArmed != value)
				{
					_isArmed = value;
					CallHelper.Call(this.ArmedChanged, this);
				}
			}
		}

		public bool IsMapVisible { get; set; }

		public bool IsCameraOnMap
		{
			get
			{
				// True only when a camera is set and its name is in the list supplied by the
				// owner.
				if (Camera != null && AllocatedOnMapCameraAdapterList != null)
				{
					return AllocatedOnMapCameraAdapterList.Contains(Camera.Name);
				}
				return false;
			}
		}

		public IEnumerable<string> AllocatedOnMapCameraAdapterList { get; set; }

		public bool CanSpecifyImmersionVideoPoint
		{
			get
			{
				return _canSpecifyImmersionVideoPoint;
			}
			// No equality check: every assignment raises CanSpecifyImmersionVideoPointChanged.
			set
			{
				_canSpecifyImmersionVideoPoint = value;
				CallHelper.Call(this.CanSpecifyImmersionVideoPointChanged, this);
			}
		}

		public bool IsVideoFrozen
		{
			get
			{
				return _isVideoFrozen;
			}
			set
			{
				if (_isVideoFrozen != value)
				{
					_isVideoFrozen = value;
					View.VideoFrame.IsVideoFrozen = _isVideoFrozen;
					// Freezing copies ChannelTime into ChannelFreezeTime. While frozen the
					// ChannelTime setter ignores new frames, so on unfreeze the time box shows the
					// frozen time until the next frame arrives.
					if (_isVideoFrozen)
					{
						ChannelFreezeTime = ChannelTime;
					}
					View.Elements.SetTimeToTimeBox(ChannelTime);
					CallHelper.Call(this.VideoFrozenChanged, this);
				}
			}
		}

		/// <summary>
		/// Reads the camera directly; the view's own broken flag also counts missing content.
		/// </summary>
		public bool IsConnectionBroken => Camera.IsConnectionBroken;

		/// <summary>
		/// The flag passed to the camera is true when any consumer of analytics is on: tracks,
		/// auto-tracking, masking, or visible sensors on a camera with a sensor detector.
		/// </summary>
		public IEnumerable<IVmdaSource> VmdaSources => Camera.GetVmdaSourcesForConnection(_isShowTrackingEnabled || _isAutoTrackingEnabled || _isShowMaskingEnabled || (_equipmentMonitorController.IsSensorsVisible && Camera.HasSensorDetector()));

		public IEnumerable<ITextSource> TextSources
		{
			get
			{
				// An empty array without a camera; otherwise an array copy of the linked text
				// sources.
				if (Camera?.Camera == null)
				{
					return Array.Empty<ITextSource>();
				}
				return Camera.Camera.LinkedTextSources.ToArray();
			}
		}

		public void SetIsVideoRenderingStatisticsEnabled(bool value)
		{
			View.VideoFrame.IsVideoRenderingStatisticsEnabled = value;
			updateChannelTimeFormat();
		}

		/// <summary>
		/// The three booleans are combined into EquipmentVisibility flags, e.g. sensors and links
		/// visible give Sensors | Links; a null info shows All.
		/// </summary>
		private void setEquipmentInfo(EquipmentInfo equipmentInfo)
		{
			if (equipmentInfo != null)
			{
				EquipmentVisibility equipmentVisibility = EquipmentVisibility.None;
				if (equipmentInfo.IsSensorsVisible)
				{
					equipmentVisibility |= EquipmentVisibility.Sensors;
				}
				if (equipmentInfo.IsRelaysVisible)
				{
					equipmentVisibility |= EquipmentVisibility.Relays;
				}
				if (equipmentInfo.IsLinksVisible)
				{
					equipmentVisibility |= EquipmentVisibility.Links;
				}
				_equipmentMonitorController.EquipmentVisibility = equipmentVisibility;
			}
			else
			{
				_equipmentMonitorController.EquipmentVisibility = EquipmentVisibility.All;
			}
			_equipmentMonitorController.SetEquipmentInfo(equipmentInfo);
		}

		private void updateChannelTimeFormat()
		{
			// Milliseconds are shown only when rendering statistics are on and the channel is in
			// archive or perimeter-selected playback.
			if (View.VideoFrame.IsVideoRenderingStatisticsEnabled && !IsMonitoringState())
			{
				View.Elements.ShowTimeWithMilliseconds = true;
			}
			else
			{
				View.Elements.ShowTimeWithMilliseconds = false;
			}
		}

		private void stateController_StateChanged(object sender, EventArgs e)
		{
			updateChannelTimeFormat();
			// A cell without a real camera has no minimum; otherwise the state's minimum frame
			// size plus the idle-mode frame offset.
			if (Camera.Camera == null)
			{
				View.MinimalSizeToShowButtons = Size.Empty;
			}
			else
			{
				Size videoFrameOffset = getVideoFrameOffset();
				View.MinimalSizeToShowButtons = new Size(this.StateController.MinPossibleVideoFrameWidth + videoFrameOffset.Width, this.StateController.MinPossibleVideoFrameHeight + videoFrameOffset.Height);
			}
			// Equipment can be edited only in the PerimeterEditing state.
			_equipmentMonitorController.IsEditingMode = (_stateController.StateType == VideoChannelStateType.PerimeterEditing);
		}

		public IZoomController VideoZoomController => View.ZoomController;

		public IArchiveEventsWatcher ArchiveWatcher { get; }

		public int ChannelId => View.ChannelId;

		public string Title
		{
			get
			{
				return View.Elements.CameraDisplayNameText;
			}
			set
			{
				View.Elements.CameraDisplayNameText = value;
			}
		}

		public DateTime ChannelFreezeTime
		{
			get
			{
				return _channelFreezeTime;
			}
			// Always stored, but shown in the time box only while frozen and when it is not
			// DateTime.MinValue.
			set
			{
				_channelFreezeTime = value;
				if (IsVideoFrozen && _channelFreezeTime != DateTime.MinValue)
				{
					View.Elements.SetTimeToTimeBox(_channelFreezeTime);
				}
			}
		}

		public bool IsVideoSourceLinked
		{
			get
			{
				return View.VideoFrame.IsVideoSourceLinked;
			}
			private set
			{
				View.VideoFrame.IsVideoSourceLinked = value;
			}
		}

		public bool IsContentReceived
		{
			get
			{
				return View.VideoFrame.IsContentReceived;
			}
			set
			{
				View.VideoFrame.IsContentReceived = value;
			}
		}

		public bool IsShowTrackingEnabled
		{
			get
			{
				return _isShowTrackingEnabled;
			}
			// Any change resets every individual track and sets only the ALL key, so enabling
			// turns all tracks on and disabling turns all off.
			set
			{
				if (_isShowTrackingEnabled != value)
				{
					setShowAllTracks(value);
				}
			}
		}

		/// <summary>
		/// Clearing first drops individual choices before the ALL key is applied.
		/// </summary>
		private void setShowAllTracks(bool value)
		{
			_tracks.Clear();
			SetShowTracksEnabled(new string[1]
			{
				"ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]"
			}, value);
		}

		/// <summary>
		/// Union of the metadata source names and the parent detector names of track-type VMDA
		/// sources; Union drops names found in both.
		/// </summary>
		public IEnumerable<string> GetDetectorDataSources()
		{
			string[] first = (VideoData.Metadata.Sources ?? Enumerable.Empty<string>()).ToArray();
			string[] second = GetVmdaTracks().Select((IVmdaSource t) => t.ParentDetector.Name).ToArray();
			return first.Union(second);
		}

		public IEnumerable<IVmdaSource> GetVmdaTracks()
		{
			return Camera.GetAvailableVmdaSources().Where((IVmdaSource source) => source.Type.In(VmdaSourceType.VmdaTrack, VmdaSourceType.CommonVmdaTrack));
		}

		/// <summary>
		/// A null list or one containing ALL sets the ALL key and every current detector source;
		/// otherwise only keys that are current detector sources. Example: ["D1","X"] with sources
		/// {D1,D2} sets only D1. The shown-keys list is then rebuilt from the whole dictionary, so
		/// keys set earlier stay on.
		/// </summary>
		public void SetShowTracksEnabled(string[] tracks, bool enabled)
		{
			List<string> source = new List<string>();
			IEnumerable<string> detectorDataSources = GetDetectorDataSources();
			if (tracks == null || tracks.Any((string trackKey) => trackKey == "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]"))
			{
				SetShowTrackEnabled("ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]", enabled);
				source.AddRange(detectorDataSources);
			}
			else
			{
				source.AddRange(tracks.Where((string t) => detectorDataSources.Contains(t)));
			}
			source.ForEach(delegate(string trackKey)
			{
				SetShowTrackEnabled(trackKey, enabled);
			});
			string[] shownTrackKeys = (from item in _tracks
							  where item.Value
							  select item.Key).ToArray();
			// Tracking counts as shown while any key, the ALL key included, is true; the VMDA
			// connection request follows because VmdaSources depends on it.
			_isShowTrackingEnabled = shownTrackKeys.Any();
			View.VideoFrame.UpdateTracking(shownTrackKeys, _isShowTrackingEnabled);
			onVmdaSourcesConnectRequested();
		}

		public event EventHandler SearchPatternsChanged;

		/// <summary>
		/// A key never set reads as false.
		/// </summary>
		public bool GetShowTrackEnabled(string trackKey)
		{
			_tracks.TryGetValue(trackKey, out var value);
			return value;
		}

		public void SetShowTrackEnabled(string trackKey, bool enabled)
		{
			_tracks[trackKey] = enabled;
		}

		/// <summary>
		/// Empty without a camera or query manager.
		/// </summary>
		public IEnumerable<IQuery> GetSearchPatterns()
		{
			return Camera?.QueryManager?.AvailableQueries ?? Enumerable.Empty<IQuery>();
		}

		/// <summary>
		/// Only patterns present in the camera's query manager and enabled in the dictionary; the
		/// ALL key itself is never returned because no pattern has that id.
		/// </summary>
		public IEnumerable<IQuery> GetSearchPatternsEnabled()
		{
			return from pattern in GetSearchPatterns()
				   where (_searchPatterns.TryGetValue(pattern.Id, out var value)) && value
				   select pattern;
		}

		/// <summary>
		/// Same selection rule as SetShowTracksEnabled, against the query manager's pattern ids;
		/// SearchPatternsChanged is raised on every call.
		/// </summary>
		public void SetSearchPatternsEnabled(string[] patternKeys, bool enabled)
		{
			List<string> source = new List<string>();
			string[] patterns = (from pattern in GetSearchPatterns()
								 select pattern.Id).ToArray();
			if (patternKeys == null || patternKeys.Any((string trackKey) => trackKey == "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]"))
			{
				SetSearchPatternEnabled("ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]", enabled);
				source.AddRange(patterns);
			}
			else
			{
				source.AddRange(patternKeys.Where((string t) => patterns.Contains(t)));
			}
			source.ForEach(delegate(string patternKey)
			{
				SetSearchPatternEnabled(patternKey, enabled);
			});
			CallHelper.Call(this, this.SearchPatternsChanged);
		}

		public bool GetSearchPatternEnabled(string patternKey)
		{
			_searchPatterns.TryGetValue(patternKey, out var value);
			return value;
		}

		public void SetSearchPatternEnabled(string patternKey, bool enabled)
		{
			_searchPatterns[patternKey] = enabled;
		}

		public bool IsOverlayTextEnabled
		{
			get
			{
				return _isOverlayTextEnabled;
			}
			set
			{
				if (_isOverlayTextEnabled != value)
				{
					_isOverlayTextEnabled = value;
					View.VideoFrame.IsOverlayTextEnabled = _isOverlayTextEnabled;
				}
			}
		}

		public bool IsShowMaskingEnabled
		{
			get
			{
				return _isShowMaskingEnabled;
			}
			set
			{
				// Changing masking changes the VmdaSources flag, hence the new connection request.
				if (_isShowMaskingEnabled != value)
				{
					_isShowMaskingEnabled = value;
					View.VideoFrame.ShowMaskObjects = _isShowMaskingEnabled;
					onVmdaSourcesConnectRequested();
				}
			}
		}

		public bool ShowOnlyFaces
		{
			get
			{
				return _showOnlyFaces;
			}
			set
			{
				if (_showOnlyFaces != value)
				{
					// The assignment stores the field and passes the same value to the frame in
					// one expression.
					View.VideoFrame.ShowOnlyFaces = (_showOnlyFaces = value);
				}
			}
		}

		/// <summary>
		/// Stored in the zoom controller; MonitoringModeType sets it to false only in Operative
		/// mode.
		/// </summary>
		public bool IsAutoTrackingAvailable
		{
			get
			{
				return View.ZoomController.AutoTrackingAvailable;
			}
			set
			{
				View.ZoomController.AutoTrackingAvailable = value;
			}
		}

		public bool IsAutoTrackingEnabled
		{
			get
			{
				return _isAutoTrackingEnabled;
			}
			set
			{
				if (_isAutoTrackingEnabled != value)
				{
					_isAutoTrackingEnabled = value;
					View.ZoomController.SetAutoTrackingEnabled(_isAutoTrackingEnabled, true);
					onVmdaSourcesConnectRequested();
					// The enable request is raised only when the channel is selected and not
					// editing a perimeter and the zoom controller allows auto-tracking.
					if (_stateController.StateType != VideoChannelStateType.PerimeterEditing && View.ZoomController.AutoTrackingAvailable && _isAutoTrackingEnabled && View.IsSelected)
					{
						CallHelper.Call(this.AutoTrackingEnableRequested, this);
					}
				}
			}
		}

		public ICameraAdapter Camera { get; private set; }

		public void SetCameraAdapter(ICameraAdapter cameraAdapter, MonitorViewMode mode)
		{
			// Reassigning the same adapter does not reset anything; it only returns the channel to
			// Live (unless suspended).
			if (Camera == cameraAdapter)
			{
				gotoLiveStateWhenCameraAdapterResetting();
				return;
			}
			// Computed before Camera is replaced: parameters are applied only on a switch from a
			// temporary adapter to a real one with parameters pending.
			bool applyDeferredParameters = isTemporaryCameraAdapter(Camera) && !isTemporaryCameraAdapter(cameraAdapter) && _parametersToApply != null;
			// Handlers on the old adapter are removed before Camera changes, since the unsubscribe
			// method reads Camera.
			unsubscribeFromCameraAdapterEvents();
			// The default zoom info is reset except when the previous adapter was temporary, so
			// defaults survive the temporary-to-real switch.
			bool applySelectiveDigitalZoomParameters = !isTemporaryCameraAdapter(Camera);
			Camera = cameraAdapter.ArgumentNotNull("cameraAdapter");
			_streamResolution = CameraStreamResolution.High;
			updateTitle();
			IsVideoFrozen = false;
			_soundController.CurrentMicrophone = null;
			IsShowTrackingEnabled = false;
			IsAutoTrackingEnabled = false;
			_equipmentMonitorController.EquipmentVisibility = EquipmentVisibility.All;
			IsContentReceived = false;
			DigitalZoomResetValue(applySelectiveDigitalZoomParameters);
			// Called directly rather than through the sampled subject so the recording indicators
			// match the new camera at once.
			onUpdateArchiveRecordingStatus();
			UpdateViewConnectionBrokenAndArchiveRecordingStatus();
			View.VideoFrame.IsActivated = Camera.IsActivated;
			View.Elements.AlertButtonController.ProcessCameraChanging(Camera);
			View.Elements.View.CameraButton.IsVisible = (Camera.Camera != null);
			subscribeToCameraAdapterEvents();
			// The channel stays in the archive only when it is already in Archive or
			// PerimeterSelected, the view mode is Searching, and the new camera has an activated
			// archive; any other case goes to Live.
			if ((State != VideoChannelStateType.Archive && State != VideoChannelStateType.PerimeterSelected) || mode != MonitorViewMode.Searching || !Camera.HasActivatedArchive)
			{
				gotoLiveStateWhenCameraAdapterResetting();
			}
			setClearButtonVisibility();
			UpdateVideoChannelAppearance();
			// Listeners see the new source before deferred parameters are applied.
			CallHelper.Call(this.VideoSourceChanged, this);
			if (applyDeferredParameters)
			{
				SetParameters(_parametersToApply, null);
				_parametersToApply = null;
			}
			// Tag-and-track setup and archive selection need a real camera;
			// UpdateTagAndTrackParams is async void, so this method continues without waiting for
			// it.
			if (Camera.Camera != null)
			{
				UpdateTagAndTrackParams();
				initializeSelectedArchives();
			}
			updateStreamQualityText();
		}

		/// <summary>
		/// Uses the camera's first telemetry; without one it returns silently. Exceptions after the
		/// fetch are caught and logged, because an async void method has no caller to receive them.
		/// </summary>
		public async void UpdateTagAndTrackParams()
		{
			ITelemetry telemetry = Camera.Telemetries.FirstOrDefault();
			if (telemetry == null)
			{
				return;
			}
			try
			{
				IEnumerable<Norvivio.Bl.Ptz.TnTTracker> trackers = await telemetry.GetTagTrackTrackersAsync();
				IBusinessLayerProvider businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
				// Every adapter that names this camera as its managing camera is released first,
				// so stale links from an earlier tracker list are removed.
				foreach (ICameraAdapter item in from c in businessLayerProvider.GetAvailableCameraAdapters()
												where c.TagAndTrackManagedCamera == Camera
												select c)
				{
					item.SetTagAndTrackManagedCamera(null);
				}
				_trackersDisposable?.Dispose();
				// Re-subscribes on each run; a TrackersChanged event reruns this method, which
				// disposes the old subscription before making a new one.
				_trackersDisposable = Observable.FromEventPattern(delegate (EventHandler ev)
				{
					telemetry.TrackersChanged += ev;
				}, delegate (EventHandler ev)
				{
					telemetry.TrackersChanged -= ev;
				}).Subscribe(delegate
				{
					UpdateTagAndTrackParams();
				});
				// Links are made only when the tag-and-track mode is not None: each tracker id is
				// a VMDA source name, and the adapter owning it gets this camera as its managing
				// camera.
				if (telemetry.TagTrackPriority != Norvivio.Bl.Ptz.ETagAndTrackMode.None)
				{
					Log.Info("Subscribe to the track changed event for camera " + Camera.Name);
					foreach (Norvivio.Bl.Ptz.TnTTracker tracker in trackers)
					{
						string vmdaName = tracker.Id;
						ICameraAdapter cameraAdapter = businessLayerProvider.GetAvailableCameraAdapters().FirstOrDefault((ICameraAdapter adapter) => adapter.ContainsVmdaSource(vmdaName));
						if (cameraAdapter != null)
						{
							cameraAdapter.SetTagAndTrackManagedCamera(Camera);
						}
						else
						{
							Log.Warn("UpdateTagAndTrackParams: Overview camera with vmda source name '" + vmdaName + "' is not found.");
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Skipped while the state controller is suspended.
		/// </summary>
		private void gotoLiveStateWhenCameraAdapterResetting()
		{
			if (!StateController.IsSuspend)
			{
				_stateController.GotoLiveStateWhenCameraAdapterResetting();
			}
		}

		/// <summary>
		/// Stored archive names for this camera name are resolved against its available sources,
		/// and names not found are dropped. Without a stored entry the default or first archive is
		/// used. The result goes through the SelectedArchives setter, which filters it again.
		/// </summary>
		private void initializeSelectedArchives()
		{
			ILayoutManager layoutManager = DependencyInjector.ServiceLocator.GetInstanceOrDefault<ILayoutManager>();
			// Uses the layout manager from the service locator, not the one passed to the
			// constructor.
			ISelectedArchivesCollection selectedArchivesCollection = layoutManager.ArgumentNotNull("LayoutManager").SelectedArchives;
			List<IArchiveDataSource> selectedArchiveSources = new List<IArchiveDataSource>();
			if (Camera.Camera != null)
			{
				if (selectedArchivesCollection != null && selectedArchivesCollection.TryGetValue(Camera.Name, out var selectedArchives))
				{
					IEnumerable<IArchiveDataSource> availableArchiveDataSources = Camera.GetAvailableArchiveDataSources(false);
					if (availableArchiveDataSources != null)
					{
						foreach (string archiveName in selectedArchives)
						{
							IArchiveDataSource archiveDataSource = availableArchiveDataSources.FirstOrDefault((IArchiveDataSource arch) => arch.Name == archiveName);
							if (archiveDataSource != null)
							{
								selectedArchiveSources.Add(archiveDataSource);
							}
						}
					}
				}
				else
				{
					IArchiveDataSource defaultOrFirstArchive = Camera.DefaultOrFirstArchive;
					if (defaultOrFirstArchive != null)
					{
						selectedArchiveSources.Add(defaultOrFirstArchive);
					}
				}
			}
			SelectedArchives = selectedArchiveSources;
		}

		private void updateArchiveRecordingStatus()
		{
			_onArchiveRecordingStatusChanged.OnNext(Unit.Default);
		}

		private void onUpdateArchiveRecordingStatus()
		{
			// The check on _cleanup keeps this from touching the view after Dispose when called
			// directly from SetCameraAdapter.
			CompositeDisposable cleanup = _cleanup;
			if (cleanup == null || !cleanup.IsDisposed)
			{
				// The change flag is computed before the view fields are overwritten; the event
				// and the debug log follow only when availability or activity actually changed.
				bool recordingStatusChanged = View.Elements.IsRecordingAvailable != Camera.HasActivatedArchive || View.Elements.IsRecordingActive != Camera.IsRecordingActive;
				View.Elements.HasAccessToArchiveBindings = Camera.HasAccessToArchiveBindings;
				View.Elements.IsRecordingAvailable = Camera.HasActivatedArchive;
				View.Elements.IsRecordingActive = Camera.IsRecordingActive;
				SearchController.UpdateAppearance();
				if (recordingStatusChanged)
				{
					CallHelper.Call(this, this.ArchiveRecordingStatusChanged);
					Log.Debug($"Camera recording status set to: IsRecordingActive: {View.Elements.IsRecordingActive}, IsRecordingAvailable: {View.Elements.IsRecordingAvailable}, Camera: {Camera.Name}");
				}
			}
		}

		public void UpdateViewConnectionBrokenAndArchiveRecordingStatus()
		{
			// The elements show broken when the camera reports it or when no content has been
			// received yet.
			View.Elements.IsConnectionBroken = (IsConnectionBroken || !IsContentReceived);
			updateArchiveRecordingStatus();
			// The frame's broken icon is cleared in states where the controller says it does not
			// apply; otherwise it follows the camera, and a restored connection drops the
			// remembered last frame.
			if (!_stateController.IsConnectionBrokenIconApplicable)
			{
				View.VideoFrame.IsConnectionBroken = false;
			}
			else if (Camera != null)
			{
				View.VideoFrame.IsConnectionBroken = Camera.IsConnectionBroken;
				if (!Camera.IsConnectionBroken)
				{
					resetLastFrame();
				}
			}
		}

		public Size ViewportSize => View.ZoomController.ZoomedVideoSize;

		public Size VideoSourceSize => getVideoSourceSize();

		public PlaySpeed CurrentPlaySpeed
		{
			get
			{
				return _currentPlaySpeed;
			}
			// No equality check: every assignment raises CurrentPlaySpeedChanged.
			set
			{
				_currentPlaySpeed = value;
				CallHelper.Call(this.CurrentPlaySpeedChanged, this);
			}
		}

		private void setSelected()
		{
			updateMode();
			UpdateVideoChannelAppearance();
			updateZoomControllerByChannelSelected();
		}

		private void updateZoomControllerByChannelSelected()
		{
			// The zoom controller counts as active when the channel is selected and not idle, or
			// always in Search mode; auto-tracking inside the zoom controller runs only while it
			// is inactive.
			bool isActive = (View.IsSelected && !IsIdleMode) || MonitoringModeType == MonitoringModeType.Search;
			View.ZoomController.UpdateChannelSelectingAndIdleState(isActive);
			if (IsAutoTrackingEnabled)
			{
				View.ZoomController.SetAutoTrackingEnabled(!isActive, false);
			}
		}

		public bool IsIdleMode
		{
			get
			{
				return View.VideoFrame.IsIdleMode;
			}
			set
			{
				// Only a real change updates the frame, the selection look and the zoom activity.
				if (View.VideoFrame.IsIdleMode != value)
				{
					View.VideoFrame.IsIdleMode = value;
					updateMode();
					updateZoomControllerByChannelSelected();
				}
			}
		}

		public bool IsExportToAviAvailable { get; set; }

		public bool IsExportToSnapshotAvailable { get; set; }

		public void UpdateArchiveRecordStatus(bool isAbsent, bool isAccessRestricted = false)
		{
			// Outside Archive and PerimeterSelected any status is replaced by (false, false). A
			// clear status is applied at once; other statuses wait for the one-second sample,
			// which applies whatever is pending when it fires. Example: (true, false) then (false,
			// false) within the second leaves the frame clear.
			_lastArchiveStatus = ((this.State.In(VideoChannelStateType.Archive, VideoChannelStateType.PerimeterSelected)) ? (isAbsent, isAccessRestricted) : (false, false));
			if (_lastArchiveStatus == (false, false))
			{
				updateArchiveRecordStatus(_lastArchiveStatus.IsAbsent, _lastArchiveStatus.IsAccessRestricted);
			}
			else
			{
				_onLastArchiveStatusUpdated.OnNext(Unit.Default);
			}
		}

		private void onLastArchiveStatusUpdated()
		{
			updateArchiveRecordStatus(_lastArchiveStatus.IsAbsent, _lastArchiveStatus.IsAccessRestricted);
		}

		/// <summary>
		/// Resets the pending status before applying, so the sampled callback later reapplies a
		/// clear status at most.
		/// </summary>
		private void updateArchiveRecordStatus(bool isAbsent, bool isAccessRestricted)
		{
			_lastArchiveStatus = (false, false);
			View.VideoFrame.UpdateArchiveRecordStatus(isAbsent, isAccessRestricted);
		}

		public DateTime GoToAlertTime { get; set; }

		public bool CheckControlAccess(VideoChannelControlAccess channelControlAccess)
		{
			// True only when every bit of the requested access is set.
			return VideoChannelControlAccess.IsSet(channelControlAccess);
		}

		public void ProceedToAlertProcessing()
		{
			// Requires the zone's rollback state and access to the alert database; the speed is
			// set before the state change so the rollback starts at the default forward speed.
			if (Camera.Zone.IsRollbackStateEnabled() && SecurityPermissionChecker.CheckAlertAccess(Norvivio.Bl.Security.EAlertAccess.AccessToAlertDatabase))
			{
				PlaySpeedInRollback = PlaySpeed.DefaultPositivePlaySpeed;
				processNewStateChange(VideoChannelStateType.PerimeterSelected, Camera.Name);
			}
		}

		public void SwitchArmedState(Norvivio.Bl.Events.CameraArmStateEvent.Types.ECameraArmState state)
		{
			// Zero is passed as the timeout for the overload without one.
			CallHelper.Call(this.ArmedChangeRequested, this, new ArmStateChangeRequest(state, 0));
		}

		public void SwitchArmedState(Norvivio.Bl.Events.CameraArmStateEvent.Types.ECameraArmState state, int timeoutMinutes)
		{
			CallHelper.Call(this.ArmedChangeRequested, this, new ArmStateChangeRequest(state, timeoutMinutes));
		}

		/// <summary>
		/// Called per rendered frame: a channel marked broken rechecks its status, and outside
		/// Archive a broken channel shows DateTime.MinValue as its time.
		/// </summary>
		public void ProcessContentUpdate(DateTime renderedFrameTime)
		{
			View.VideoFrame.ProcessContentUpdate();
			Camera.ProcessContentUpdate();
			if (View.Elements.IsConnectionBroken)
			{
				UpdateViewConnectionBrokenAndArchiveRecordingStatus();
			}
			ChannelTime = ((View.Elements.IsConnectionBroken && State != VideoChannelStateType.Archive) ? DateTime.MinValue : renderedFrameTime);
			_tagAndTrackingObjectId = Camera.TagAndTrackObjectId;
			// With an active tag-and-track id, exactly the object with that id is marked selected
			// and every other one deselected.
			if (_tagAndTrackingObjectId != -1 && VideoData != null)
			{
				ICollection<IDetectorTrackingObject> trackingObjects = VideoData.GetTrackingObjects();
				if (trackingObjects != null)
				{
					foreach (IDetectorTrackingObject item in trackingObjects)
					{
						item.IsSelected = (item.ObjectId == _tagAndTrackingObjectId);
					}
				}
			}
		}

		public void ResetVideoContent()
		{
			IsContentReceived = false;
			UpdateViewConnectionBrokenAndArchiveRecordingStatus();
		}

		public Norvivio.Bl.Security.EMicrophoneAccess GetRequiredMicrophoneAccess()
		{
			// Archive playback needs the archive listening right, live and perimeter editing the
			// live one; other states go to Guard.ThrowValueNotSupported, and the None return
			// follows it.
			switch (_stateController.StateType)
			{
			case VideoChannelStateType.PerimeterSelected:
			case VideoChannelStateType.Archive:
				return Norvivio.Bl.Security.EMicrophoneAccess.MicrophoneListeningToArchive;
			case VideoChannelStateType.Live:
			case VideoChannelStateType.PerimeterEditing:
				return Norvivio.Bl.Security.EMicrophoneAccess.MicrophoneListening;
			default:
				Guard.ThrowValueNotSupported(_stateController.StateType, "VideoChannelState");
				return Norvivio.Bl.Security.EMicrophoneAccess.None;
			}
		}

		public void UpdateVideoChannelAppearance()
		{
			// Does nothing while the state controller is suspended.
			if (!StateController.IsSuspend)
			{
				updateTitle();
				IsVideoSourceLinked = Camera.IsVideoSourceLinked;
				IsArmed = Camera.IsArmed;
				// Setting the zone appearance may itself switch the channel back to Live (see the
				// ZoneStatusAppearance setter).
				ZoneStatusAppearance = _videoChannelAppearanceTuner.CreateZoneStatusAppearance(Camera.Zone);
				VideoChannelControlAccess = _videoChannelAppearanceTuner.CreateAccessRestrictionsFor(Camera);
				UpdateViewConnectionBrokenAndArchiveRecordingStatus();
				StateController.UpdateBorderStatus();
				updateAlertButtonAppearance();
				UpdateArchiveRecordStatus(View.VideoFrame.IsArchiveRecordAbsent, View.VideoFrame.IsAccessToArchiveRecordRestricted);
				SearchController.UpdateAppearance();
				// The just-alarmed time is passed to the frame only for an alarm border, with
				// go-to-alert access, on an unselected cell, and within ten seconds of the alarm.
				// Example: alarmed 4 s ago is shown, 12 s ago is not.
				if (View.VideoFrame.StatusBorder == StatusBorder.Alarm && SecurityPermissionChecker.CheckAlertAccess(Norvivio.Bl.Security.EAlertAccess.GotoAlertAccess) && (DateTime.UtcNow - Camera.JustAlarmedTime).TotalSeconds < 10.0 && !View.IsSelected)
				{
					View.VideoFrame.JustAlarmedTime = Camera.JustAlarmedTime;
				}
			}
		}

		private void updateAlertButtonAppearance()
		{
			setAlertButtonAppearance();
		}

		public void DigitalZoomResetValue(bool resetDefaultInfo = false)
		{
			View.ZoomController.ResetZoom(resetDefaultInfo);
		}

		public bool IsFastSearchMode => SearchController.IsActivated;

		public bool IsSearchMode { get; private set; }

		/// <summary>
		/// Stores the mode, shows tracking parameters on the frame, and asks listeners to apply the
		/// change.
		/// </summary>
		public void SetSearchMode(bool isSearchModeRequested)
		{
			IsSearchMode = isSearchModeRequested;
			View.VideoFrame.ShowTrackingParams = isSearchModeRequested;
			CallHelper.Call(this.SearchModeChangeRequested, this, isSearchModeRequested);
		}

		internal void RememberLastFrame()
		{
			// Skipped during Dispose so teardown does not store a frame from a view being
			// destroyed.
			if (!_isDisposing)
			{
				View.VideoFrame.RememberLastFrame();
			}
		}

		internal void TryToRestoreLastFrame()
		{
			View.VideoFrame.TryToRestoreLastFrame();
		}

		private void resetLastFrame()
		{
			View.VideoFrame.ResetLastFrame();
		}

		public void AddToMap()
		{
			CallHelper.Call(this.AddToMapRequest, this);
		}

		public void ExecuteMoveToPoint(PointF point)
		{
			View.ZoomController.ExecuteMoveToPoint(point);
		}

		public bool AllNonEditingStatesDisabled()
		{
			// True while editing a perimeter, when the video source is not linked, or without a
			// camera.
			if (State == VideoChannelStateType.PerimeterEditing || !IsVideoSourceLinked)
			{
				return true;
			}
			return Camera == null;
		}

		public bool IsRollbackEnabled()
		{
			// Needs the non-editing states, a zone with rollback enabled, and alert database
			// access.
			if (!AllNonEditingStatesDisabled() && Camera.Zone != null && Camera.Zone.IsRollbackStateEnabled())
			{
				return SecurityPermissionChecker.CheckAlertAccess(Norvivio.Bl.Security.EAlertAccess.AccessToAlertDatabase);
			}
			return false;
		}

		public CameraStreamResolution StreamResolution
		{
			get
			{
				return _streamResolution;
			}
			set
			{
				// Only a real change updates the quality text and raises StreamResolutionChanged.
				if (value != _streamResolution)
				{
					_streamResolution = value;
					streamResolutionUpdated();
				}
			}
		}

		public CameraStreamResolution ManualStreamResolution
		{
			get
			{
				return _manualStreamResolution;
			}
			set
			{
				if (!(_manualStreamResolution == value))
				{
					// The manual value also becomes the effective resolution; any value other than
					// Manual discards the access point without raising a separate event.
					_streamResolution = (_manualStreamResolution = value);
					if (_manualStreamResolution != CameraStreamResolution.Manual)
					{
						_manualStreamAccessPoint = null;
					}
					streamResolutionUpdated();
				}
			}
		}

		public string ManualStreamAccessPoint
		{
			get
			{
				return _manualStreamAccessPoint;
			}
			set
			{
				// A changed access point raises StreamResolutionChanged, the same event as a
				// resolution change.
				if (_manualStreamAccessPoint != value)
				{
					_manualStreamAccessPoint = value;
					CallHelper.Call(this.StreamResolutionChanged, this);
				}
			}
		}

		public IVideoData VideoData
		{
			get
			{
				return View.VideoFrame.VideoData;
			}
			set
			{
				// Compared with the stored field while the getter reads the frame, so both are
				// kept in step here. Frame handlers are detached before the swap and re-attached
				// after it.
				if (_videoData != value)
				{
					unsubscribeFromVideoDataEvents();
					_videoData = value;
					View.VideoFrame.VideoData = value;
					subscribeToVideoDataEvents();
					updateChannelElementsByTimeCompressorMode();
					// Channel time starts from the new data's last frame in local time; the
					// ChannelTime setter ignores it while frozen.
					ChannelTime = View.VideoFrame.VideoData.LastRenderedFrameTime.ToLocalTime();
					DigitalZoomResetValue();
					updatePerimeterNavigation();
					CallHelper.Call(this.VideoDataChanged, this);
				}
			}
		}

		public string TitlesSearchText
		{
			set
			{
				// Without a titles controller the text is dropped.
				if (_titlesController != null)
				{
					_titlesController.SearchText = value;
				}
			}
		}

		public bool ShowVideoMetadata
		{
			get
			{
				return View.VideoFrame.ShowVideoMetadata;
			}
			set
			{
				View.VideoFrame.ShowVideoMetadata = value;
			}
		}

		public IVideoFilter VisualizationFilter
		{
			get
			{
				return View.VideoFrame.Filter;
			}
			set
			{
				View.VideoFrame.Filter = value;
			}
		}

		private void streamResolutionUpdated()
		{
			updateStreamQualityText();
			CallHelper.Call(this.StreamResolutionChanged, this);
		}

		/// <summary>
		/// After a skin change the channel returns to Live and redraws its selection look.
		/// </summary>
		private void view_SkinApplied(object sender, EventArgs e)
		{
			processNewStateChange(VideoChannelStateType.Live);
			updateMode();
		}

		private void view_ClientSizeChanged(object sender, EventArgs e)
		{
			onViewportSizeChanged();
		}

		private void unsubscribeFromViewEvents()
		{
			View.ClientSizeChanged -= view_ClientSizeChanged;
			View.SkinApplied -= view_SkinApplied;
			View.VisibleChanged -= view_VisibleChanged;
			View.Elements.View.MouseClick -= elements_MouseClick;
			View.Elements.View.SwitchToRollbackStateRequest -= elements_SwitchToRollbackStateRequest;
			View.Elements.View.ClientSizeChanged -= elementsView_ClientSizeChanged;
			View.Elements.View.AlertPreview.SizeChanged -= alertPreview_SizeChanged;
		}

		private void alertPreview_SizeChanged(object sender, EventArgs e)
		{
			updateAlertButtonAppearance();
		}

		private void elementsView_ClientSizeChanged(object sender, EventArgs e)
		{
			updateAlertButtonAppearance();
		}

		private void subscribeToViewEvents()
		{
			View.ClientSizeChanged += view_ClientSizeChanged;
			View.SkinApplied += view_SkinApplied;
			View.VisibleChanged += view_VisibleChanged;
			View.Elements.View.MouseClick += elements_MouseClick;
			View.Elements.View.SwitchToRollbackStateRequest += elements_SwitchToRollbackStateRequest;
			View.Elements.View.ClientSizeChanged += elementsView_ClientSizeChanged;
			View.Elements.View.AlertPreview.SizeChanged += alertPreview_SizeChanged;
		}

		private void elements_SwitchToRollbackStateRequest(object sender, EventArgs e)
		{
			processNewStateChange(VideoChannelStateType.PerimeterSelected);
		}

		/// <summary>
		/// Synchronous on the caller's thread; processNewStateChange is the marshalled,
		/// asynchronous path used by this class's own handlers.
		/// </summary>
		public void SetState(VideoChannelStateType newStateType, string stateTypeId = "", ITrackParams trackParams = null, DateTime? archivePosition = default(DateTime?))
		{
			setNewState(newStateType, stateTypeId, trackParams, archivePosition);
		}

		public void ConnectTextEventSources()
		{
			_titlesController?.ConnectTextEventSources();
		}

		private void processNewStateChange(VideoChannelStateType newStateType, string stateTypeId = "", ITrackParams trackParams = null, DateTime? archivePosition = default(DateTime?))
		{
			// After the state change the alert button is refreshed, because rollback availability
			// depends on the new state.
			CallHelper.AsyncMarshalToUiIfRequired(delegate
			{
				SetState(newStateType, stateTypeId, trackParams, archivePosition);
				View.Elements.View.UpdateAlertButtonAppearance(IsRollbackEnabled());
			});
		}

		private void setNewState(VideoChannelStateType newStateType, string stateTypeId = "", ITrackParams trackParams = null, DateTime? archivePosition = default(DateTime?))
		{
			// Fast search is stopped before any state change; an empty state id is replaced by the
			// default one for that state.
			SearchController.Stop();
			_stateController.SetState(new VideoChannelState(newStateType, stateTypeId.IsNullOrEmpty() ? getStateTypeId(newStateType) : stateTypeId), trackParams, archivePosition);
		}

		private string getStateTypeId(VideoChannelStateType stateType)
		{
			// The perimeter-selected state is keyed by the id of the alert the current user is
			// processing in the zone; every other state by the camera name.
			return (stateType != VideoChannelStateType.PerimeterSelected) ? Camera.Name : Camera.Zone.ProcessedByCurrentUserAlert.Id.ToString();
		}

		private void unsubscribeFromVideoDataEvents()
		{
			View.VideoFrame.Panomorph.PanomorphSettingsChanged -= panomorph_SettingsChanged;
			View.VideoFrame.DigitalZoomPresenter.SizeAndPositionChanged -= digitalZoomPresenter_SizeAndPositionChanged;
			View.VideoFrame.ExportMaskingActiveChanged -= videoFrame_ExportMaskingActiveChanged;
		}

		private void subscribeToVideoDataEvents()
		{
			View.VideoFrame.Panomorph.PanomorphSettingsChanged += panomorph_SettingsChanged;
			View.VideoFrame.DigitalZoomPresenter.SizeAndPositionChanged += digitalZoomPresenter_SizeAndPositionChanged;
			View.VideoFrame.ExportMaskingActiveChanged += videoFrame_ExportMaskingActiveChanged;
		}

		/// <summary>
		/// Starting export masking saves the current track flags and shows all tracks. Ending it
		/// hides all, then re-enables only the saved true keys. Example: saved {D1:true, D2:false}
		/// ends with only D1 shown; a saved ALL:true shows all again.
		/// </summary>
		private void videoFrame_ExportMaskingActiveChanged(object sender, EventArgs e)
		{
			if (View.VideoFrame.ExportMaskingActive)
			{
				_prevTracks = new Dictionary<string, bool>(_tracks);
				setShowAllTracks(value: true);
			}
			else if (_prevTracks != null)
			{
				setShowAllTracks(value: false);
				string[] tracks = (from item in _prevTracks
								   where item.Value
								   select item.Key).ToArray();
				SetShowTracksEnabled(tracks, enabled: true);
				_prevTracks = null;
			}
		}

		private void digitalZoomPresenter_SizeAndPositionChanged(object sender, KeyValueDataEventArgs<Size, Rectangle> e)
		{
			// The equipment overlay follows the zoomed video size, and the heat map follows the
			// zoomed rectangle.
			EquipmentMonitorController.UpdateFrameSize(View.ZoomController.ZoomedVideoSize);
			updateHeatMapForDigitalZoom(e.Value);
		}

		private void updateHeatMapForDigitalZoom(Rectangle zoomedVideoRect)
		{
			// An empty rectangle means no digital zoom, so the heat map zoom is reset.
			if (zoomedVideoRect.IsEmpty)
			{
				View.Elements.View.ResetHeatMapDigitalZoom();
			}
			else
			{
				View.Elements.View.UpdateHeatMapForDigitalZoom(zoomedVideoRect.Location, zoomedVideoRect.Size);
			}
		}

		private void panomorph_SettingsChanged(object sender, EventArgs e)
		{
			updatePerimeterNavigation();
		}

		private void updatePerimeterNavigation()
		{
			IPanomorphStatus panomorph = View.VideoFrame.Panomorph;
			IImmervisionPanomorphSettings panomorphSettings = panomorph.PanomorphSettings;
			// Navigation is shown only in split-screen panomorph mode, when the camera position is
			// non-zero or the lens has more than one sphere.
			bool navigationVisible = panomorph.IsPanomorphModeActive && panomorphSettings.ViewType == PanomorphViewType.SplitScreen && (panomorphSettings.PanomorphCameraPosition != 0 || panomorphSettings.PanomorphCameraLensType.SphereCount > 1);
			View.Elements.PerimeterNavigationController.SetNavigationVisibility(navigationVisible);
			View.Elements.PerimeterNavigationController.SetDewarpController(panomorph.PanomorphWrapper);
		}

		private void unsubscribeFromCameraAdapterEvents()
		{
			if (Camera != null)
			{
				Camera.ArchiveRecordingStatusChanged -= cameraAdapter_ArchiveRecordingStatusChanged;
				Camera.IsConnectionBrokenChanged -= cameraAdapter_IsConnectionBrokenChanged;
				Camera.IsActivatedChanged -= cameraAdapter_IsActivatedChanged;
				Camera.MomentQuestAvailabilityChanged -= cameraAdapter_MomentQuestAvailabilityChanged;
				Camera.ComponentChanged -= cameraAdapter_ComponentChanged;
			}
		}

		private void subscribeToCameraAdapterEvents()
		{
			if (Camera != null)
			{
				Camera.ArchiveRecordingStatusChanged += cameraAdapter_ArchiveRecordingStatusChanged;
				Camera.IsConnectionBrokenChanged += cameraAdapter_IsConnectionBrokenChanged;
				Camera.IsActivatedChanged += cameraAdapter_IsActivatedChanged;
				Camera.MomentQuestAvailabilityChanged += cameraAdapter_MomentQuestAvailabilityChanged;
				Camera.ComponentChanged += cameraAdapter_ComponentChanged;
			}
		}

		private void updateTitle()
		{
			if (Camera != null)
			{
				// The configuration's ShowCameraId option picks the name with or without the id.
				Title = (_showCameraId ? Camera.DisplayIdWithName : Camera.DisplayName);
			}
		}

		private void initElementsForChannel()
		{
			// The overlay is made visible and starts in the deselected look; the selection handler
			// switches it later.
			View.Elements.View.IsVisible = true;
			updateTitle();
			subscribeToElementsEvents();
			View.Elements.SwitchToDeselectedMode();
			SearchController.UpdateAppearance();
		}

		private void subscribeToElementsEvents()
		{
			View.Elements.AlertButtonController.AlertRaisedRequested += elements_AlertRaiseRequested;
			View.Elements.View.TimeBox.Click += elements_TimeBoxClicked;
			View.Elements.View.ClearCameraRequested += elements_ClearCameraRequested;
			View.Elements.View.FavoriteButtonClicked += elements_FavoriteButtonClicked;
			View.ZoomController.ZoomStrategy.CurrentZoomChanged += digitalZoom_CurrentValueChanged;
			View.ZoomController.ZoomStrategy.CurrentVideoSizeChanged += digitalZoom_CurrentVideoSizeChanged;
		}

		private void unsubscribeFromElementsEvents()
		{
			View.Elements.AlertButtonController.AlertRaisedRequested -= elements_AlertRaiseRequested;
			View.Elements.View.TimeBox.Click -= elements_TimeBoxClicked;
			View.Elements.View.ClearCameraRequested -= elements_ClearCameraRequested;
			View.Elements.View.FavoriteButtonClicked -= elements_FavoriteButtonClicked;
			View.ZoomController.ZoomStrategy.CurrentZoomChanged -= digitalZoom_CurrentValueChanged;
			View.ZoomController.ZoomStrategy.CurrentVideoSizeChanged -= digitalZoom_CurrentVideoSizeChanged;
		}

		private void updateChannelElementsByTimeCompressorMode()
		{
			_soundController.SetDefaultSoundLevelMicrophone();
			View.Elements.SetTopControlsVisibility();
		}

		private void digitalZoom_CurrentValueChanged(object sender, EventArgs e)
		{
			Size videoSourceSize = getVideoSourceSize();
			Size lastRequestedVideoSourceSize = VideoData.LastRequestedVideoSourceSize;
			// Only a larger required source size than the last requested one raises the viewport
			// event. Example: last request 640x360 and a zoom needing 1280x720 raises it; zooming
			// out does not.
			if (videoSourceSize.Height > lastRequestedVideoSourceSize.Height || videoSourceSize.Width > lastRequestedVideoSourceSize.Width)
			{
				callViewportSizeChanged();
                IArchiveConnection archiveConnection = VideoData?.ArchiveConnection;
                // A paused archive connection with a known last frame is re-positioned to that
                // frame's time after the viewport event.
                if ((archiveConnection != null) && !archiveConnection.Playing && (archiveConnection.LastFrameTime != DateTime.MinValue))
                {
                    archiveConnection.SetArchivePosition(archiveConnection.LastFrameTime);
                }
			}
			CallHelper.Call(this, this.DigitalZoomChanged);
		}

		/// <summary>
		/// Without panomorph, an unzoomed cell needs the view's video size and a zoomed one the
		/// zoomed size; panomorph mode asks the zoom controller for its required size.
		/// </summary>
		private Size getVideoSourceSize()
		{
			if (!View.VideoFrame.Panomorph.IsPanomorphModeActive)
			{
				if (!View.ZoomController.IsZoomed())
				{
					return View.VideoSize;
				}
				return ViewportSize;
			}
			return View.ZoomController.RequiredVideoSize;
		}

		private void digitalZoom_CurrentVideoSizeChanged(object sender, EventArgs e)
		{
			View.UpdatePaddings();
		}

		private void onViewportSizeChanged()
		{
			// The event is raised only with a real camera and a viewport with positive width and
			// height.
			if (Camera.Camera != null && ViewportSize.Width > 0 && ViewportSize.Height > 0)
			{
				callViewportSizeChanged();
			}
		}

		private void callViewportSizeChanged()
		{
			CallHelper.Call(this.ViewportSizeChanged, this, getVideoSourceSize());
		}

		/// <summary>
		/// An archive belongs to the camera when the camera has a video channel for it.
		/// </summary>
		private static bool isArchiveBelongsToCamera(ICameraAdapter cameraAdapter, IArchiveDataSource archiveDataSource)
		{
			if (cameraAdapter != null && archiveDataSource != null)
			{
				return cameraAdapter.GetVideoChannelFor(archiveDataSource) != null;
			}
			return false;
		}

		/// <summary>
		/// Data sources that are not IArchive arrive as null and count as no replica; otherwise the
		/// archive needs a replication binding named after the camera.
		/// </summary>
		private static bool isArchiveReplicaForCamera(ICameraAdapter camera, IArchive archive)
		{
			if (camera != null && archive != null)
			{
				return archive.GetBinding<IReplicationArchiveBinding>(camera.Name) != null;
			}
			return false;
		}

		private void cameraAdapter_ArchiveRecordingStatusChanged(object sender, EventArgs e)
		{
			updateArchiveRecordingStatus();
		}

		private void cameraAdapter_ComponentChanged(object o, EventArgs e)
		{
			// Marshalled to the UI thread and skipped after Dispose; access is refreshed through
			// UpdateAccessRestrictionsFor, unlike the Create call used elsewhere.
			CallHelper.AsyncMarshalToUiIfRequired(delegate
			{
				if (!_cleanup.IsDisposed)
				{
					VideoChannelControlAccess = _videoChannelAppearanceTuner.UpdateAccessRestrictionsFor(Camera);
					updateTitle();
					onVmdaSourcesConnectRequested();
				}
			});
		}

		private void cameraAdapter_IsConnectionBrokenChanged(object sender, EventArgs e)
		{
			_onConnectionBrokenChanged.OnNext(Unit.Default);
		}

		/// <summary>
		/// Sampled on the UI thread; refreshes the broken state, the alert button and search
		/// appearance before raising ConnectionBrokenChanged.
		/// </summary>
		private void onConnectionBrokenChanged()
		{
			if (!_cleanup.IsDisposed)
			{
				UpdateViewConnectionBrokenAndArchiveRecordingStatus();
				updateAlertButtonAppearance();
				SearchController.UpdateAppearance();
				CallHelper.Call(this.ConnectionBrokenChanged, this);
			}
		}

		private void cameraAdapter_IsActivatedChanged(object sender, EventArgs e)
		{
			_onActivatedStatusChanged.OnNext(Unit.Default);
		}

		private void onActivatedChanged()
		{
			if (!_cleanup.IsDisposed)
			{
				// A missing adapter or camera counts as not activated.
				View.VideoFrame.IsActivated = Camera?.Camera?.IsActivated == true;
			}
		}

		/// <summary>
		/// Runs on the raising thread, unlike the sampled camera handlers; access may change, so
		/// VMDA sources are reconnected.
		/// </summary>
		private void cameraAdapter_MomentQuestAvailabilityChanged(object sender, EventArgs e)
		{
			VideoChannelControlAccess = _videoChannelAppearanceTuner.CreateAccessRestrictionsFor(Camera);
			onVmdaSourcesConnectRequested();
		}

		private void equipmentMonitorController_IsSensorsVisibleChanged(object sender, EventArgs e)
		{
			onVmdaSourcesConnectRequested();
		}

		private void onVmdaSourcesConnectRequested()
		{
			CallHelper.Call(this, this.VmdaSourcesConnectRequested);
		}

		private void onConnectToArchiveByDefaultRequested(DateTime? archivePosition)
		{
			CallHelper.Call(this, this.ConnectToArchiveByDefaultRequested, archivePosition);
		}

		private void elements_MouseClick(object sender, ChainedMouseEventArgs e)
		{
			// Clicks are ignored entirely in fast search mode.
			if (IsFastSearchMode)
			{
				return;
			}
			// The click point is moved from elements coordinates to video frame coordinates before
			// hit testing.
			IDetectorTrackingObject trackingObjectByPoint = View.VideoFrame.GetTrackingObjectByPoint(e.Location - new Size(View.VideoFrame.Location));
			bool timeCompressorMode = View.VideoFrame.VideoData.TimeCompressorMode;
			bool clickedOnTrack = trackingObjectByPoint?.IsTrack == true;
			// During export masking a track click only toggles its unmasking (if privacy rules
			// allow) and ends there; otherwise TrackingObjectClicked is raised and the follow
			// logic still runs.
			if (clickedOnTrack)
			{
				if (View.VideoFrame.ExportMaskingActive)
				{
					if (trackingObjectByPoint.AllowRemoveMask(_allowShowPrivacyVideoInArchive, _privacyRestrictions))
					{
						toggleUnmaskedTrack(trackingObjectByPoint);
					}
					return;
				}
				CallHelper.Call(this, this.TrackingObjectClicked, trackingObjectByPoint);
			}
			tryFollowTrackingObject(trackingObjectByPoint, e.Location - new Size(View.VideoFrame.Location));
			// The generic click event is raised only outside time-compressor mode and only when no
			// track was hit.
			if (!timeCompressorMode && !clickedOnTrack)
			{
				CallHelper.Call(this.ElementsViewMouseClick, this, e);
			}
		}

		/// <summary>
		/// Unmasked tracks are kept per VMDA source name as a set of object ids; a click removes
		/// the id if present and adds it if not. Example: id 7 in the set is removed, a second
		/// click adds it back.
		/// </summary>
		private void toggleUnmaskedTrack(IDetectorTrackingObject trackingObject)
		{
			string unqualifyName = trackingObject.VmdaSource?.UnqualifyName;
			if (unqualifyName == null)
			{
				return;
			}
			IDictionary<string, ISet<uint>> unmaskedTracks = View.ExportAreaController.UnmaskedTracks;
			if (!unmaskedTracks.TryGetValue(unqualifyName, out var value))
			{
				value = new HashSet<uint>();
				unmaskedTracks[unqualifyName] = value;
			}
			uint item = (uint)trackingObject.ObjectId;
			if (!value.Remove(item))
			{
				value.Add(item);
			}
		}

		private void tryFollowTrackingObject(IDetectorTrackingObject trackingObject, Point point)
		{
			// Requires the tag-and-track license, Live or Archive state, and a real camera.
			if (!DependencyInjector.ServiceLocator.GetInstanceOrDefault<ILicenseTypeService>().IsTagNTrackAvailable || (State != VideoChannelStateType.Live && State != VideoChannelStateType.Archive) || Camera.Camera == null)
			{
				return;
			}
			try
			{
				ICollection<IDetectorTrackingObject> trackingObjects = VideoData.GetTrackingObjects();
				if (trackingObjects == null)
				{
					return;
				}
				ITelemetry telemetry = null;
				// Any current tracking is cancelled first, so a click on empty video in Archive
				// just deselects.
				cancelTagTrackObjectTracking(trackingObjects, out telemetry);
				// PTZ moves only in Live with a managing telemetry in an active mode; a click on
				// empty video then moves the camera and returns without raising
				// TrackingObjectDeselected.
				if (State == VideoChannelStateType.Live && telemetry != null && telemetry.TagTrackPriority != Norvivio.Bl.Ptz.ETagAndTrackMode.Off && telemetry.TagTrackPriority != Norvivio.Bl.Ptz.ETagAndTrackMode.None)
				{
					if (trackingObject == null)
					{
						float widthRatio = View.VideoFrame.ActualVideoSourceSize.Width / View.VideoFrame.BoundsF.Width;
						float heightRatio = View.VideoFrame.ActualVideoSourceSize.Height / View.VideoFrame.BoundsF.Height;
						PointF pointF = new PointF
						{
							X = (float)point.X / View.VideoFrame.BoundsF.Width,
							Y = (float)point.Y / View.VideoFrame.BoundsF.Height
						};
						// The click is used only if it falls inside the centred video rectangle;
						// widthRatio and heightRatio are the source-to-frame size ratios. Example: widthRatio = 0.8
						// gives a horizontal band from 0.1 to 0.9 of the frame width.
						if (pointF.X > (1f - widthRatio) / 2f && pointF.X < (1f - widthRatio) / 2f + widthRatio && pointF.Y > (1f - heightRatio) / 2f && pointF.Y < (1f - heightRatio) / 2f + heightRatio)
						{
							// Converts the click into the coordinate passed to MoveToCoords by
							// subtracting half the letterbox margin. With widthRatio = 0.8 the offset is
							// 0.5 * (1.25 - 1) = 0.125.
							float cursorXcoordinateWaitingForVmda = (float)point.X / View.VideoFrame.ActualVideoSourceSize.Width - 0.5f * (1f / widthRatio - 1f);
							float cursorYcoordinateWaitingForVmda = (float)point.Y / View.VideoFrame.ActualVideoSourceSize.Height - 0.5f * (1f / heightRatio - 1f);
							telemetry.MoveToCoords(Camera.GetVmdaSourceForAnalytics().Name, cursorXcoordinateWaitingForVmda, cursorYcoordinateWaitingForVmda);
						}
						return;
					}
					string vmdaSourceName = Camera.GetVmdaSourceForAnalytics()?.Name;
					Log.Debug($"tagTrack - follow track {trackingObject.ObjectId}. vmda={vmdaSourceName}");
					telemetry.FollowTrack(vmdaSourceName, trackingObject.ObjectId);
				}
				// Selection is recorded and announced in both Live and Archive once the PTZ step
				// is done.
				if (trackingObject != null)
				{
					Log.Info($"tagTrack - tracking object {trackingObject.ObjectId} selected.");
					trackingObject.IsSelected = true;
					Camera.SelectTagAndTrackObject(trackingObject.ObjectId);
					CallHelper.Call(this, TrackingObjectSelected, trackingObject);
				}
				else
				{
					CallHelper.Call(this, this.TrackingObjectDeselected);
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "Can't follow track");
			}
		}

		private void cancelTagTrackObjectTracking(ICollection<IDetectorTrackingObject> trackingObjects, out ITelemetry telemetry)
		{
			// Telemetry is the first PTZ of the managing camera; an active one is sent an empty
			// name with -1, the same no-object id used elsewhere.
			telemetry = Camera.TagAndTrackManagedCamera?.Camera.Equipment.PTZs.FirstOrDefault();
			if (telemetry != null && telemetry.TagTrackPriority != Norvivio.Bl.Ptz.ETagAndTrackMode.Off && telemetry.TagTrackPriority != Norvivio.Bl.Ptz.ETagAndTrackMode.None)
			{
				telemetry.FollowTrack(string.Empty, -1);
			}
			trackingObjects.ForEach(delegate (IDetectorTrackingObject detectorTrackingResult)
			{
				detectorTrackingResult.IsSelected = false;
			});
			Camera.DeselectTagAndTrackObject();
		}

		/// <summary>
		/// Does nothing without video data or tracking objects.
		/// </summary>
		public void CancelTagTrackObjectTracking()
		{
			ICollection<IDetectorTrackingObject> trackingObjects = VideoData?.GetTrackingObjects();
			if (trackingObjects != null)
			{
				cancelTagTrackObjectTracking(trackingObjects, out var _);
			}
		}

		public bool IsVisible
		{
			get
			{
				if (_isVisible)
				{
					return View.IsVisible;
				}
				return false;
			}
			set
			{
				// The effective visibility is compared before and after, so only a real change
				// fires the visibility logic.
				bool isVisible = IsVisible;
				_isVisible = value;
				if (IsVisible != isVisible)
				{
					onVisibleChanged();
				}
			}
		}

		private void view_VisibleChanged(object sender, EventArgs e)
		{
			onVisibleChanged();
		}

		private void onVisibleChanged()
		{
			setAlertButtonAppearance();
			CallHelper.Call(this, this.ViewVisibleChanged);
			// On becoming visible, detector parameters and the viewport size are refreshed.
			if (IsVisible)
			{
				View.VideoFrame.VideoData.UpdateDetectorParams();
				onViewportSizeChanged();
			}
		}

		private void setAlertButtonAppearance()
		{
			// The last argument is true except in Archive and PerimeterSelected.
			View.Elements.AlertButtonController.ProcessButtonAppearance(ZoneStatusAppearance.AlertButtonAppearance, ZoneStatusAppearance.AlertProcessingPanelAppearance, State != VideoChannelStateType.Archive && State != VideoChannelStateType.PerimeterSelected);
		}

		private void elements_AlertRaiseRequested(object sender, EventArgs e)
		{
			raiseAlert();
		}

		private void raiseAlert()
		{
			CallHelper.Call(this.AlertRaiseRequested, this);
		}

		private void elements_TimeBoxClicked(object sender, EventArgs e)
		{
			// Freezing toggles only when content is shown and the channel is in a monitoring
			// state.
			if (View.VideoFrame.IsContentReceived && IsMonitoringState())
			{
				IsVideoFrozen = !IsVideoFrozen;
			}
		}

		private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e)
		{
			// Only UI settings affect the channel.
			if (e.Data == ConfigurationSettingsGroup.UI)
			{
				onConfigurationChanged();
			}
		}

		private void setTrackingParameters(bool showTracking, string[] tracks, bool autoTracking)
		{
			// Auto-tracking is restored only if the camera has any VMDA source.
			bool hasVmdaSource = Camera.GetAvailableVmdaSources().Any();
			IsAutoTrackingEnabled = (autoTracking && hasVmdaSource);
			SetShowTracksEnabled(tracks, showTracking);
		}

		private void setVisualizationParameters(int visualizationFilterId)
		{
			// An id of zero or below, or an id not in the list, keeps the current filter.
			if (visualizationFilterId > 0)
			{
				IVideoFilter videoFilter = AvailableFilterList.FirstOrDefault((IVideoFilter filter) => filter.Id == visualizationFilterId);
				if (videoFilter != null)
				{
					VisualizationFilter = videoFilter;
				}
			}
		}

		/// <summary>
		/// Temporary means a non-empty adapter without a camera; null and empty adapters are not
		/// temporary.
		/// </summary>
		private bool isTemporaryCameraAdapter(ICameraAdapter cameraAdapter)
		{
			if (cameraAdapter != null && !cameraAdapter.IsEmpty)
			{
				return cameraAdapter.Camera == null;
			}
			return false;
		}

		private void elements_ClearCameraRequested(object sender, EventArgs e)
		{
			onVideoSourceSelected(null);
		}

		private void elements_FavoriteButtonClicked(object sender, EventArgs e)
		{
			CallHelper.Call(this.FavoriteButtonClicked, this);
		}

		/// <summary>
		/// The clear button and the selection look are updated before the frame learns the new
		/// selection.
		/// </summary>
		private void view_SelectedChanged(object sender, EventArgs e)
		{
			if (View.IsSelected)
			{
				Log.Debug($"Channel selected. Id = {ChannelId}");
			}
			setClearButtonVisibility();
			setSelected();
			View.VideoFrame.IsSelected = View.IsSelected;
		}

		private void setAccessibility(VideoChannelControlAccess videoChannelControlAccess)
		{
			bool isViewAccess = videoChannelControlAccess.IsSet(VideoChannelControlAccess.ViewAccess);
			bool isConfigureAccess = videoChannelControlAccess.IsSet(VideoChannelControlAccess.ConfigureAccess);
			// View-only mode means view access without configure access.
			View.Elements.IsOnlyView = (isViewAccess && !isConfigureAccess);
			View.IsFocusable = true;
			View.AllowDrop = true;
			// Reads the property rather than the argument; the setter stores the field before
			// calling, so both agree. Every ZoomableAccess bit must be set.
			View.IsZoomable = ((VideoChannelControlAccess & VideoChannelControlAccess.ZoomableAccess) == VideoChannelControlAccess.ZoomableAccess);
		}

		private void setClearButtonVisibility()
		{
			// Shown only on a selected cell with a real camera, in Search mode or a dynamic
			// layout, and never in Operative, Mosaic or Clustering mode.
			View.Elements.View.ClearCameraButton.IsVisible = ((MonitoringModeType == MonitoringModeType.Search || (_layoutManager.CurrentLayout?.IsDynamic ?? false)) && Camera.Camera != null && View.IsSelected && MonitoringModeType != MonitoringModeType.Operative && MonitoringModeType != MonitoringModeType.Mosaic && MonitoringModeType != MonitoringModeType.Clustering);
		}

		private Size getVideoFrameOffset()
		{
			// The offset applies only in idle mode; otherwise Size.Empty.
			if (!IsIdleMode)
			{
				return Size.Empty;
			}
			return new Size(GlobalConsts.SELECTED_VIDEO_FRAME_OFFSET.Horizontal, GlobalConsts.SELECTED_VIDEO_FRAME_OFFSET.Vertical);
		}

		private void updateStreamQualityText()
		{
			bool noCamera = Camera?.Camera == null;
			// In editing mode a camera with separate streams shows the resolution; without a
			// camera or separate streams the text is cleared; a separate-stream camera outside
			// editing leaves the text as it was.
			if (!noCamera && Camera.IsSeparateStreamSupported && _isEditingOn)
			{
				View.Elements.View.StreamQuality.SetQuality(_streamResolution);
			}
			else if (noCamera || !Camera.IsSeparateStreamSupported)
			{
				View.Elements.View.StreamQuality.Clear();
			}
		}

		public int RotationAngle
		{
			get
			{
				return View.VideoFrame.RotationAngle;
			}
			set
			{
				// Rotation changes the frame's shape, so paddings and the zoom layout are
				// recomputed.
				View.VideoFrame.RotationAngle = value;
				View.UpdatePaddings();
				View.ZoomController.ProcessViewSizeChange();
			}
		}

		public bool IsTextSourceVisible(ITextSource textSource)
		{
			// Without a titles controller every text source reads as hidden, and
			// SetTextSourceVisibility does nothing.
			if (_titlesController == null)
			{
				return false;
			}
			return _titlesController.IsTextSourceVisible(textSource);
		}

		public void SetTextSourceVisibility(ITextSource textSource, bool visible)
		{
			_titlesController?.SetTextSourceVisibility(textSource, visible);
		}

		private void rootCollection_MainRootChanged(object sender, EventArgs e)
		{
			// The handler moves from the old manager to the new one before the options are
			// re-read.
			_configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
			_configurationManager = _rootCollection.MainRoot.ConfigurationManager;
			_configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
			onConfigurationChanged();
		}

		private void onConfigurationChanged()
		{
			// The title is rebuilt only when the camera-id option actually changed; alert and
			// search appearance are refreshed only while the view is visible.
			bool showCameraId = _configurationManager.UIOptions.ShowCameraId;
			if (showCameraId != _showCameraId)
			{
				_showCameraId = showCameraId;
				updateTitle();
			}
			if (View.IsVisible)
			{
				setAlertButtonAppearance();
				SearchController.UpdateAppearance();
			}
		}

		public override HelpText HelpText
		{
			get
			{
				HelpText helpText = base.HelpText;
				helpText.AddValue("IsExportToAviAvailable", IsExportToAviAvailable);
				helpText.AddValue("IsExportToSnapshotAvailable", IsExportToSnapshotAvailable);
				helpText.AddValue("Title", Title);
				helpText.AddValue("IsArmed", IsArmed);
				helpText.AddValue("IsVideoFrozen", IsVideoFrozen);
				helpText.AddValue("IsConnectionBroken", IsConnectionBroken);
				helpText.AddValue("IsArchiveAvailable", IsArchiveAvailable);
				helpText.AddValue("IsArchiveDataSourceAvailable", IsArchiveDataSourceAvailable);
				helpText.AddValue("ChannelTime", ChannelTime);
				helpText.AddValue("ChannelFreezeTime", ChannelFreezeTime);
				helpText.AddValue("State", State);
				helpText.AddValue("IsVideoSourceLinked", IsVideoSourceLinked);
				helpText.AddValue("IsContentReceived", IsContentReceived);
				helpText.AddValue("IsShowTrackingEnabled", IsShowTrackingEnabled);
				helpText.AddValue("IsAutoTrackingEnabled", IsAutoTrackingEnabled);
				helpText.AddValue("IsAutoTrackingAvailable", IsAutoTrackingAvailable);
				helpText.AddValue("IsMapVisible", IsMapVisible);
				helpText.AddValue("IsSearchMode", IsSearchMode);
				helpText.AddValue("IsMonitoringState", IsMonitoringState());
				return helpText;
			}
		}
	}
}
