/*
 * Displays one video source as a widget and keeps its on-screen state in step with that source.
 * The VideoData setter moves event subscriptions from the old IVideoData to the new one and
 * carries the rotation angle across. The state flags (link, content, connection, activation,
 * archive availability, alarm time, replication) each push a refresh through
 * UpdateVideoSourceStatus, which updates the status overlay and the statistics label on the UI
 * thread. Drawing goes to the renderer, and the drawing area sits behind a fixed proxy. The
 * constructor builds the zoom strategies and panomorph state in an order that later steps depend
 * on, and Dispose detaches everything again.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// Widget that owns a status overlay, a background image, an optional statistics label and a
    /// last-frame saver, all laid out by a SpringLayout.
    /// </summary>
    public class VideoFrame : Widget.Widget, IVideoFrame
    {
        /// <summary>
        /// Skin id passed to the control factory when the statistics label is created.
        /// </summary>
        public const string STATISTICS_LABEL_SKIN_ID = "{264E5A7E-7CEB-4fd2-9F90-0E32ADE74122}";
        /// <summary>
        /// Name given to the background image box, which is created hidden in
        /// initializeBackgroundImage.
        /// </summary>
        private const string BACKGROUND_IMAGE_NAME = "Background image";

        /// <summary>
        /// Changed only through the VideoData setter, which unsubscribes from the old instance and
        /// subscribes to the new one.
        /// </summary>
        private IVideoData _videoData;

        /// <summary>
        /// The DrawingArea getter always returns this same proxy, and the setter only swaps the
        /// area it wraps.
        /// </summary>
        private readonly VideoFrameDrawingAreaProxy _drawingAreaProxy;
        private bool _isSelected;
        private bool _isVideoSourceLinked;
        private bool _isContentReceived;
        private bool _isConnectionBroken;
        private bool _isActivated;
        private bool _isArchiveRecordAbsent;
        private bool _isAccessToArchiveRecordRestricted;
        /// <summary>
        /// The JustAlarmedTime setter compares against this value, so assigning the same time does
        /// not refresh the status.
        /// </summary>
        private DateTime _justAlarmedTime;
        private bool _isVideoRenderingStatisticsDisplayEnabled;
        private readonly SpringLayout _layoutManager;
        private readonly IGraphicControlsFactory _controlFactory;
        private ILabel _statisticsLabel;
        private readonly VideoSourceStatus _status;
        /// <summary>
        /// Consulted by ShowLastFrame and by ActualVideoSourceSize whenever no live content is
        /// being received.
        /// </summary>
        private readonly ConnectionBrokenLastFrameSaver _lastFrameSaver;
        /// <summary>
        /// Live detector event subscription made in UpdateTracking and disposed by
        /// disableTrackingSubscription.
        /// </summary>
        private IDisposable _detectorEventSubscription;
        /// <summary>
        /// True only while a live detector subscription exists; videoData_Updated reads it to
        /// decide whether to subscribe again.
        /// </summary>
        private bool _liveTrackingEventsOn;
        private string[] _tracks;
        private bool _showTrackingObjects;
        /// <summary>
        /// When set, the alarm background wins over the hover background in
        /// SetHoveredBackgroundImage.
        /// </summary>
        private bool _isJustAlarmedBackground;

        /// <summary>
        /// Last size reported by the video data, stored only when it differs from the previous
        /// value.
        /// </summary>
        private Size _actualVideoSourceSize;
        /// <summary>
        /// Null means no replication is in progress, which the ReplicationProgress setter uses to
        /// hide the status.
        /// </summary>
        private int? _replicationProgress;

        private readonly IVideoFrameDigitalZoomPresenter _digitalZoomPresenter;
        private readonly AnimationZoomStrategy _animationZoomStrategy;

        /// <summary>
        /// Cancels the pending delayed "archive absent" update; it is disposed on every
        /// UpdateArchiveRecordStatus call and in Dispose.
        /// </summary>
        private CancellationDisposable _updateArchiveRecordStatusToken;
        private bool _exportMaskingActive;

        /// <summary>
        /// Maps each overlay text key to its on-screen rectangle, rebuilt in full by
        /// RecalculateOverlayTextRectangles.
        /// </summary>
        public Dictionary<string, Rectangle> OverlayTextRectangles { get; private set; } = new Dictionary<string, Rectangle>();

        public VideoFrame(string skinId, IGraphicControlsFactory factory, IVideoFrameRenderer renderer, IVideoData videoData)
            : base(skinId, renderer, factory.LayerFactory)
        {
            // Renderer must be assigned before the last-frame saver is built, because that saver
            // receives it.
            Renderer = Guard.ArgumentNotNull(renderer, "renderer");
            _controlFactory = Guard.ArgumentNotNull(factory, "factory");

            // The presenter has to exist before CreateDefaultDrawingArea runs, because the default
            // area is built from DigitalZoomPresenter.
            _digitalZoomPresenter = new VideoFrameDigitalZoomPresenter();
            _drawingAreaProxy = new VideoFrameDrawingAreaProxy(this);
            DrawingArea = CreateDefaultDrawingArea();
            OverlayTextDrawingArea = new OverlayTextVideoFrameDrawingArea(this);

            // Panomorph must exist before VideoData is assigned, because the setter calls
            // Panomorph.ReinitSettings.
            Panomorph = new PanomorphStatus(this, _controlFactory);
            Panomorph.PanomorphSettingsChanged += panomorph_SettingsChanged;

            // Seeds the flag from the camera so the IsActivated assignment in the VideoData setter
            // sees no change; with no video data it stays false.
            _isActivated = (videoData?.CameraAdapter.Camera?.IsActivated).GetValueOrDefault();
            // A null videoData matches the null field, so the setter returns at once and no
            // subscriptions or panomorph reinit happen.
            VideoData = videoData;

            _lastFrameSaver = new ConnectionBrokenLastFrameSaver(this, Renderer);

            Style = new VideoFrameStyle();

            _layoutManager = new SpringLayout();
            Layout = _layoutManager;

            BackgroundAlpha = 255;

            // Disables focus and turns clipping on for the frame.
            initializeFlags();
            // Adds the hidden background image as a child stretched to all four edges.
            initializeBackgroundImage(factory);
            // Created after VideoData is set; UpdateVideoSourceStatus reaches the status through a
            // null-conditional call, so refreshes requested earlier do not fail.
            _status = new VideoSourceStatus(_controlFactory, this);

            Layer = factory.LayerFactory.GetVideoLayer();
            // Starts animating; OnVisibleChanged later ties this flag to visibility.
            IsAnimationActive = true;

            // Both handlers only mark IsOverlayTextSizeChanged, so the overlay text layout is
            // recomputed after a resize or an offset change.
            OverlayTextDrawingArea.OffsetChanged += overlayTextDrawingArea_OffsetChanged;
            ClientSizeChanged += videoFrame_ClientSizeChanged;

            _digitalZoomPresenter.Initialize(this);

            // One animation strategy is shared by the digital and panomorph strategies and by the
            // universal strategy that combines them.
            _animationZoomStrategy = new AnimationZoomStrategy(this);
            var digitalZoomStrategy = new DigitalZoomStrategy(_digitalZoomPresenter, _animationZoomStrategy);
            // The panomorph strategy also receives the digital strategy as well as the animation
            // strategy.
            var panomorphStrategy = new PanomorphZoomStrategy(Panomorph.PanomorphWrapper, _animationZoomStrategy, digitalZoomStrategy);

            ZoomStrategy = new UniversalZoomVideoFrameStrategy(panomorphStrategy, digitalZoomStrategy, _animationZoomStrategy);
            // Picks the active strategy according to whether the panomorph wrapper is already
            // started.
            ZoomStrategy.SetCurrentZoomStrategy(Panomorph.PanomorphWrapper.IsStarted);
        }

        public event EventHandler VideoDataChanging;
        public event EventHandler VideoDataChanged;
        public event EventHandler VideoSourceSizeChanged;
        public event EventHandler ArchiveRecordStatusChanged;
        public event EventHandler ExportMaskingActiveChanged;

        public IVideoData VideoData
        {
            get
            {
                return _videoData;
            }
            set
            {
                // Reference comparison, so assigning the same instance again neither resubscribes
                // nor raises events.
                if (value == _videoData)
                {
                    return;
                }

                // Read from the old data before it is replaced (0 when there was none) and applied
                // to the new data, so rotation survives a source swap.
                var rotationAngle = RotationAngle;

                if (_videoData != null)
                {
                    unsubscribeFromVideoData();
                }

                // Raised after the old subscriptions are removed but while the old data is still
                // stored.
                VideoDataChanging.Call(this);

                _videoData = value;
                Panomorph.ReinitSettings(false);

                if (_videoData != null)
                {
                    _videoData.RotationAngle = rotationAngle;
                    _videoData.ActualVideoSourceSizeChanged += videoData_ActualVideoSourceSizeChanged;
                }

                // Raised before the size refresh and the remaining subscriptions are set up.
                VideoDataChanged.Call(this);
                if (_videoData != null)
                {
                    // Raises VideoSourceSizeChanged only if the new source's last size differs;
                    // when the value is null the old size is kept.
                    onVideoSourceSizeChanged(_videoData.LastVideoSize);
                    if (_videoData.CameraAdapter != null)
                    {
                        _videoData.CameraAdapter.OverlayTextSettingsChanged += cameraAdapter_OverlayTextSettingsChanged;
                    }
                    _videoData.Updated += videoData_Updated;
                }

                var camera = VideoData?.CameraAdapter.Camera;
                // The frame counts as deactivated when there is no camera.
                IsActivated = camera != null && camera.IsActivated;
                if (_videoData != null)
                {
                    // Passes the frame's tracking-object setting on to the new data.
                    _videoData.ShowDetectorsParams = ShowTrackingObjects;
                }
            }
        }

        public IVideoFrameRenderer Renderer { get; set; }

        public string[] Tracks => _tracks;

        /// <summary>
        /// Always drops any current detector subscription first, then stores the tracks and pushes
        /// them to the video data; _videoData must be non-null here.
        /// </summary>
        public void UpdateTracking(string[] tracks, bool showTrackingObjects)
        {
            _showTrackingObjects = showTrackingObjects;
            disableTrackingSubscription();
            _tracks = tracks;
            _videoData.SetDetectorParams(showTrackingObjects, _tracks, "");
            // Subscribes only when tracking objects are shown, the data is in live mode and a
            // notification service exists; otherwise it leaves with no subscription.
            if (!showTrackingObjects || !_videoData.InLiveMode || _videoData.CameraAdapter.Root.NotificationService == null)
            {
                return;
            }
            _liveTrackingEventsOn = true;
            // The connection is filtered to this camera's name, and each event is routed to
            // processDetectorEvent.
            _detectorEventSubscription = _videoData.CameraAdapter.Root.NotificationService.DetectorEvent.Connect(new[] { _videoData.CameraAdapter.Name }, false)
                .Subscribe(processDetectorEvent);
        }

        public IVideoFrameDigitalZoomPresenter DigitalZoomPresenter => _digitalZoomPresenter;

        public IUniversalZoomStrategy ZoomStrategy { get; }

        public bool IsOverlayTextEnabled { get; set; }

        public FastSearchMask SearchMask { get; set; }

        public IPrivacyMaskSettings PrivacyMaskSettings => _videoData?.CameraAdapter?.PrivacyMaskSettings;

        public IOverlayTextSettings OverlayTextSettings => _videoData?.CameraAdapter?.OverlayTextSettings;

        /// <summary>
        /// Returns VideoFrame's content Aspect Ratio factoring in Video rotation
        /// </summary>
        /// <param name="rotated">Whether to factor in video Rotation or not.</param>
        /// <returns></returns>
        public float GetAspectRatio(bool rotated)
        {
            // With an active panomorph dewarp, the dewarp's ratio replaces the video ratio, and
            // rotation is ignored.
            if (hasPanomorph)
            {
                return Panomorph.PanomorphWrapper.Dewarp.AspectRatio;
            }
            
            var actualSize = rotated ? VideoHelper.CalcRotateSize(ActualVideoSourceSize, RotationAngle) : ActualVideoSourceSize;
            // Falls back to 4:3 when no size is known yet, e.g. a 0x0 source before the first
            // frame gives 1.333.
            if (actualSize.Width <= 0 || actualSize.Height <= 0)
            {
                return 4f / 3f;
            }
            return VideoHelper.GetAspectRatio(actualSize.ToSize());
        }

        public Size RequiredVideoSize
        {
            get
            {
                // Without panomorph the required size is simply the widget size; with it the
                // dewarp derives the size from the widget size.
                if (!hasPanomorph)
                {
                    return Size;
                }

                return Panomorph.PanomorphWrapper.Dewarp.GetRequiredVideoSize(Size);
            }
        }

        public IPanomorphStatus Panomorph { get; }

        public IVideoFrameStyle Style { get; set; }

        public IVideoFilter Filter { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            // No equality check, so every assignment refreshes the status.
            set
            {
                _isSelected = value;
                UpdateVideoSourceStatus(true);
            }
        }

        public bool IsVideoSourceLinked
        {
            get { return _isVideoSourceLinked; }
            set
            {
                if (_isVideoSourceLinked == value)
                {
                    return;
                }

                _isVideoSourceLinked = value;
                UpdateVideoSourceStatus(true);
            }
        }

        public bool IsContentReceivedEver => VideoData is { IsContentReceivedEver: true };

        public bool IsContentReceived
        {
            get { return _isContentReceived; }
            set
            {
                if (_isContentReceived == value)
                {
                    return;
                }

                // IsContentReceivedEver is sticky: OR-ing means a later false never clears it.
                _isContentReceived = value;
                if (VideoData != null)
                {
                    VideoData.IsContentReceivedEver |= value;
                }
                UpdateVideoSourceStatus(true);
                // The status refresh is requested before ContentReceivedChanged is raised.
                onContentReceivedChanged();
            }
        }
        public event EventHandler ContentReceivedChanged;

        public int? ReplicationProgress
        {
            get { return _replicationProgress; }
            set
            {
                _replicationProgress = value;
                // Passes hide=false while a progress value is set and hide=true once it is cleared
                // to null.
                UpdateVideoSourceStatus(hide: !_replicationProgress.HasValue);
            }
        }

        public bool IsConnectionBroken
        {
            get { return _isConnectionBroken; }
            set
            {
                if (_isConnectionBroken == value)
                {
                    return;
                }

                _isConnectionBroken = value;

                // A restored connection stops showing the saved last frame; a broken one marks
                // content as not received, which raises its own refresh and event.
                if (!_isConnectionBroken)
                {
                    ShowLastFrame = false;
                }
                else
                {
                    IsContentReceived = false;
                }

                UpdateVideoSourceStatus(true);
            }
        }

        public bool IsActivated
        {
            get { return _isActivated; }
            set
            {
                if (_isActivated != value)
                {
                    _isActivated = value;
                    UpdateVideoSourceStatus(true);
                }
            }
        }

        public bool IsArchiveRecordAbsent => _isArchiveRecordAbsent;

        public bool IsAccessToArchiveRecordRestricted => _isAccessToArchiveRecordRestricted;

        /// <summary>
        /// Метод устанавливающий состояние Archive Record Absent и Is Access To Archive Record Restricted они оба изменяют стейт, который отображается на видеофрейме.
        /// Так же вызывается событие ArchiveRecordStatusChanged.
        /// Способ отображения зависит от параметров запроса.
        /// Запрос нужен, чтобы не моргал спинер при небольших перерывах в запросе архива.
        /// </summary>
        /// <param name="isArchiveAbsent">Архив Отсутствует?</param>
        /// <param name="isAccessToArchiveRestricted">Нет прав доступа к архиву?</param>
        public void UpdateArchiveRecordStatus(bool isArchiveAbsent, bool isAccessToArchiveRestricted)
        {
            // Cancels any pending delayed update first, so only the latest call can take effect.
            _updateArchiveRecordStatusToken?.Dispose();
            // If the request matches the current state, it returns after the cancel, so a brief
            // absent-then-present sequence never shows the absent state.
            if (_isArchiveRecordAbsent == isArchiveAbsent && _isAccessToArchiveRecordRestricted == isAccessToArchiveRestricted)
            {
                return;
            }

            // Only a switch to "absent" with the restriction flag unchanged is delayed by 800 ms.
            // For example, (true,false) at 0 ms followed by (false,false) at 300 ms cancels the
            // first request and changes nothing.
            if (isArchiveAbsent && _isAccessToArchiveRecordRestricted == isAccessToArchiveRestricted)
            {
                _updateArchiveRecordStatusToken = new CancellationDisposable();
                var token = _updateArchiveRecordStatusToken.Token;
                CallHelper.Delay(800, () => updateArchiveRecordAbsent(token), token);
            }
            else
            {
                // Becoming present, or any change of the restriction flag, is applied and
                // announced at once.
                _isAccessToArchiveRecordRestricted = isAccessToArchiveRestricted;
                _isArchiveRecordAbsent = isArchiveAbsent;
                UpdateVideoSourceStatus(true);
                CallHelper.Call(this, ArchiveRecordStatusChanged);
            }
        }

        /// <summary>
        /// Runs after the delay; it rechecks the token so a request cancelled in the meantime does
        /// nothing.
        /// </summary>
        private void updateArchiveRecordAbsent(CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            // Only the absent flag is set here, because the delayed branch is chosen only when the
            // restriction flag is unchanged.
            _isArchiveRecordAbsent = true;
            UpdateVideoSourceStatus(true);
            CallHelper.Call(this, ArchiveRecordStatusChanged);
        }

        public DateTime JustAlarmedTime
        {
            get { return _justAlarmedTime; }
            set
            {
                if (_justAlarmedTime != value)
                {
                    _justAlarmedTime = value;
                    UpdateVideoSourceStatus(true);
                }
            }
        }

        public bool ShowTrackingObjects
        {
            get { return _showTrackingObjects; }
            set
            {
                // The video data is updated only on a real change, but UpdateTracking below runs
                // on every assignment and rebuilds the subscription.
                if (_showTrackingObjects != value)
                {
                    if (_videoData != null)
                    {
                        _videoData.ShowDetectorsParams = value;
                    }
                }
                _showTrackingObjects = value;
                UpdateTracking(_tracks, value);
            }
        }

        public bool ShowMaskObjects { get; set; }

        public bool ShowOnlyFaces { get; set; }

        public bool ShowVideoMetadata { get; set; }

        public bool IsVideoRenderingStatisticsEnabled
        {
            get { return _isVideoRenderingStatisticsDisplayEnabled; }
            set
            {
                if (_isVideoRenderingStatisticsDisplayEnabled == value)
                {
                    return;
                }

                _isVideoRenderingStatisticsDisplayEnabled = value;
                // The label is created hidden, and visibility then checks the link, content and
                // size conditions.
                if (_isVideoRenderingStatisticsDisplayEnabled)
                {
                    createStatisticsLabel();
                    updateStatisticsLabelVisibility();
                }
                else
                {
                    // Disabling removes and disposes the label, so re-enabling creates a new one.
                    removeStatisticsLabel();
                }
            }
        }

        public bool IsDetectorVisualsRenderingDisabled { get; set; }

        public bool IsVideoFrozen { get; set; }

        public bool ShowTrackingParams { get; set; }

        public PrivacyVideoShowing AllowShowPrivacyVideo { get; set; }

        public bool ExportMaskingActive
        {
            get { return _exportMaskingActive; }
            set
            {
                if (_exportMaskingActive == value)
                {
                    return;
                }

                _exportMaskingActive = value;
                // The event is raised only when the value actually changes.
                CallHelper.Call(this, ExportMaskingActiveChanged);
            }
        }

        public IDictionary<string, ISet<uint>> UnmaskedTracks { get; set; }

        public IImageBox VideoBackgroundImage { get; private set; }

        public bool ShowLastFrame
        {
            get { return _lastFrameSaver.ShowLastFrame; }
            set { _lastFrameSaver.ShowLastFrame = value; }
        }

        public ICollection<IDetectorTrackingObject> DetectorTrackingResult
        {
            // Requires VideoData to be set, because it is dereferenced without a check.
            get { return VideoData.GetTrackingObjects(); }
        }

        public Size ActualVideoSourceSize
        {
            // While no content arrives and a saved frame can be shown, this reports that frame's
            // size, so aspect ratio matches the frame on screen.
            get { return (!IsContentReceived && _lastFrameSaver.CanShowLastFrame) ? _lastFrameSaver.LastFrameSize : _actualVideoSourceSize; }
        }

        public bool IsPanomorphUnsupported
        {
            get => Panomorph.IsPanomorphUnsupported;
            set
            {
                Panomorph.IsPanomorphUnsupported = value;
                // Uses the default hide=true when refreshing the status.
                UpdateVideoSourceStatus();
            }
        }

        public IVideoFrameDrawingArea DrawingArea
        {
            get { return _drawingAreaProxy; }
            // Replaces the area inside the proxy, so code holding DrawingArea keeps a valid
            // reference.
            set { _drawingAreaProxy.SetVideoFrameDrawingArea(value); }
        }

        public IVideoFrameDrawingArea OverlayTextDrawingArea { get; }

        public int RotationAngle
        {
            get
            {
                // Reports 0 without video data; the setter does nothing then, and the VideoData
                // setter later carries this value over.
                return _videoData?.RotationAngle ?? 0;
            }
            set
            {
                if (_videoData != null)
                {
                    _videoData.RotationAngle = value;
                }
            }
        }

        public void ReinitPanomorphSettings()
        {
            Panomorph.ReinitSettings();
        }

        public bool IsOverlayTextSizeChanged { get; set; }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // The renderer draws the video before the base widget drawing runs.
            Renderer.Draw(this);
            base.OnDraw(graphics, selector);
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            // Marks the event as trapped before the base handling.
            e.Trapped = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            base.OnMouseUp(e);
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            // Animation runs only while the frame is visible.
            IsAnimationActive = IsVisible;
        }

        protected override void OnSkinApplied()
        {
            // The status takes the new style before it is refreshed, and the background image is
            // reloaded from the same style.
            _status.ApplyStyle(Style);
            UpdateVideoSourceStatus(true);
            setBackgroundImage();
            base.OnSkinApplied();
        }

        protected override void OnNcDraw(IGraphics graphics)
        {
            base.OnNcDraw(graphics);
            
            // Non-client drawing by the renderer happens only for a linked source that has live
            // content or a saved last frame to show.
            if (!_isVideoSourceLinked)
            {
                return;
            }

            if (_isContentReceived || ShowLastFrame)
            {
                Renderer.DrawNc(this);
            }
        }

        protected override void OnClientSizeChanged()
        {
            base.OnClientSizeChanged();
            // A resize can cross the 250x220 threshold used for the statistics label.
            updateStatisticsLabelVisibility();
        }

        /// <summary>
        /// Virtual and called from the constructor to build the initial drawing area around the
        /// digital zoom presenter.
        /// </summary>
        public virtual IVideoFrameDrawingArea CreateDefaultDrawingArea()
        {
            return new DigitalZoomVideoFrameDrawingArea(this, DigitalZoomPresenter);
        }

        public void TryToRestoreLastFrame()
        {
            _lastFrameSaver.TryToRestoreLastFrame();
        }

        public void ResetLastFrame()
        {
            // Hides the saved frame before clearing it.
            _lastFrameSaver.ShowLastFrame = false;
            _lastFrameSaver.ResetLastFrame();
        }

        public void RememberLastFrame()
        {
            _lastFrameSaver.RememberLastFrame();
        }

        public void ProcessContentUpdate()
        {
            // The first call after a gap flips IsContentReceived and refreshes the status; every
            // call invalidates and raises ContentUpdated.
            IsContentReceived = true;
            Invalidate();
            CallHelper.Call(this, ContentUpdated);
        }

        public override void Dispose()
        {
            // Repeated calls return here, so teardown runs once.
            if (IsDisposed)
            {
                return;
            }

            IsAnimationActive = false;

            // Detaches from the video data before the owned parts are disposed.
            if (_videoData != null)
            {
                unsubscribeFromVideoData();
            }

            // Cancels a pending delayed archive update so it cannot fire after disposal.
            _updateArchiveRecordStatusToken?.Dispose();
            removeStatisticsLabel();
            Panomorph.Dispose();
            ClientSizeChanged -= videoFrame_ClientSizeChanged;
            OverlayTextDrawingArea.OffsetChanged -= overlayTextDrawingArea_OffsetChanged;
            _drawingAreaProxy.Dispose();
            _status.Dispose();
            _lastFrameSaver.Dispose();
            _animationZoomStrategy.Dispose();
            _digitalZoomPresenter.Dispose();
            base.Dispose();
        }

        public Bitmap GetFrozenOrCurrentImage()
        {
            return Renderer.GetFrozenOrCurrentImage(this);
        }

        public Bitmap GetCurrentImage()
        {
            // Returns null when there is no video data or no current texture.
            return VideoData?.CurrentTexture?.GetTextureImage();
        }

        public void RecalculateOverlayTextRectangles()
        {
            // Each relative rectangle is converted through the overlay drawing area's zoom;
            // without overlay settings the map becomes empty.
            OverlayTextRectangles = OverlayTextSettings?.Rectangles.ToDictionary(r => r.Key, r => OverlayTextDrawingArea.GetZoomedRectForRelativeRect(r.Value)) 
                                    ?? new Dictionary<string, Rectangle>();
        }

        #region Status

        private void onContentReceivedChanged()
        {
            CallHelper.Call(this, ContentReceivedChanged);
        }

        public event EventHandler ContentUpdated;

        #endregion      

        #region Video Rendering Statistics

        private void updateStatisticsLabelVisibility()
        {
            if (_statisticsLabel == null)
            {
                return;
            }

            // The label is shown only if statistics are enabled, the source is linked and content
            // is arriving, and the frame exceeds 250 by 220. For example, a 300x200 frame keeps it
            // hidden.
            bool isVisible = _isVideoRenderingStatisticsDisplayEnabled && _isVideoSourceLinked && _isContentReceived;
            bool hasEnoughSpace = (Width > 250) && (Height > 220);
            if (isVisible && hasEnoughSpace)
            {
                _statisticsLabel.IsVisible = true;
                // Removing before adding keeps a single handler however often this runs.
                _videoData.VideoRenderingStatistics.ValueChanged -= videoData_VideoRenderingStatisticsChanged;
                _videoData.VideoRenderingStatistics.ValueChanged += videoData_VideoRenderingStatisticsChanged;
                updateVideoRenderingStatisticsDisplay(_videoData.VideoRenderingStatistics.Value);
            }
            else
            {
                // Detaching while hidden stops statistics updates until the label becomes visible
                // again.
                _videoData.VideoRenderingStatistics.ValueChanged -= videoData_VideoRenderingStatisticsChanged;
                _statisticsLabel.IsVisible = false;
            }
        }

        #endregion

        /// <summary>
        /// Panomorph counts only when settings exist, the mode is allowed and a dewarp object is
        /// present.
        /// </summary>
        private bool hasPanomorph => Panomorph.PanomorphSettings != null && Panomorph.IsPanomorphModeAllowed && Panomorph.PanomorphWrapper.Dewarp != null;

        private void cameraAdapter_OverlayTextSettingsChanged(object sender, EventArgs e)
        {
            // Textures are dropped on the UI thread, so the renderer rebuilds them from the new
            // overlay settings.
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                Renderer.DropOverlayTextures();
            });
        }


        private void videoData_Updated(object sender, EventArgs e)
        {
            // Does nothing unless detector parameters are shown and the camera adapter exists and
            // is not empty.
            if (!_videoData.ShowDetectorsParams || (_videoData.CameraAdapter?.IsEmpty ?? true))
            {
                return;
            }
            // Subscribes to live detector events again when live mode is active but no
            // subscription is on.
            if (_videoData.InLiveMode && !_liveTrackingEventsOn)
            {
                UpdateTracking(_tracks, _showTrackingObjects);
            }
        }

        #region Private methods

        private void initializeFlags()
        {
            IsFocusable = false;
            ClippingState = true;
        }

        private void initializeBackgroundImage(IGraphicControlsFactory factory)
        {
            VideoBackgroundImage = factory.CreateImageBox(string.Empty);
            VideoBackgroundImage.SkinApplied += backgroundImage_SkinApplied;
            VideoBackgroundImage.Name = BACKGROUND_IMAGE_NAME;
            Controls.Add(VideoBackgroundImage);
            VideoBackgroundImage.IsVisible = false;
            SetBackgroundConstraint();
        }

        protected void SetBackgroundConstraint()
        {
            // Offsets of 0 on all four edges make the background image fill the frame.
            _layoutManager.SetConstraint(Edge.Top, VideoBackgroundImage, 0, Edge.Top, this);
            _layoutManager.SetConstraint(Edge.Bottom, VideoBackgroundImage, 0, Edge.Bottom, this);
            _layoutManager.SetConstraint(Edge.Left, VideoBackgroundImage, 0, Edge.Left, this);
            _layoutManager.SetConstraint(Edge.Right, VideoBackgroundImage, 0, Edge.Right, this);
        }

        internal void UpdateVideoSourceStatus(bool hide = true)
        {
            // Both the status update and the label visibility check run on the UI thread, in that
            // order.
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                _status?.Update(hide);
                updateStatisticsLabelVisibility();
            });
        }

        /// <summary>
        /// Mirrors the subscriptions made in the VideoData setter, plus the statistics handler and
        /// the detector subscription.
        /// </summary>
        private void unsubscribeFromVideoData()
        {
            disableTrackingSubscription();
            _videoData.Updated -= videoData_Updated;
            if (_videoData.VideoRenderingStatistics != null)
            {
                _videoData.VideoRenderingStatistics.ValueChanged -= videoData_VideoRenderingStatisticsChanged;
            }
            _videoData.ActualVideoSourceSizeChanged -= videoData_ActualVideoSourceSizeChanged;
            if (_videoData.CameraAdapter != null)
            {
                _videoData.CameraAdapter.OverlayTextSettingsChanged -= cameraAdapter_OverlayTextSettingsChanged;
            }
        }

        private void backgroundImage_SkinApplied(object sender, EventArgs e)
        {
            setBackgroundImage();
        }

        private void setBackgroundImage()
        {
            if (Style != null)
            {
                // The alarm background is zoomed, and the normal logo is centered.
                VideoBackgroundImage.Image = _isJustAlarmedBackground ? Style.LogoJustAlarmedBackground : Style.LogoBackground;
                VideoBackgroundImage.ImageLayout = _isJustAlarmedBackground ? ImageLayoutType.Zoom : ImageLayoutType.Center;
                VideoBackgroundImage.AutoSize = false;
            }
        }

        public void SetJustAlarmedBackgroundImage(bool alarmed = false)
        {
            _isJustAlarmedBackground = alarmed;
            setBackgroundImage();
        }

        public void SetHoveredBackgroundImage(bool hovered)
        {
            // While the alarm background is set, hovering does not change the image.
            if (_isJustAlarmedBackground)
            {
                return;
            }

            if (Style != null)
            {
                VideoBackgroundImage.Image = hovered ? Style.HoveredBackground : Style.LogoBackground;
                VideoBackgroundImage.ImageLayout = hovered ? ImageLayoutType.Zoom : ImageLayoutType.Center;
                VideoBackgroundImage.AutoSize = false;
            }
        }

        private void removeStatisticsLabel()
        {
            if (_statisticsLabel == null)
            {
                return;
            }

            // Detaches the statistics handler, removes the label from the controls and the layout,
            // and disposes it; clearing the field lets createStatisticsLabel build a new one.
            _videoData.VideoRenderingStatistics.ValueChanged -= videoData_VideoRenderingStatisticsChanged;
            Controls.Remove(_statisticsLabel);
            _layoutManager.RemoveLayoutControl(_statisticsLabel);
            _statisticsLabel.Dispose();
            _statisticsLabel = null;
        }

        private void createStatisticsLabel()
        {
            // Returns early if a label already exists.
            if (_statisticsLabel != null)
            {
                return;
            }

            _statisticsLabel = _controlFactory.CreateLabel(STATISTICS_LABEL_SKIN_ID);
            _statisticsLabel.IsVisible = false;
            _statisticsLabel.Layer = LayerFactory.GetVideoElementsLayer();

            // Anchors the label to the frame's top-right corner using the offsets given in these
            // constraints.
            _layoutManager.SetConstraint(Edge.Right, _statisticsLabel, -21, Edge.Right, this);
            _layoutManager.SetConstraint(Edge.Top, _statisticsLabel, -1, Edge.Top, this);

            Controls.Add(_statisticsLabel);
        }

        private void updateVideoRenderingStatisticsDisplay(VideoRenderingStatistics statistics)
        {
            // Updates only a visible concrete Label; other label types are left as they are.
            if (_statisticsLabel is not Label.Label statisticsLabel || !statisticsLabel.IsVisible)
            {
                return;
            }

            var buffer = new global::System.Text.StringBuilder();
            // Builds three lines: client/server FPS, bitrate, and client/server frame size. With
            // "##0.0", 24.96 prints as "25.0" and 5 as "5.0".
            buffer.AppendFormat("{0}: {1:##0.0} / {2:##0.0}", StringResources.VideoFrame_ClientServerFPS, statistics.ClientFps, statistics.ServerFps).AppendLine();
            buffer.AppendFormat("{0}", StringResources.VideoFrame_BitrateFormat(statistics.Bitrate)).AppendLine();
            buffer.AppendFormat("{0}: {1}x{2} / {3}x{4}", StringResources.VideoFrame_ClientServerFrameSize, statistics.ClientFrameSize.Width, statistics.ClientFrameSize.Height,
                                statistics.ServerFrameSize.Width, statistics.ServerFrameSize.Height);
            var label = buffer.ToString();
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                // ConstantSize is true when the new text is no longer than the current one, e.g.
                // 118 characters replacing 120.
                statisticsLabel.ConstantSize = label.Length <= statisticsLabel.Text.Length;
                statisticsLabel.Text = buffer.ToString();
            });
        }

        private void videoData_VideoRenderingStatisticsChanged(object sender, EventArgs e)
        {
            // Reads the current statistics value each time the statistics value changes.
            updateVideoRenderingStatisticsDisplay(_videoData.VideoRenderingStatistics.Value);
        }

        private void onVideoSourceSizeChanged(Size newSize)
        {
            // VideoSourceSizeChanged is raised only when the size actually differs.
            if (newSize == _actualVideoSourceSize)
            {
                return;
            }

            _actualVideoSourceSize = newSize;
            CallHelper.Call(this, VideoSourceSizeChanged);
        }

        private void videoData_ActualVideoSourceSizeChanged(object sender, DataEventArgs<Size> e)
        {
            onVideoSourceSizeChanged(e.Data);
        }

        private void panomorph_SettingsChanged(object sender, EventArgs e)
        {
            // Panomorph settings change the aspect ratio and required size, so size listeners are
            // notified without any source size change.
            CallHelper.Call(this, VideoSourceSizeChanged);
        }
        #endregion

        private void videoFrame_ClientSizeChanged(object sender, EventArgs e)
        {
            IsOverlayTextSizeChanged = true;
        }

        private void overlayTextDrawingArea_OffsetChanged(object sender, EventArgs e)
        {
            IsOverlayTextSizeChanged = true;
        }

        private void disableTrackingSubscription()
        {
            // Clears the live flag first, then disposes any existing subscription.
            _liveTrackingEventsOn = false;
            if (_detectorEventSubscription != null)
            {
                _detectorEventSubscription.Dispose();
            }
        }
        private void processDetectorEvent(DetectorEvent detectorEvent)
        {
            // Exceptions are logged rather than thrown back to the detector event source.
            try
            {
                DetectorEventArgs args = detectorEvent.ToDetectorEventArgs();
                // Events that produce no arguments are ignored.
                if (args == null)
                {
                    return;
                }
                _videoData.UpdateTrackingData(args);
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(processDetectorEvent));
            }
        }


        public override HelpText HelpText
        {
            get
            {
                // Adds the frame's state flags and the help text of each tracked object to the
                // base help text; DetectorTrackingResult needs VideoData to be set.
                HelpText helpText = base.HelpText;
                helpText.AddValue(nameof(IsVideoSourceLinked), IsVideoSourceLinked, false);
                helpText.AddValue(nameof(IsContentReceived), IsContentReceived, false);
                helpText.AddValue(nameof(IsConnectionBroken), IsConnectionBroken, false);
                helpText.AddValue(nameof(ReplicationProgress), ReplicationProgress, false);
                helpText.AddValue(nameof(IsActivated), IsActivated, false);
                helpText.AddValue(nameof(IsArchiveRecordAbsent), IsArchiveRecordAbsent, false);
                helpText.AddValue(nameof(ShowVideoMetadata), ShowVideoMetadata, false);
                helpText.AddValue(nameof(IsVideoFrozen), IsVideoFrozen, false);
                helpText.AddValue(nameof(ShowTrackingObjects), ShowTrackingObjects, false);
                helpText.AddValue(nameof(ShowTrackingParams), ShowTrackingParams, false);
                helpText.AddValue(nameof(ShowLastFrame), ShowLastFrame, false);
                helpText.AddValue(nameof(DetectorTrackingResult), DetectorTrackingResult.Select(obj => obj.HelpText), false);
                return helpText;
            }
        }
    }
}
