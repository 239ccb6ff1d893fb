/*
 * Aligns the 3D map scene camera with a chosen video camera's picture, called immersion mode, and
 * lets the user fit that alignment by pairing points on the video frame with points on the map.
 * The public entry SetImmersionStateForSelectedCamera first runs initialize, which records the
 * scene camera, map position and zoom, makes video channels see-through, creates an
 * InactiveImmersionState and subscribes to monitor and scene events. It then selects the camera
 * marker and either opens a panomorph view, adjusts the camera from stored links, or shows a
 * preliminary view. State objects replace one another through NextState, and ImmersionExit ends
 * the session. During link editing, each completed video/map pair is added to _linksList; once
 * there are six or more links, ImmersionCalibrator produces the calibration that drives the
 * camera, and the links are stored on the marker's ImmersionData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImmersionModeVideoPoint;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.AxiomRenderFramework.ImmersionMode;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controls.Monitor;
using ILayoutableControl = DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl;
using IGraphicControl = DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControl;
using IMarkerEntity = DRAREREX.System.Map.Contracts.Entities.IMarkerEntity;
using DragEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.DragEventArgs;
using IWidget = DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget;


namespace DRAREREX.System.Map.AxiomRenderFramework
{

	/// <summary>
	/// Implements both the controller interface and the context interface; `this` is handed to
	/// InactiveImmersionState and to every calibrator, which read Scene, SelectedChannel and the
	/// coordinate helpers back through it.
	/// </summary>
	public class ImmersionModeController : IImmersionModeController, IImmersionModeContext
	{
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ImmersionModeController>();

	    /// <summary>
	    /// Skin identifier passed to CreateImageButton in createImmersionModeButtons; the button
	    /// takes its images and margins from the skin registered under this id.
	    /// </summary>
	    public const string RETURN_FROM_IMMERSION_MODE_BUTTON_SKIN_ID = "{734E11F7-3E87-4D71-80CA-0D335C2B5785}";
        public const string IMMERSION_MODE_RESET_ADJUST_BUTTON_SKIN_ID = "{8741A727-7B5F-47B1-BDB0-29098DF7AA48}";
        public const string IMMERSION_MODE_APPLY_BUTTON_SKIN_ID = "{E2E567B3-B887-4527-B758-8EF6D35D2655}";
        /// <summary>
        /// Background alpha given to every saved control in setControlsTransparency while video
        /// point picking is disabled, dimming the channel area until it is enabled again.
        /// </summary>
        private const byte NOT_ENABLED_VIDEO_CHANNEL_ALPHA = 80;
        /// <summary>
        /// One value shared by all channels: each setChannelTransparency(…, true) call overwrites
        /// it, and resetChannelsTransparency writes this same value back to every channel.
        /// </summary>
        private byte _videoFrameNormalAlpha;

        private readonly IMonitorController _monitorController;
        private readonly IUIControlsFactory _controlsFactory;
		private readonly IGlobalEvents _globalEvents;
		private readonly IMapAnimationSettings _animationSettings;

        /// <summary>
        /// Links for the selected camera. loadLinks replaces it, flushCurrentLink appends to it and
        /// discardPoints empties it. Six or more entries are needed before any calibration or
        /// camera adjustment runs.
        /// </summary>
        private List<ImmersionModePointsLink> _linksList;
        /// <summary>
        /// The link being defined. It becomes complete once both its video point and its map point
        /// are set, and is then moved into _linksList. A fresh instance replaces it after a flush,
        /// after a cancel and at the start of editing.
        /// </summary>
        private ImmersionModePointsLink _currentLink;
        
        private bool _isActivated;
	    private bool _isEditingLinkPointsStarted;
        /// <summary>
        /// Created in StartEditingImmersionLinkPoints and disposed in
        /// StopEditingImmersionLinkPoints, so members that draw or move points rely on an editing
        /// session being open.
        /// </summary>
        private ImmersionModePresenter _presenter;
        /// <summary>
        /// Cursor position in VideoMonitorView client coordinates, refreshed by the global mouse
        /// handlers; drawLink uses it as the loose end of a half-defined link, and updateCursor
        /// hit-tests it.
        /// </summary>
        private Point _cursorPosition;

        /// <summary>
        /// Current state object: an InactiveImmersionState after initialize, replaced on each
        /// NextState, and null after ImmersionExit. Most calls into it assume initialize has run.
        /// </summary>
        private IImmersionState _immersionState;

        public bool IsActivated
        {
            get { return _isActivated; }
            private set
            {
                // ActivatedChanged is raised only on a real change, so repeated true or false
                // assignments stay silent.
                if (_isActivated != value)
                {
                    _isActivated = value;
                    ActivatedChanged.Call(this);
                }
            }
        }

        private bool _autoCameraAdjustment;
        
        private bool _isEditMode;
        public bool IsEditMode
        {
            get { return _isEditMode; }
            // The value is stored even while inactive, but the event fires only when activated;
            // restoreEditingStateOfMarkers applies the stored value to markers when the session
            // ends.
            set 
            {
                _isEditMode = value;
                if(IsActivated)
                    EditModeChanged.Call(this);
            }
        }

        /// <summary>
        /// True between the start of setImmersionStateForSelectedCamera and its last steps, while
        /// the selected camera and the state are being replaced.
        /// </summary>
        public bool IsStateChanging { get; private set; }

        /// <summary>
        /// Current camera calibration. It is seeded by resetCalibration from the scene camera,
        /// replaced by valid calibrator results, and turned into a camera state by
        /// SelectedCamera.GetCameraState.
        /// </summary>
        private ImmersionCalibration _immersionCalibration;

        private bool _mapZoomAndPositionChangeTracing;

        public event EventHandler ActivatedChanged;
        public event EventHandler EditModeChanged;
        public event EventHandler SetNavigationImmersionMode;
        
	    /// <summary>
	    /// Alpha values saved before dimming, keyed by control, so setControlsTransparency can put
	    /// each one back; it is emptied after restoring.
	    /// </summary>
	    private readonly IDictionary<IGraphicControl, byte> _controlsAlpha = new Dictionary<IGraphicControl, byte>();
        /// <summary>
        /// Runs only during link editing; its callback invalidates the top layer so link lines are
        /// redrawn while the cursor moves.
        /// </summary>
        private readonly AnimationTimer _animationTimer = new AnimationTimer();
        /// <summary>
        /// Calibrator cached for one drag or one map-point choice. Setting it to null whenever the
        /// link set or the current link changes forces a new one built from the updated lists.
        /// </summary>
        private ImmersionCalibrator _immersionCalibrator;
        /// <summary>
        /// While a video point is being dragged, updateCursor leaves the cursor alone.
        /// </summary>
        private bool _isVideoPointDragInProgress;
        /// <summary>
        /// Re-entry guard for inactivateImmersionMode.
        /// </summary>
        private bool _isInactivating;

        /// <summary>
        /// All dependencies are null-checked. mapSystemFactory is checked but not stored. The three
        /// buttons are created here, once and hidden, and the transparency subscription stays for
        /// the controller's lifetime, unlike the per-session ones made in initialize.
        /// </summary>
        public ImmersionModeController(IMapScene mapScene, IMonitorController monitorController, VideoMonitorView videoMonitorView, IMapSystemFactory mapSystemFactory, IUIControlsFactory controlsFactory, IMapAnimationSettings animationSettings)
        {
            // Scene is taken through an `as` cast to the concrete MapScene, since the controller
            // uses members such as MapImagePlaneMouseClick and XkratorProjection from that type.
            Scene = Guard.ArgumentNotNull(mapScene, "mapScene") as MapScene;
            _monitorController = Guard.ArgumentNotNull(monitorController, "monitorController");
            VideoMonitorView = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
            Guard.ArgumentNotNull(mapSystemFactory, "mapSystemFactory");
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            _animationSettings = Guard.ArgumentNotNull(animationSettings, "animationSettings");

            _immersionCalibration = new ImmersionCalibration();
            _globalEvents = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IGlobalEvents>(), "globalEvents");

            createImmersionModeButtons();

            Scene.VideoTransparencyChanged += scene_VideoTransparencyChanged;
        }

        internal MapScene Scene { get; }

        /// <summary>
        /// Reads through SelectedCamera, so it is usable only while a camera is selected.
        /// </summary>
        internal MapImagePlane MapImagePlane { get { return SelectedCamera.ImagePlane; } }

        internal VideoCameraMarkerEntity SelectedCamera { get; private set; }

        /// <summary>
        /// May be null when the monitor has no selected channel; several methods check for that
        /// before touching the view.
        /// </summary>
        public IVideoChannel SelectedChannel { get { return VideoMonitorView.ChannelCollection.SelectedChannel; } }

        public VideoMonitorView VideoMonitorView { get; }

		public IImageButton ImmersionModeExitButton { get; private set; }
		public IImageButton ApplyButton { get; private set; }
		public IImageButton ResetAdjustButton { get; private set; }

        public bool IsImmersionExitInProgress
        {
            get
            {
                // A null state, before initialize or after exit, reads as no exit in progress.
                var state = _immersionState;
                return state != null && state.IsImmersionExitInProgress;
            }
        }

        private byte currentVideoTransparency
        {
            // Maps Scene.VideoTransparency, taken as a 0–1 fraction, to a byte alpha; for example
            // 0.5 × 255 = 127.5, which the cast truncates to 127.
            get { return (byte)(Scene.VideoTransparency * 255); }
        }

		/// <summary>
		/// The three Initial* values are captured by rememberCurrentState before immersion changes
		/// the scene, so states can return to them on exit.
		/// </summary>
		public int InitialMapZoom { get; private set; }
		public PointF InitialMapPosition { get; private set; }
		public CameraState InitialState { get; private set; }

		int IImmersionModeContext.AnimationTime
	    {
	        get { return _animationSettings.ImmersionModeTransformationTime; }
	    }

        public void SetImmersionStateForSelectedCamera(string cameraName, PointF? cameraSectorHitPoint = null)
        {
            // initialize returns at once if already activated, so switching from one camera to
            // another reuses the running session and its subscriptions.
            initialize();
            setImmersionStateForSelectedCamera(cameraName, true, cameraSectorHitPoint);
        }

        /// <summary>
        /// Fallback hit point (0,0) handed to SetPanomorphView when the caller gave no sector hit
        /// point.
        /// </summary>
        private static readonly PointF DEFAULT_MOVE_TO_POINT_LOCATION = PointF.Empty;

        /// <summary>
        /// Converts a normalized video point (fractions of the zoomed video) into VideoMonitorView
        /// client pixels; a null input yields Point.Empty. For example, (0.5, 0.25) on a zoomed
        /// size of 800×600 at window position (-100, 0) gives frame pixel (300, 150), which is then
        /// mapped through root coordinates into monitor coordinates. toVideoPoint performs the
        /// inverse step.
        /// </summary>
        public Point ToVideoMonitorPoint(PointF? videoPoint)
        {
            if (!videoPoint.HasValue)
                return Point.Empty;

            var videoFrameSize = SelectedChannel.View.VideoFrame.DigitalZoomPresenter.ZoomedVideoSize;
            var videoFramePosition = SelectedChannel.View.VideoFrame.DigitalZoomPresenter.ZoomedWindowPosition;

            int x = MathHelper.Round(videoPoint.Value.X * videoFrameSize.Width) + videoFramePosition.X;
            int y = MathHelper.Round(videoPoint.Value.Y * videoFrameSize.Height) + videoFramePosition.Y;
            var rootPoint = SelectedChannel.View.VideoFrame.ClientPointToRoot(new Point(x, y));
            return VideoMonitorView.RootPointToClient(rootPoint);
        }

        #region IImmersionModeController members

        public bool AutoCameraAdjustment
        {
            get { return _autoCameraAdjustment; }
            // Subscribes or unsubscribes on the channel that is selected at that moment. If no
            // channel is selected, the flag changes but nothing is subscribed, and a later channel
            // does not pick it up automatically.
            set 
            {
                if (_autoCameraAdjustment == value)
                    return;

                _autoCameraAdjustment = value;
                if (SelectedChannel == null)
                    return;

                if (_autoCameraAdjustment)
                    subscribeToVideoFrameLocationAndSizeChange(SelectedChannel);
                else
                    unsubscribeFromVideoFrameLocationAndSizeChange(SelectedChannel);
            }
        }

        /// <summary>
        /// Включает/отключает трассировку изменений позиции и зума карты. Нужна для сценариев, когда надо
        /// располагать по позиции и зуму, но при этом выходить из режима погружения, если зум или позиция
        /// карты изменились.
        /// </summary>
        public bool TraceMapZoomAndPositionChange
        {
            get { return _mapZoomAndPositionChangeTracing; }
            // Switching on hooks the user zoom and position events, so that any user map change
            // drops immersion into navigation mode through scene_MapZoomOrPositionChangedByUser.
            set 
            {
                if (_mapZoomAndPositionChangeTracing == value)
                    return;

                _mapZoomAndPositionChangeTracing = value;

                if (_mapZoomAndPositionChangeTracing)
                    traceMapZoomAndPositionChange();
                else
                    resetTraceMapZoomAndPositionChange();
            }
        }

	    /// <summary>
	    /// Recalibrates from the current links and, only on success, hands the resulting camera
	    /// state to the immersion state as its target; an invalid calibration leaves the camera as
	    /// it is.
	    /// </summary>
	    public void UpdateCalibration()
	    {
	        if (tryUpdateCalibrationByLinkList())
	            _immersionState.SetTargetSceneCameraParameters(SelectedCamera.GetCameraState(_immersionCalibration));
	    }

	    #endregion

        public void SwitchOffImmersionMode(bool withAnimation = false)
        {
            if (IsActivated)
                inactivateImmersionMode(withAnimation);
        }

	    #region Точки привязки

	    /// <summary>
	    /// Works only while activated and not already editing. It builds a presenter, replays the
	    /// stored links, starts a fresh current link, locks the scene into immersion, hides the
	    /// channel's overlay elements, resets digital zoom, and routes keyboard, mouse and drag
	    /// events here until StopEditingImmersionLinkPoints.
	    /// </summary>
	    public void StartEditingImmersionLinkPoints()
	    {
            if (!IsActivated || _isEditingLinkPointsStarted)
                return;

            _presenter = new ImmersionModePresenter(Scene, VideoMonitorView, _controlsFactory);
            _presenter.RequestToRemoveLink += presenter_RequestToRemoveLink;
            _presenter.MapPointPositionChanged += presenter_MapPointPositionChanged;
            _presenter.VideoPointDragStart += presenter_VideoPointDragStart;
            _presenter.VideoPointDragFinish += presenter_VideoPointDragFinish;

            foreach (var link in _linksList)
            {
                // A link without a map position cannot be drawn, so it is logged and left off the
                // display but kept in _linksList.
                if (!link.MapRelativePosition.HasValue)
                {
                    Log.Error("Try to start editing links without map point.");
                    continue;
                }
                // Map point, then video point, then line completion: the line needs both ends
                // registered under the same link id.
                _presenter.AddMapPoint(SelectedCamera, link.Id, link.MapRelativePosition.Value);
                _presenter.AddVideoPoint(link.Id, ToVideoMonitorPoint(link.VideoPoint));
                _presenter.CompleteLinkLineCreation(link.Id);
            }

            _currentLink = new ImmersionModePointsLink();
            // Cached calibrator dropped so that the next drag or map click builds one from the
            // replayed list.
            _immersionCalibrator = null;

            Scene.IsImmersionModeFixed = true;

            SelectedChannel.View.Elements.View.IsVisible = false;
	        // Digital zoom is reset because ToVideoMonitorPoint and toVideoPoint read the zoomed
	        // size and position; the points replayed above were converted before this call.
	        SelectedChannel.DigitalZoomResetValue(false);
	        updateCanSpecifyImmersionVideoPoint(true);

            _globalEvents.GlobalKeyDown += globalEvents_GlobalKeyDown;
            _globalEvents.GlobalMouseUp += globalEvents_GlobalMouseUp;
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
            VideoMonitorView.QueryDropAcceptance += videoMonitorView_QueryDropAcceptance;
            VideoMonitorView.DragOver += videoMonitorView_DragOver;
            VideoMonitorView.DragDrop += videoMonitorView_DragDrop;
            SelectedChannel.View.VideoFrame.MouseClick += SelectedChannel_MouseClick;

            Scene.SetSectorsVisibility(false);
            disableEditingOfMarkers();

            // The null-conditional tolerates a missing LayerFactory, in which case the tick does
            // nothing.
            _animationTimer.SetTimer(true, () => { _controlsFactory.LayerFactory?.GetTopLayer().Invalidate(); });

            // Set last, so handlers that check the flag ignore the session until setup is done.
            _isEditingLinkPointsStarted = true;
	    }

        public void StopEditingImmersionLinkPoints()
        {
            // Mirrors StartEditingImmersionLinkPoints in reverse; calling it when no session is
            // open does nothing.
            if (!IsActivated || !_isEditingLinkPointsStarted)
                return;

            _animationTimer.Stop();

            Scene.SetSectorsVisibility(true);

            _presenter.RemoveAllPoints();
            _isEditingLinkPointsStarted = false;
            Scene.IsImmersionModeFixed = false;
            _immersionCalibrator = null;

            _globalEvents.GlobalKeyDown -= globalEvents_GlobalKeyDown;
            _globalEvents.GlobalMouseUp -= globalEvents_GlobalMouseUp;
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            VideoMonitorView.QueryDropAcceptance -= videoMonitorView_QueryDropAcceptance;
            VideoMonitorView.DragOver -= videoMonitorView_DragOver;
            VideoMonitorView.DragDrop -= videoMonitorView_DragDrop;
            // The channel may be gone by now, so channel-specific cleanup runs only when one is
            // selected; the monitor-level unsubscriptions above run regardless.
            if (SelectedChannel != null)
            {
                SelectedChannel.View.VideoFrame.MouseClick -= SelectedChannel_MouseClick;
                SelectedChannel.View.Elements.View.IsVisible = true;
                SelectedChannel.View.IsEnabled = true;
				updateCanSpecifyImmersionVideoPoint(false);
            }

            // Restores the alpha values and enablement saved while picking was disabled, before
            // the presenter whose video points take part in that restore is disposed.
            enableElements(true);
            _presenter.RequestToRemoveLink -= presenter_RequestToRemoveLink;
            _presenter.MapPointPositionChanged -= presenter_MapPointPositionChanged;
            _presenter.VideoPointDragStart -= presenter_VideoPointDragStart;
            _presenter.VideoPointDragFinish -= presenter_VideoPointDragFinish;
            _presenter.Dispose();
            VideoMonitorView.ChannelContainer.IsEnabled = true;
            VideoMonitorView.SetCursor(Cursors.Default);
        }

        /// <summary>
        /// Cancels a half-defined current link, for example on Escape. A link with neither point,
        /// or with both, is left untouched.
        /// </summary>
        public void StopEditingCurrentLinkPoint()
        {
            if (!isDefiningLink())
                return;

            _presenter.RemoveLinkPoints(_currentLink.Id);
            _currentLink = new ImmersionModePointsLink();
            _immersionCalibrator = null;

            // Re-enables clicking on the video frame, since the next link starts again from its
            // video point.
            updateCanSpecifyImmersionVideoPoint(true);
        }

        #endregion

        #region Подписка на события

        /// <summary>
        /// Подписывается на сообщения, приходящие из подсистемы, на окончательную прорисовку монитора видеонаблюдения (ждет, когда
        /// основной видеоканал будет перерисован), на сообщение о клике на плоскости карты, а также на сообщения о добавлении
        /// видеоканалов
        /// </summary>
        private void subscribeToEvents()
        {
            // subscribeToEvents and unsubscribeFromEvents must stay paired: the first runs in
            // initialize and the second in immersionState_ImmersionExit.
            VideoMonitorView.MapOverlay.Drawn += videoMonitorView_DrawFinished;
            VideoMonitorView.BeforeMouseClick += videoMonitorView_BeforeMouseClick;
            Scene.MapImagePlaneMouseClick += scene_MapImagePlaneMouseClick;
            VideoMonitorView.ChannelCollection.ChannelAdded += channelCollection_ChannelAdded;
            VideoMonitorView.RequestToReturnFromImmersionMode += videoMonitorView_RequestToReturnFromImmersionMode;
        }

        /// <summary>
        /// Отменяет подписку на сообщения, приходящие из подсистемы, на окончательную прорисовку монитора видеонаблюдения, на 
        /// клик на плоскости карты, а также на сообщения о добавлении видеоканалов.
        /// </summary>
        private void unsubscribeFromEvents()
    {
        Scene.MapImagePlaneMouseClick -= scene_MapImagePlaneMouseClick;
            VideoMonitorView.MapOverlay.Drawn -= videoMonitorView_DrawFinished;
            VideoMonitorView.ChannelCollection.ChannelAdded -= channelCollection_ChannelAdded;
            VideoMonitorView.BeforeMouseClick -= videoMonitorView_BeforeMouseClick;
            VideoMonitorView.RequestToReturnFromImmersionMode -= videoMonitorView_RequestToReturnFromImmersionMode;
    }

        #endregion
        
        /// <summary>
        /// Stores the links on the camera marker. With fewer than six links, an empty list and no
        /// map position or zoom are stored, so an incomplete set is never saved as usable. With six
        /// or more, the live list is stored along with the current map position and zoom. For
        /// example, five links give an empty list with null position and zoom.
        /// </summary>
        private void assignImmersionDataToMarker()
        {
            if (SelectedCamera == null)
                return;

            PointF? mapPosition = null;
            int? mapZoom = null;
            List<ImmersionModePointsLink> links;

            if (_linksList.Count < 6)
            {
                links = new List<ImmersionModePointsLink>();
            }
            else
            {
                // The same list instance is handed over, so later edits to _linksList also show
                // through the marker's data.
                links = _linksList;
                mapPosition = Scene.MapPosition;
                mapZoom = Scene.MapZoom;
            }

            SelectedCamera.TypedMarker.ImmersionData = new VideoCameraImmersionData(links, mapPosition, mapZoom);
        }

        /// <summary>
        /// Get video camera relative point by mouse location.
        /// Note! if the point is not found, returns false.
        /// </summary>
        public bool TryGetRelativePointForMouseLocation(Point mouseLocation, out Vector3 relativePoint)
        {
            // A non-null hit means the mouse is over the map plane; the world point is then
            // re-expressed relative to the selected camera, as links store it.
            if (Scene.TryGetPointOnMapForMouseLocation(mouseLocation, out relativePoint) != null)
            {
                relativePoint = SelectedCamera.ToRelativePosition(relativePoint);
                return true;
            }
            return false;
        }

        /// <summary>
        /// With five or more stored links, the current link would make at least six once completed,
        /// so a MapPointImmersionCalibrator is consulted. It is built once per current link. If it
        /// finds a calibration, that calibration is adopted and the click is moved to its preferred
        /// location before the map hit test.
        /// </summary>
        private bool tryFindValidMapPointForMouseLocation(Point mouseLocation, out Vector3 mapPoint)
        {
            if (_linksList.Count >= 5)
            {
                if (_immersionCalibrator == null)
                    _immersionCalibrator = new MapPointImmersionCalibrator(this, _linksList, _currentLink);

                if (_immersionCalibrator.FindBestCalibrationForMouseLocation(mouseLocation))
                {
                    _immersionCalibration = _immersionCalibrator.Calibration;
                    mouseLocation = _immersionCalibrator.PreferredMouseLocation;
                }
            }

            return TryGetRelativePointForMouseLocation(mouseLocation, out mapPoint);
        }

        private void setImmersionStateForSelectedCamera(string cameraName, bool isSwitchImmersion, PointF? cameraSectorHitPoint = null, bool setForSameCamera = false)
        {
            // The marker is found by name; the first match is taken, and null results when none
            // matches.
            VideoCameraMarkerEntity newVideoCameraMarkerEntity = Scene.GetEntities<VideoCameraMarkerEntity>().FirstOrDefault(cam => cam.Name == cameraName);
            // Same camera means same name while the monitor is already in immersion; such a repeat
            // returns early unless setForSameCamera, which the panomorph toggle uses to rebuild
            // the view.
            bool isRepeatSameCamera = SelectedCamera != null && newVideoCameraMarkerEntity != null && SelectedCamera.Name == newVideoCameraMarkerEntity.Name && VideoMonitorView.IsImmersionOn;
            if(isRepeatSameCamera && !setForSameCamera)
                return;

            IsStateChanging = true;

            // An open editing session belongs to the previous camera, so it is closed before the
            // selection changes.
            if (_isEditingLinkPointsStarted)
                StopEditingImmersionLinkPoints();

            setSelectedCamera(newVideoCameraMarkerEntity);

            // No marker with that name means nothing more is done.
            if (SelectedCamera == null)
                return;

            // The monitor is told to switch only for a new camera and only when the caller asks
            // for it; a panomorph toggle passes false.
            if (!isRepeatSameCamera && isSwitchImmersion)
                _monitorController.SwitchOnImmersion(cameraName);

            // Subscribed here for the new camera; setSelectedCamera removes these handlers from
            // the previous one.
            SelectedCamera.CameraSector.PanomorphActivated += cameraSector_PanomorphActivatedOrDeactivated;
            SelectedCamera.CameraSector.PanomorphDeactivated += cameraSector_PanomorphActivatedOrDeactivated;

            disableEditingOfMarkers();

            // Panomorph cameras skip link calibration and get a panomorph view centered on the hit
            // point.
            if (SelectedCamera.CameraSector.IsPanomorphSupported)
            {
                _immersionState.SetPanomorphView(true, cameraSectorHitPoint ?? new PointF(DEFAULT_MOVE_TO_POINT_LOCATION.X, DEFAULT_MOVE_TO_POINT_LOCATION.Y));
            }
            else
            {
                loadLinks();

                if (_linksList.Count >= 6)
                {
                    // RectangleF(0, 0, 1, 1) is the full unit rectangle.
                    if (!VideoMonitorView.IsImmersionOn) // если происходит переход из одной камеры в другую, то область рассматривания страницы карты вернется в нормальное состояние после перехода в режим погружения, если сейчас происходит переход из состояния "карта" в состояние "камера", то необходимо явно вернуть область рассматривания страницы карты в нормальное состояние.
                        Scene.XkratorProjection = new RectangleF(0, 0, 1, 1);

                    // The calibration is seeded from the current scene camera pose, and
                    // adjustCamera converts it through SelectedCamera.GetCameraState, animating
                    // the move.
                    resetCalibration();
                    adjustCamera(true);
                }
                else
                {
                    // Fewer than six links cannot define a calibration, so only the preliminary
                    // view is shown.
                    _immersionState.SetPreliminaryView(true);
                }
            }
            
            IsStateChanging = false;
            // Raised last, after the state has been set up, so ActivatedChanged listeners see a
            // ready controller.
            IsActivated = true;
        }

	    private void resetCalibration()
	    {
	        // Copies orientation, position and field of view from the scene camera; the position
	        // is converted into coordinates relative to the selected camera, like link map
	        // positions.
	        _immersionCalibration.Orientation = Scene.Camera.ParentNode.Orientation;
            _immersionCalibration.Position = SelectedCamera.ToRelativePosition(Scene.Camera.ParentNode.Position);
            _immersionCalibration.FieldOfView = (Real)Scene.Camera.FieldOfView;
	    }

	    private void setSelectedCamera(VideoCameraMarkerEntity selectedCamera)
        {
            // Handlers are removed from the old camera before it is replaced, so a switch never
            // leaves them attached to a marker that is no longer selected.
            if (SelectedCamera != null)
            {
                SelectedCamera.CameraSector.PanomorphActivated -= cameraSector_PanomorphActivatedOrDeactivated;
                SelectedCamera.CameraSector.PanomorphDeactivated -= cameraSector_PanomorphActivatedOrDeactivated;
            }

            SelectedCamera = selectedCamera;
        }

        private void cameraSector_PanomorphActivatedOrDeactivated(object sender, EventArgs e)
        {
            // Re-applies the current camera without switching the monitor, and only while a
            // non-inactive state is running.
            if (SelectedCamera != null && !(_immersionState is InactiveImmersionState))
                setImmersionStateForSelectedCamera(SelectedCamera.Name, false, setForSameCamera: true);
        }

        private void disableEditingOfMarkers()
        {
            // ToList materializes the entities before each IsEditable change.
            Scene.GetEntities<IMarkerEntity>()
                 .ToList()
                 .ForEach(e => e.IsEditable = false);
        }

        private void restoreEditingStateOfMarkers()
        {
            Scene.GetEntities<IMarkerEntity>()
                 .ToList()
                 .ForEach(e => e.IsEditable = IsEditMode);
        }

        private void videoMonitorView_DrawFinished(object sender, EventArgs eventArgs)
        {
            // Drawn after every monitor overlay paint, so link lines follow the video and the map;
            // _currentLink is included so a half-defined link is drawn too.
            if (!_isEditingLinkPointsStarted)
                return;

            foreach (var link in _linksList.Concat(new[] { _currentLink }))
                drawLink(link);
        }

        private void videoMonitorView_DragOver(object sender, DragEventArgs e)
        {
            // The drag payload is a link id string; any other payload is ignored.
            var linkId = e.Data as string;
            if (linkId != null)
            {
                updateLinkViewportPoint(linkId, e.Location);
            }
        }

        private void videoMonitorView_DragDrop(object sender, DragEventArgs e)
        {
            var linkId = e.Data as string;
            if (linkId != null)
            {
                updateLinkViewportPoint(linkId, e.Location);
                // The drop persists the updated link set on the marker; DragOver only moves the
                // point.
                assignImmersionDataToMarker();
            }
        }

        private void videoMonitorView_QueryDropAcceptance(object sender, QueryDropAcceptanceEventArgs e)
        {
            var linkId = e.Data as string;
            // Unknown or non-string payloads return without touching e.IsDropAcceptable.
            if (linkId == null || !_linksList.Any(l => l.Id == linkId))
                return;

            var isDropAcceptable = IsVideoFrameContainsPoint(e.Location);
            // With fewer than six links, only the frame bounds decide acceptance. With six or
            // more, the video point calibrator (cached for this drag) must also find a calibration
            // for the location, and the Apply button's visibility follows that result.
            if (isDropAcceptable && _linksList.Count >= 6)
            {
                if (_immersionCalibrator == null)
                    _immersionCalibrator = new VideoPointImmersionCalibrator(this, linkId, _linksList);

                var result = _immersionCalibrator.FindBestCalibrationForMouseLocation(e.Location);
                // The calibrator result becomes the acceptance value, and only a successful result
                // replaces the calibration.
                if ((isDropAcceptable = result) == true)
                    _immersionCalibration = _immersionCalibrator.Calibration;

                _immersionState.SetApplyButtonVisibility(result);
            }
            
            e.IsDropAcceptable = isDropAcceptable;
        }

        private void videoMonitorView_RequestToReturnFromImmersionMode(object sender, DataEventArgs<bool> e)
        {
            // e.Data is passed as the withAnimation flag.
            if (IsActivated)
                inactivateImmersionMode(e.Data);
        }

        private void videoMonitorView_BeforeMouseClick(object sender, ChainedMouseEventArgs e)
        {
            if (_isEditingLinkPointsStarted)
            {
                // While any immersion marker is being dragged, the click is trapped so it does not
                // reach other handlers.
                if (Scene.GetMarkerEntities<IImmersionModeMarker>().Any(marker =>
                {
                    var dragBehavior = marker.DragBehavior;
                    return dragBehavior != null && dragBehavior.IsDragStarted;
                }))
                {
                    e.Trapped = true;
                    return;
                }

                // Clicks inside the video frame are explicitly untrapped, and returning here skips
                // the transition check below, so SelectedChannel_MouseClick can receive them.
                if (IsVideoFrameContainsPoint(e.Location))
                {
                    e.Trapped = false;
                    return;
                }
            }

            // During a scene state transition, clicks are trapped; `|=` keeps any earlier
            // trapping.
            e.Trapped |= _immersionState != null && Scene.IsStateTransitionInProgress;
        }

        private void presenter_MapPointPositionChanged(object sender, KeyValueDataEventArgs<string, Vector3> e)
        {
            var link = _linksList.FirstOrDefault(link1 => link1.Id == e.Key);
            if (link != null)
            {
                // The dragged map point is written first, so the calibrator below sees the new
                // position.
                setLinkMapPoint(link, e.Value);

                var calibrator = new ImmersionCalibrator(this, _linksList);
                var calibration = calibrator.Calibrate();
                if (calibration.IsValid)
                {
                    _immersionCalibration = calibration;
                    // A valid calibration moves the camera without animation, and only when six or
                    // more links exist.
                    adjustCameraIfCompleteLinkList(false);
                }
            }
        }

        private void setLinkMapPoint(ImmersionModePointsLink link, Vector3 relativePosition)
        {
            link.MapRelativePosition = relativePosition;

            // The derived MapPoint is in map units. On a geo map, the map provider converts it.
            // Otherwise the plane-relative coordinates are scaled by 2 / map size; for example x =
            // 250 on a map 1000 wide gives 0.5.
            var map = MapImagePlane.Map;
            var mapUtilityPosition = SelectedCamera.ToAbsolutePosition(relativePosition);
            var relativePositionInPlane = MapImagePlane.ToRelativePosition(mapUtilityPosition);

            if (map is IGeoMap)
            {
                link.MapPoint = PointExtension.FromRelativeToMapPoint(Scene.MapSurface.MapProvider, relativePositionInPlane);
            }
            else link.MapPoint =
                new PointF((float)(relativePositionInPlane.x / map.Size.x * 2), (float)(relativePositionInPlane.y / map.Size.y * 2));
        }

        /// <summary>
        /// Convert map point to relative position for all links with map point.
        /// It's needed for correct works of panoramic photograph algorithm.
        /// </summary>
        private void correctCoordinates()
        {
            // Only links with a MapPoint and no relative position, such as those loaded from the
            // marker, are filled in; the others keep their current relative positions.
            foreach (var link in _linksList.Where(link => !link.MapRelativePosition.HasValue && link.MapPoint.HasValue))
                link.MapRelativePosition = toMapRelativePosition(link.MapPoint.Value);
        }

        private Vector3 toMapRelativePosition(PointF mapPoint)
        {
            var map = MapImagePlane.Map;
            // Inverse of the scaling in setLinkMapPoint: 0.5 × 1000 / 2 = 250 back in plane
            // coordinates, then converted to world and camera-relative positions.
            var relativePositionInPlane = map is IGeoMap ? PointExtension.FromMapPointToRelative(Scene.MapSurface.MapProvider, mapPoint) : new Vector3((double) mapPoint.X*map.Size.x/2, (double) mapPoint.Y*map.Size.y/2, 0);
            return SelectedCamera.ToRelativePosition(MapImagePlane.ToAbsolutePosition(relativePositionInPlane));
        }

        private void presenter_RequestToRemoveLink(object sender, DataEventArgs<string> e)
        {
            var linkId = e.Data;
            // The drawn points are removed even if the id is not in _linksList, which covers the
            // current link.
            _presenter.RemoveLinkPoints(linkId);

            var link = _linksList.FirstOrDefault(link1 => link1.Id == linkId);
            if (link != null)
            {
                _linksList.Remove(link);
                // Persisting after removal stores an empty list once the count drops below six.
                assignImmersionDataToMarker();

                var isCalibratedSuccessfully = tryUpdateCalibrationByLinkList();
                // The Apply button stays visible only while the remaining links still calibrate.
                _immersionState.SetApplyButtonVisibility(isCalibratedSuccessfully);
            }
        }

        private void presenter_VideoPointDragStart(object sender, EventArgs e)
        {
            _isVideoPointDragInProgress = true;
        }

        private void presenter_VideoPointDragFinish(object sender, EventArgs e)
        {
            _isVideoPointDragInProgress = false;
        }

        /// <summary>
        /// Update viewport point in link by dragget viewport point for linkId.
        /// </summary>
        private void updateLinkViewportPoint(string linkId, Point videoMonitorPoint)
        {
            var link = _linksList.FirstOrDefault(l => l.Id == linkId);
            if (link == null)
                return;

            // During a calibrated drag, the calibrator's preferred location replaces the raw drop
            // point, so the stored point matches the calibration adopted in QueryDropAcceptance.
            if (_immersionCalibrator != null)
                videoMonitorPoint = _immersionCalibrator.PreferredMouseLocation;

			// Kept as a fraction of the monitor size; for example (400, 300) on an 800×600 monitor
			// gives (0.5, 0.5).
			link.VideoMonitorViewPoint = new PointF((float)videoMonitorPoint.X / VideoMonitorView.Width, (float)videoMonitorPoint.Y / VideoMonitorView.Height);

			var rootPoint = VideoMonitorView.ClientPointToRoot(videoMonitorPoint);
			var videoFramePoint = SelectedChannel.View.VideoFrame.RootPointToClient(rootPoint);
			link.VideoPoint = toVideoPoint(videoFramePoint);

		    _presenter.UpdateVideoPoint(linkId, videoMonitorPoint);
		}

		private Point convertFromVideoMonitorViewToVideoFrame(Point point)
		{
			// Monitor and frame client coordinates are related only through root coordinates.
			var videoRootPoint = this.VideoMonitorView.ClientPointToRoot(point);
			return this.SelectedChannel.View.VideoFrame.RootPointToClient(videoRootPoint);
		}

		/// <summary>
		/// Converts a monitor client point into frame client coordinates and tests it against the
		/// frame bounds.
		/// </summary>
		public bool IsVideoFrameContainsPoint(Point point)
		{
			var videoMonitorViewPoint = convertFromVideoMonitorViewToVideoFrame(point);
			return this.SelectedChannel.View.VideoFrame.Bounds.Contains(videoMonitorViewPoint);
		}

		/// <summary>
        /// Moves current link into links list if the link is complete.
        /// </summary>
        private void flushCurrentLink()
        {
            // An incomplete link stays as the current link, waiting for its missing point.
            if (!_currentLink.IsComplete) 
                return;

            _linksList.Add(_currentLink);
            assignImmersionDataToMarker();
            _presenter.CompleteLinkLineCreation(_currentLink.Id);

            // Recalibration runs on every flush; below six links it reports failure and the Apply
            // button is hidden.
            var isCalibratedSuccessfully = tryUpdateCalibrationByLinkList();
            _immersionState.SetApplyButtonVisibility(isCalibratedSuccessfully);

            _currentLink = new ImmersionModePointsLink();
            // A fresh current link and no cached calibrator, so the next pair starts clean.
            _immersionCalibrator = null;
        }

        private void adjustCameraIfCompleteLinkList(bool withAnimation)
        {
            if (_linksList.Count >= 6)
                adjustCamera(withAnimation);
        }

        private void adjustCamera(bool withAnimation)
        {
            try
            {
                // Builds the target camera state from the current calibration; the catch below
                // leaves the camera unchanged when that throws InvalidOperationException.
                _immersionState.AdjustCamera(withAnimation, SelectedCamera.GetCameraState(_immersionCalibration));
            }
            catch (InvalidOperationException) //Fix DE32726. Добавлено исключение, которое вылетает в случае, когда mapImage в ImagePlane не проинициализирована. 
            {
            }
        }
        
		private void resetToPreliminaryView()
		{
			// Resetting discards every link and the marker's stored data before returning to the
			// preliminary view.
			discardPoints();
			_immersionState.SetPreliminaryView(true);
		}

        /// <summary>
        /// Normalizes a frame pixel against the zoomed video area. For example, (300, 150) with
        /// window position (-100, 0) and size 800×600 gives (0.5, 0.25). Values are not clamped, so
        /// points outside the video fall below 0 or above 1.
        /// </summary>
        private PointF toVideoPoint(Point framePoint)
        {
            var videoFrameSize = SelectedChannel.View.VideoFrame.DigitalZoomPresenter.ZoomedVideoSize;
            var videoFramePosition = SelectedChannel.View.VideoFrame.DigitalZoomPresenter.ZoomedWindowPosition;

            float x = (float)(framePoint.X - videoFramePosition.X) / videoFrameSize.Width;
            float y = (float)(framePoint.Y - videoFramePosition.Y) / videoFrameSize.Height;
            return new PointF(x, y);
        }

        /// <summary>
        /// Empty all points.
        /// </summary>
        private void discardPoints()
        {
            _presenter.RemoveAllPoints();
            _linksList.Clear();
            assignImmersionDataToMarker();
        }

        /// <summary>
        /// Creates and adds link line from screen point to video point.
        /// </summary>
	    private void drawLink(ImmersionModePointsLink link)
	    {
	        if (link != null && (link.MapRelativePosition.HasValue || link.VideoPoint.HasValue))
	        {
	            var screenPoint = link.MapRelativePosition.HasValue? (Point)Scene.ProjectPointToViewportPixels(SelectedCamera.ToAbsolutePosition(link.MapRelativePosition.Value))
	                            : _cursorPosition;
	            // The presenter draws in root coordinates, so both ends are converted from monitor
	            // client coordinates.
	            screenPoint = VideoMonitorView.ClientPointToRoot(screenPoint);

	            var videoPointPosition = link.VideoPoint.HasValue? ToVideoMonitorPoint(link.VideoPoint)
	                                   : _cursorPosition;
	            videoPointPosition = VideoMonitorView.ClientPointToRoot(videoPointPosition);

	            _presenter.DrawLinkLine(screenPoint, videoPointPosition);
	        }
	    }

	    private void globalEvents_GlobalKeyDown(object sender, GlobalKeyEventArgs globalKeyPressedEventArgs)
	    {
	        var key = globalKeyPressedEventArgs.Key.KeyData;
	        // Escape cancels only the half-defined current link; stored links remain.
	        if (key == Keys.Escape)
	            StopEditingCurrentLinkPoint();
	    }

	    private void globalEvents_GlobalMouseUp(object sender, GlobalMouseEventArgs globalMouseEventArgs)
	    {
	        // Mouse up and mouse move both feed the same update, and only while the monitor is
	        // visible.
	        if (VideoMonitorView.IsVisible)
	            updateCursorAccordingMouseLocation(globalMouseEventArgs.Location);
	    }

	    private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs globalMouseEventArgs)
	    {
	        if (VideoMonitorView.IsVisible)
	            updateCursorAccordingMouseLocation(globalMouseEventArgs.Location);
	    }

	    /// <summary>
	    /// Picks the editing cursor. While no video point is set, hovering a marker leaves the
	    /// cursor alone; otherwise it is a cross inside the video frame, or the default over a
	    /// delete button or outside the frame. While a map point is awaited, it is a cross over the
	    /// map and "No" elsewhere.
	    /// </summary>
	    private void updateCursor()
	    {
	        if (_isVideoPointDragInProgress)
	            return;

	        if (_isEditingLinkPointsStarted)
	        {
	            if (_currentLink.VideoPoint == null)
	            {
	                if (Scene.GetMarkerEntities<IImmersionModeMarker>().Any(marker => marker.IsHovered))
	                    return;

	                var cursor = _presenter.VideoPoints.Any(point => point.IsDeleteButtonHovered)
                        || !IsVideoFrameContainsPoint(_cursorPosition)
	                        ? Cursors.Default
							: Cursors.Cross;
	                VideoMonitorView.SetCursor(cursor);
	                return;
	            }
	        }

	        if (isMapPointSpecifying())
	        {
	            var cursor = TryGetRelativePointForMouseLocation(_cursorPosition, out _)
	                ? Cursors.Cross
	                : Cursors.No;
	            VideoMonitorView.SetCursor(cursor);
	        }
	    }

	    private void updateCursorAccordingMouseLocation(Point mouseLocation)
	    {
	        _cursorPosition = VideoMonitorView.RootPointToClient(mouseLocation);
	        updateCursor();
	    }

	    private bool isMapPointSpecifying()
	    {
	        // True only in the second step, when the current link has its video point and still
	        // lacks its map point.
	        if (_isEditingLinkPointsStarted && _currentLink.VideoPoint != null)
	            return _currentLink.MapRelativePosition == null;

	        return false;
	    }

	    private void scene_MapImagePlaneMouseClick(object sender, ChainedMouseEventArgs chainedMouseEventArgs)
        {
			// When immersion is not shown or not active, left clicks pass through untouched.
			if (!VideoMonitorView.IsImmersionOn || !IsActivated)
	        {
				if (chainedMouseEventArgs.Button == MouseButtons.Left)
					return;
			}

            // All remaining clicks are trapped and handled here.
            chainedMouseEventArgs.Trapped = true;

            if (isMapPointSpecifying())
            {
                Vector3 mapPoint;
                // If no valid map point is found, the link keeps waiting and the cursor shows
                // "No".
                if (!tryFindValidMapPointForMouseLocation(chainedMouseEventArgs.Location, out mapPoint))
                {
                    VideoMonitorView.SetCursor(Cursors.No);
                }
                else
                {
                    setLinkMapPoint(_currentLink, mapPoint);
                    // The presenter needs the map point before flushCurrentLink completes the
                    // line.
                    _presenter.AddMapPoint(SelectedCamera, _currentLink.Id, _currentLink.MapRelativePosition.Value);
                    flushCurrentLink();
                    VideoMonitorView.SetCursor(Cursors.Default);
                    // With the link flushed, video point picking opens again for the next pair.
                    updateCanSpecifyImmersionVideoPoint(true);
                }
            }
            else
            {
                // A click on the map outside the map-point step leaves immersion mode with
                // animation.
                inactivateImmersionMode();
            }
        }

        private void inactivateImmersionMode(bool withAnimation= true)
		{
			// Calls arriving while the two steps below run return at once; the flag is cleared in
			// finally even if a step throws.
			if (_isInactivating)
				return;
			_isInactivating = true;
			try
			{
				_monitorController.SwitchOffImmersion();
				_immersionState.InactivateImmersionMode(withAnimation);
			}
			finally
			{
				_isInactivating = false;
			}
		}

        private void immersionState_ImmersionExit(object sender, EventArgs e)
        {
            // The exit event ends the session: link editing is stopped, the state is released,
            // then markers, camera, subscriptions, channel alpha and map plane are restored before
            // IsActivated becomes false.
            StopEditingImmersionLinkPoints();
            // Handlers are detached before Dispose and the field is nulled, so
            // IsImmersionExitInProgress and later guards see no state.
            _immersionState.ImmersionExit -= immersionState_ImmersionExit;
            _immersionState.NextState -= immersionState_NextState;
            _immersionState.Dispose();
            _immersionState = null;

            restoreEditingStateOfMarkers();
            setSelectedCamera(null);
            unsubscribeFromEvents();
            resetChannelsTransparency();
            restoreOriginalMapPlaneAndSceneCameraPosition();

            IsActivated = false;
        }


        /// <summary>
        /// Runs only when inactive. The scene is recorded before channels turn transparent. Only
        /// NextState is hooked on the initial state; ImmersionExit is hooked by
        /// immersionState_NextState on the states that follow.
        /// </summary>
        private void initialize()
        {
            if (IsActivated)
                return;

            rememberCurrentState();
            setAllChannelsTransparent();
            _immersionState = new InactiveImmersionState(this, null);
            _immersionState.Update();
            _immersionState.NextState += immersionState_NextState;

            subscribeToEvents();
        }

		private void SelectedChannel_MouseClick(object sender, ChainedMouseEventArgs mouseEventArgs)
		{
			// Only the first left click sets the video point; later clicks wait until the link is
			// flushed or cancelled.
			if (_currentLink.VideoPoint != null || mouseEventArgs.Button != MouseButtons.Left)
				return;

			mouseEventArgs.Trapped = true;
			_currentLink.VideoPoint = toVideoPoint(mouseEventArgs.Location);

		    var videoMonitorPoint = ToVideoMonitorPoint(_currentLink.VideoPoint);
		    // Stored as a fraction of the monitor size, the same form updateLinkViewportPoint
		    // uses.
		    _currentLink.VideoMonitorViewPoint = new PointF((float)videoMonitorPoint.X/ VideoMonitorView.Width, (float)videoMonitorPoint.Y/ VideoMonitorView.Height);

            _presenter.AddVideoPoint(_currentLink.Id, videoMonitorPoint);
			// Disables and dims the channel area so the next click goes to the map.
			updateCanSpecifyImmersionVideoPoint(false);

			_immersionCalibrator = null;
		}

		/// <summary>
		/// Toggles the channel flag, the container's enablement and the dimming together; without a
		/// selected channel it does nothing.
		/// </summary>
		private void updateCanSpecifyImmersionVideoPoint(bool value)
		{
			if (SelectedChannel == null)
				return;
			
			SelectedChannel.CanSpecifyImmersionVideoPoint = value;
			VideoMonitorView.ChannelContainer.IsEnabled = value;
		    enableElements(value);
        }

	    /// <summary>
	    /// This and the next four handlers are hooked only while AutoCameraAdjustment is on, and
	    /// all route to updateVideoPointAndImmersionState.
	    /// </summary>
	    private void videoFrame_IsContentReceivedChanged(object sender, EventArgs e)
	    {
	        updateVideoPointAndImmersionState();
	    }

	    private void videoFrame_SizeChanged(object sender, EventArgs e)
	    {
	        updateVideoPointAndImmersionState();
	    }

	    private void channel_ViewportSizeChanged(object sender, DataEventArgs<Size> e)
	    {
	        updateVideoPointAndImmersionState();
	    }

	    private void control_LocationChanged(object sender, EventArgs e)
	    {
	        updateVideoPointAndImmersionState();
	    }

	    private void control_PaddingChanged(object sender, EventArgs e)
	    {
	        updateVideoPointAndImmersionState();
	    }

	    /// <summary>
	    /// Skipped without a channel, a camera or received video. During editing with six or more
	    /// links, the drawn video points are repositioned from their normalized values; then the
	    /// state recomputes its view.
	    /// </summary>
	    private void updateVideoPointAndImmersionState()
	    {
	        if (SelectedChannel == null || SelectedCamera == null || !SelectedChannel.IsContentReceived)
	            return;

	        if (_linksList.Count >= 6 && _isEditingLinkPointsStarted)
	        {
                foreach (var link in _linksList)
                    _presenter.UpdateVideoPoint(link.Id, ToVideoMonitorPoint(link.VideoPoint));
	        }

	        _immersionState.Update();
	    }

	    /// <summary>
	    /// Dims or restores the channel controls, then enables or disables each drawn video point
	    /// to match.
	    /// </summary>
	    private void setVideoPointEnabled(bool isEnabled)
	    {
	        setControlsTransparency(isEnabled);
            foreach (var point in _presenter.VideoPoints)
                point.IsEnabled = isEnabled;
	    }

        private void enableElements(bool enable)
        {
            setVideoPointEnabled(enable);
            _presenter.SetMapElementsEnablement(enable);
        }

	    private void setControlsTransparency(bool isEnabled)
	    {
			// Disabling snapshots the current alpha values before they are overwritten with the
			// dimmed value.
			if (!isEnabled)
				saveControlsBackgroundAlpha();
			
		    foreach (var control in _controlsAlpha)
                control.Key.BackgroundAlpha = isEnabled ? control.Value : NOT_ENABLED_VIDEO_CHANNEL_ALPHA;
            
			// After a restore, the snapshot is cleared; an enable without a prior disable finds it
			// empty and changes nothing.
			if (isEnabled)
				_controlsAlpha.Clear();
	    }

	    private void saveControlsBackgroundAlpha()
	    {
			_controlsAlpha.Clear();
		    // The snapshot covers the channel container's whole control tree plus each drawn video
		    // point.
		    var channelContainerControl = VideoMonitorView.Controls.FindControl(control => control is IChannelContainer);

		    var allControls = getChildren(channelContainerControl);
		    foreach (var control in allControls)
                _controlsAlpha.Add(control, control.BackgroundAlpha);

		    foreach (var point in _presenter.VideoPoints)
                _controlsAlpha.Add(point, point.BackgroundAlpha);
	    }

	    /// <summary>
	    /// Enumerates tree controls starting from specified control
	    /// narrow to widget. Calls recursively.
	    /// </summary>
	    private IEnumerable<IGraphicControl> getChildren(IGraphicControl control)
	    {
	        var childArray = new[] {control};
            var widget = control as IWidget;
	        
            return widget != null 
                ? widget.Controls.SelectMany(getChildren).Concat(childArray)
                : childArray;
	    }

	    private bool isDefiningLink()
	    {
	        // The `!=` acts as exclusive-or: exactly one of the two points set means a link is
	        // being defined. Both set or neither set gives false.
	        if (_currentLink != null)
                return _currentLink.MapRelativePosition.HasValue != _currentLink.VideoPoint.HasValue;

	        return false;
	    }

		
		/// <summary>
		/// The buttons are created hidden on the top layer and added to the root pane in front.
		/// Reset and Apply trigger a re-layout when their visibility changes; each button's first
		/// layout waits for SkinApplied.
		/// </summary>
		private void createImmersionModeButtons()
		{
		    var root = VideoMonitorView.GetRootPane();

			ImmersionModeExitButton = _controlsFactory.CreateImageButton(RETURN_FROM_IMMERSION_MODE_BUTTON_SKIN_ID);
			ImmersionModeExitButton.Layer = _controlsFactory.LayerFactory.GetTopLayer();
			ImmersionModeExitButton.ToolTipInfo.Title = StringResources.ImmersionMode_ExitButton_ToolTip;
			ImmersionModeExitButton.IsVisible = false;
			ImmersionModeExitButton.SkinApplied += immersionModeButtons_SkinApplied;
			ImmersionModeExitButton.Click += immersionModeExitButton_Click;

			ResetAdjustButton = _controlsFactory.CreateImageButton(IMMERSION_MODE_RESET_ADJUST_BUTTON_SKIN_ID);
            ResetAdjustButton.Layer = _controlsFactory.LayerFactory.GetTopLayer();
            ResetAdjustButton.ToolTipInfo.Title = StringResources.ImmersionMode_ResetAdjustButton_ToolTip;
            ResetAdjustButton.IsVisible = false;
            ResetAdjustButton.SkinApplied += immersionModeButtons_SkinApplied;
            ResetAdjustButton.Click += resetAdjustButton_Click;
			ResetAdjustButton.VisibleChanged += (sender, args) => setImmersionModeButtonsConstraint();

            ApplyButton = _controlsFactory.CreateImageButton(IMMERSION_MODE_APPLY_BUTTON_SKIN_ID);
            ApplyButton.Layer = _controlsFactory.LayerFactory.GetTopLayer();
            ApplyButton.ToolTipInfo.Title = StringResources.ImmersionMode_ApplyButton_ToolTip;
            ApplyButton.IsVisible = false;
            ApplyButton.SkinApplied += immersionModeButtons_SkinApplied;
            ApplyButton.Click += applyButton_Click;
			ApplyButton.VisibleChanged += (sender, args) => setImmersionModeButtonsConstraint();

			root.Controls.Add(ImmersionModeExitButton);
			root.Controls.BringToFront(ImmersionModeExitButton);

			root.Controls.Add(ResetAdjustButton);
			root.Controls.BringToFront(ResetAdjustButton);

			root.Controls.Add(ApplyButton);
			root.Controls.BringToFront(ApplyButton);
		}

		/// <summary>
		/// Anchors the exit button at the monitor's top-right, inside its margins. Reset sits left
		/// of exit when visible; Apply sits left of Reset, or left of exit when Reset is hidden.
		/// The negative offsets move the buttons leftward, and hidden buttons are removed from the
		/// layout.
		/// </summary>
		private void setImmersionModeButtonsConstraint()
		{
		    var spring = (SpringLayout) VideoMonitorView.GetRootPane().Layout;
			spring.SetConstraint(Edge.Right, ImmersionModeExitButton, -ImmersionModeExitButton.SimpleButtonStyle.Margin.Right, Edge.Right, VideoMonitorView);
			spring.SetConstraint(Edge.Top, ImmersionModeExitButton, ImmersionModeExitButton.SimpleButtonStyle.Margin.Top, Edge.Top, VideoMonitorView);

			ILayoutableControl visibleButtonLeftFrom = ImmersionModeExitButton;
			if (ResetAdjustButton.IsVisible)
			{
				spring.SetConstraint(Edge.Right, ResetAdjustButton, -ResetAdjustButton.SimpleButtonStyle.Margin.Right, Edge.Left, ImmersionModeExitButton);
				spring.SetConstraint(Edge.Top, ResetAdjustButton, ResetAdjustButton.SimpleButtonStyle.Margin.Top, Edge.Top, VideoMonitorView);
				visibleButtonLeftFrom = ResetAdjustButton;
			}
			else
			{
				spring.RemoveLayoutControl(ResetAdjustButton);
			}

			if (ApplyButton.IsVisible)
			{
				spring.SetConstraint(Edge.Right, ApplyButton, -ApplyButton.SimpleButtonStyle.Margin.Right, Edge.Left, visibleButtonLeftFrom);
				spring.SetConstraint(Edge.Top, ApplyButton, ApplyButton.SimpleButtonStyle.Margin.Top, Edge.Top, VideoMonitorView);
			}
			else
			{
				spring.RemoveLayoutControl(ApplyButton);
			}
		}

		private void immersionModeExitButton_Click(object sender, EventArgs e)
		{
			// The three click handlers act only while activated, so a click arriving during
			// teardown is ignored.
			if (IsActivated)
				inactivateImmersionMode();
		}

		private void resetAdjustButton_Click(object sender, EventArgs e)
		{
			if (IsActivated)
				resetToPreliminaryView();
		}

		private void applyButton_Click(object sender, EventArgs e)
		{
			if (IsActivated)
				adjustCameraIfCompleteLinkList(true);
		}

		private void immersionModeButtons_SkinApplied(object sender, EventArgs e)
		{
			Size preferredSize;
			var button = sender as IImageButton;

			if (button != null)
			{
				// The button is sized to its skin's normal image, then the layout is recomputed
				// with the new size.
				preferredSize = button.ImageButtonStyle.NormalImage.Size;
                button.Size = preferredSize;
				setImmersionModeButtonsConstraint();
			}
		}

		/// <summary>
		/// States chain themselves: each announces its successor, and both handlers are moved from
		/// the old state to the new one.
		/// </summary>
		private void immersionState_NextState(object sender, DataEventArgs<IImmersionState> e)
		{
			if (_immersionState != null)
			{
				_immersionState.NextState -= immersionState_NextState;
				_immersionState.ImmersionExit -= immersionState_ImmersionExit;
			}

			_immersionState = e.Data;
			_immersionState.NextState += immersionState_NextState;
			_immersionState.ImmersionExit += immersionState_ImmersionExit;
		}

		private void loadLinks()
		{
			// Stored links are copied only when the marker marks them as a complete list;
			// otherwise editing starts empty. The copy keeps the marker's list unchanged until
			// assignImmersionDataToMarker runs.
			if (SelectedCamera != null && SelectedCamera.TypedMarker.ImmersionData.IsCompleteLinkList)
				_linksList = SelectedCamera.TypedMarker.ImmersionData.Links.ToList();
			else
				_linksList = new List<ImmersionModePointsLink>();
		}

		private void subscribeToVideoFrameLocationAndSizeChange(IVideoChannel channel)
		{
		    channel.ViewportSizeChanged += channel_ViewportSizeChanged;

			var videoFrame = channel.View.VideoFrame;
			videoFrame.SizeChanged += videoFrame_SizeChanged;
			videoFrame.ContentReceivedChanged += videoFrame_IsContentReceivedChanged;

			// Walks up the parent chain, excluding the monitor view itself, so moving or
			// re-padding any ancestor of the frame also triggers an update.
			IGraphicControl control = videoFrame;
			while (control != null && !(control is IVideoMonitorView))
			{
				control.LocationChanged += control_LocationChanged;
				control.PaddingChanged += control_PaddingChanged;
				control = control.Parent;
			}
		}

		/// <summary>
		/// Must receive the channel that was subscribed; the walk up the parent chain mirrors the
		/// one used for subscribing.
		/// </summary>
		private void unsubscribeFromVideoFrameLocationAndSizeChange(IVideoChannel channel)
		{
		    channel.ViewportSizeChanged -= channel_ViewportSizeChanged;

			var videoFrame = channel.View.VideoFrame;
			videoFrame.SizeChanged -= videoFrame_SizeChanged;
			videoFrame.ContentReceivedChanged -= videoFrame_IsContentReceivedChanged;

			IGraphicControl control = videoFrame;
			while (control != null && !(control is IVideoMonitorView))
			{
				control.LocationChanged -= control_LocationChanged;
				control.PaddingChanged -= control_PaddingChanged;
				control = control.Parent;
			}
		}

		private void restoreOriginalMapPlaneAndSceneCameraPosition()
		{
		    Scene.ResizeMapPlane();
		}

		private void rememberCurrentState()
		{
			// The camera state, map position and zoom are all captured before immersion changes
			// the scene.
			InitialState = Scene.CameraState;
			InitialMapPosition = Scene.MapPosition;
			InitialMapZoom = Scene.MapZoom;
		}


		private bool tryUpdateCalibrationByLinkList()
	    {
	        // Needs six links, a selected channel and a frame with non-zero width and height;
	        // otherwise it reports failure without touching the calibration.
	        if (_linksList.Count >= 6
                    && SelectedChannel != null
                    && SelectedChannel.View.VideoFrame.Width != 0
                    && SelectedChannel.View.VideoFrame.Height != 0)
            {
                // Loaded links get relative positions before the calibrator reads them.
                correctCoordinates();

                var calibrator = new ImmersionCalibrator(this, _linksList);
                var calibration = calibrator.Calibrate();
                if (calibration.IsValid)
                    _immersionCalibration = calibration;

                // An invalid result keeps the previous calibration but still reports failure.
                return calibration.IsValid;
            }

	        return false;
	    }

	    private void setChannelTransparency(IVideoChannel channel, bool isTransparent)
	    {
	        if (isTransparent)
	        {
	            // The frame's own alpha is saved before it is replaced with the scene's video
	            // transparency.
	            _videoFrameNormalAlpha = channel.View.VideoFrame.BackgroundAlpha;
	            channel.View.VideoFrame.BackgroundAlpha = currentVideoTransparency;
	        }
	        else
	        {
	            channel.View.VideoFrame.BackgroundAlpha = _videoFrameNormalAlpha;
	        }
	    }

        private void setAllChannelsTransparent()
        {
            foreach (var channel in VideoMonitorView.ChannelCollection.Channels)
                setChannelTransparency(channel, true);
        }

        private void resetChannelsTransparency()
        {
            foreach (var channel in VideoMonitorView.ChannelCollection.Channels)
                setChannelTransparency(channel, false);
        }

	    private void channelCollection_ChannelAdded(object sender, DataEventArgs<IVideoChannel> e)
	    {
	        // Channels added during immersion are made see-through like the existing ones.
	        setChannelTransparency(e.Data, true);
	    }

	    private void scene_VideoTransparencyChanged(object sender, EventArgs eventArgs)
	    {
	        // Transparency changes are applied to channels only while immersion is active.
	        if (!IsActivated)
	            return;

            foreach (var channel in VideoMonitorView.ChannelCollection.Channels)
                channel.View.VideoFrame.BackgroundAlpha = currentVideoTransparency;
	    }

        private void traceMapZoomAndPositionChange()
        {
            Scene.MapZoomChangedByUser += scene_MapZoomOrPositionChangedByUser;
            Scene.MapPositionChangedByUser += scene_MapZoomOrPositionChangedByUser;
        }

        private void scene_MapZoomOrPositionChangedByUser(object sender, EventArgs e)
        {
            // A user map change drops the selected camera, switches the state to navigation mode,
            // and notifies SetNavigationImmersionMode listeners.
            setSelectedCamera(null);
            _immersionState.SetNavigationImmersionMode();
            SetNavigationImmersionMode.Call(this);
        }

        private void resetTraceMapZoomAndPositionChange()
        {
            Scene.MapZoomChangedByUser -= scene_MapZoomOrPositionChangedByUser;
            Scene.MapPositionChangedByUser -= scene_MapZoomOrPositionChangedByUser;
        }
    }
}
