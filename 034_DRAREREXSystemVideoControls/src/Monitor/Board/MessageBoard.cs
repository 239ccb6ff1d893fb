/*
 * A monitor board that, depending on the rules in its parameters, shows either a text message with
 * an optional comment box, image and rule buttons, or video from a camera. SetBoardParams sets the
 * mode flags and builds the static controls. SetCameraParams, SetZoomRect and OnVisibleChanged
 * pass a camera to applyCameraParams, which releases any previous viewport, registers a new source
 * with the model and connects it to a live display stream or, for alerts, to archive footage
 * around the alert time. Size-change and content-received events end in updateVideoFrameSize,
 * which sizes the frame and places it through the spring layout. For listed-face alerts the board
 * also shows the stored face picture, a face crop from the current frame and a score button above
 * the video.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL;
using DRAREREX.System.Video.OpenGL.Archive;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;
using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
using TextBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TextBox;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    /// <summary>
    /// Board that raises ButtonClicked for the score button and for every rule button, passing the
    /// clicked button as sender.
    /// </summary>
    public class MessageBoard : BaseBoard, IMessageBoard
    {
        #region Private fields

        /// <summary>
        /// Operator comment box, exposed through Comment; SetBoardParams shows it only when the
        /// rules need a comment and no camera mode is on.
        /// </summary>
        private readonly TextBox _comment;
        private readonly IVideoFrame _videoFrame;
        /// <summary>
        /// Id returned by the model's RegisterSource; 0 means no source is registered, and a value
        /// above 0 makes applyCameraParams tear the old one down first.
        /// </summary>
        private int _viewPortId;
        /// <summary>
        /// Last camera accepted by SetCameraParams, kept so OnVisibleChanged can apply it again.
        /// </summary>
        private ICameraAdapter _linkedCameraAdapter;
        private IAlert _alert;
        private readonly IVideoMonitorModelProxy _model;
        /// <summary>
        /// Created on the first alert-mode connection and reused after that.
        /// </summary>
        private ArchiveIteratorAdapter _archiveIteratorAdapter;
        /// <summary>
        /// Message text from the rules, shown on its own or after the event description.
        /// </summary>
        private string _messageText;
        /// <summary>
        /// Wraps the frame's original renderer and is installed in its place, so stitched zoom
        /// drawing goes through it.
        /// </summary>
        private readonly IStitchedVideoAreaZoomRenderer _stitchedVideoAreaZoomRenderer;
        private IVideoStitching _videoStitching;
        /// <summary>
        /// Zoom rectangle in fractions of the frame (0..1), as the centre math in
        /// getVideoFrameSizeAndOffset assumes; null means no zoom.
        /// </summary>
        private RectangleF? _zoomRect;
        private readonly Label _message = new Label((string)null);
        /// <summary>
        /// Picture from the rules, either stretched over the board or centred at its own size.
        /// </summary>
        private readonly UniversalWidget _image = new UniversalWidget();
        /// <summary>
        /// Holds the recognizer's stored face picture for listed-face alerts; it starts as a plain
        /// colour fill.
        /// </summary>
        private readonly UniversalWidget _image1 = new UniversalWidget();
        /// <summary>
        /// Holds the face crop cut from the current video frame in
        /// videoFrame_IsContentReceivedChanged.
        /// </summary>
        private readonly UniversalWidget _image2 = new UniversalWidget();
        /// <summary>
        /// Shows the event title with the match percentage; the layout keeps it directly under
        /// _image1.
        /// </summary>
        private readonly Button _score = new Button("Button.Color.redBTN", false, false, false, true);
        /// <summary>
        /// Picks the first or second alternative camera when the board is in a related mode.
        /// </summary>
        private bool _useFirstAlternativeView = true;
        private readonly SpringLayout _layout = new SpringLayout();
        /// <summary>
        /// Rule buttons arranged by column; their height is taken off the preview area.
        /// </summary>
        private readonly MessageBoardButtons _buttons = new MessageBoardButtons();

        #endregion // Private fields

        #region IMessageBoard

        public bool IsShowLastEvent { get; private set; }

        public bool IsShowEvents { get; private set; }

        public bool IsCommentRequired { get; private set; }

        public string Comment
        {
            get
            {
                return _comment.Text;
            }

            set
            {
                _comment.Text = value;
            }
        }

        public ISystemEvent Event { get; set; }

        public DateTime EventTime { get; set; }

        /// <summary>
        /// Set by SetBoardParams whenever any of the four camera modes is on; applyCameraParams
        /// does nothing without it.
        /// </summary>
        public bool IsActiveCameraMode { get; private set; }

        public bool IsAlertCameraMode { get; private set; }

        public bool IsRelatedCameraMode { get; set; }

        public bool IsRelatedToLinkedCameraMode { get; private set; }

        public IMessageBoardParams BoardParams { get; private set; }

        /// <summary>
        /// Handlers can read the clicked rule button's Tag to get its MessageBoardButtonParams.
        /// </summary>
        public event EventHandler ButtonClicked;

        #endregion //IMessageBoard

        #region Constructor

        /// <summary>
        /// Builds every child control once; the video frame, face pictures and score start hidden
        /// until there is content to show.
        /// </summary>
        public MessageBoard(IVideoMonitorModelProxy model, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) :
            base(renderer, factory)
        {
            _model = model;

            // Hidden until SetBoardParams decides whether a comment is needed.
            _comment = new TextBox(true, true) { IsVisible = false };
            Controls.Add(_comment);

            // Video frame
            _videoFrame = factory.CreateVideoFrame("{ABC6BB22-963F-4eb4-BFA0-2D81FFDD73F0}", null, null);

            // The zoom renderer is built from the frame's current renderer and only then replaces
            // it, so these two lines must stay in this order.
            _stitchedVideoAreaZoomRenderer = factory.CreateStitchedVideoAreaZoomRenderer(_videoFrame.Renderer);
            _videoFrame.Renderer = _stitchedVideoAreaZoomRenderer;

            _videoFrame.Panomorph.IsPanomorphModeAllowed = false;
            // A content-received change triggers the face crop and a new size for the frame.
            _videoFrame.ContentReceivedChanged += videoFrame_IsContentReceivedChanged;

            // Privacy video is shown only if the user has that feature access in the main domain.
            _videoFrame.AllowShowPrivacyVideo = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.PrivacyVideoAccess) ? PrivacyVideoShowing.Allow : PrivacyVideoShowing.NotAllow;
            Controls.Add(_videoFrame);

            _message.MultiLine = true;
            Controls.Add(_message);

            // Placeholder fills until real bitmaps replace them.
            _image1.BackgroundImage = new WidgetColorImage(Color.DarkSlateGray);
            _image2.BackgroundImage = new WidgetColorImage(Color.SlateGray);
            Controls.Add(_image1);
            Controls.Add(_image2);
            Controls.Add(_score);
            _score.Click += (o, e) => CallHelper.Call(ButtonClicked, o);

            // Message spans the board width with 10 px margins, anchored at the top.
            _layout.SetConstraint(Edge.Left, _message, 10, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _message, -10, Edge.Right, this);
            _layout.SetConstraint(Edge.Top, _message, 10, Edge.Top, this);

            // Comment box fills the space between the message and the button strip.
            _layout.SetConstraint(Edge.Left, _comment, 10, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _comment, -10, Edge.Right, this);
            _layout.SetConstraint(Edge.Top, _comment, 10, Edge.Bottom, _message);
            _layout.SetConstraint(Edge.Bottom, _comment, -10, Edge.Top, _buttons);

            // Score spans the board with 2 px margins, directly below the stored face picture.
            _layout.SetConstraint(Edge.Top, _score, 0, Edge.Bottom, _image1);
            _layout.SetConstraint(Edge.Left, _score, 2, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _score, -2, Edge.Right, this);

            // First centring of the frame; setVideoFrameConstraints and
            // updateVideoFrameSizeForDetectedFace later replace these constraints.
            _layout.SetConstraint(Edge.VerticalCenter, _videoFrame, 0, Edge.VerticalCenter, this);
            _layout.SetConstraint(Edge.HorizontalCenter, _videoFrame, 0, Edge.HorizontalCenter, this);

            Controls.Add(_buttons);
            // Button strip is pinned to the bottom edge and stretched across the board.
            _layout.SetConstraint(Edge.Left, _buttons, 10, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _buttons, -10, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, _buttons, 0, Edge.Bottom, this);

            Controls.Add(_image);
            _layout.SetConstraint(Edge.VerticalCenter, _image, 0, Edge.VerticalCenter, this);
            _layout.SetConstraint(Edge.HorizontalCenter, _image, 0, Edge.HorizontalCenter, this);

            Layout = _layout;
            _image.IsVisible = false;
            _score.IsVisible = _image1.IsVisible = _image2.IsVisible = _videoFrame.IsVisible = false;

            Padding = new Padding(2);
        }

        #endregion // Constructor

        #region Destructor

        /// <summary>
        /// After the base disposal, applyCameraParams(null) tears down any registered viewport in
        /// camera mode and, with no camera, registers nothing new.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            applyCameraParams(null);
            _archiveIteratorAdapter = null;
        }

        #endregion // Destructor

        #region Public methods

        /// <summary>
        /// Returns early when both the camera and the alert are the same as last time, so changing
        /// only useFirstAlternativeView has no effect. Before SetBoardParams turns on a camera mode
        /// the call is ignored and nothing is stored.
        /// </summary>
        public void SetCameraParams(ICameraAdapter cameraAdapter, bool useFirstAlternativeView = true, IAlert alert = null)
        {
            if (_linkedCameraAdapter == cameraAdapter && _alert == alert)
            {
                return;
            }
            
            if (IsActiveCameraMode || IsRelatedCameraMode || IsAlertCameraMode || IsRelatedToLinkedCameraMode)
            {
                _linkedCameraAdapter = cameraAdapter;
                _alert = alert;
                _useFirstAlternativeView = useFirstAlternativeView;

                applyCameraParams(cameraAdapter, useFirstAlternativeView, alert);
            }
        }

        /// <summary>
        /// Установка зума в камеру
        /// </summary>
        public void SetZoomRect(ICameraAdapter cameraAdapter, RectangleF rect, IVideoStitching videoStitching,
            IAlert alert = null)
        {
            // Stored before the camera is applied, so any frame sizing done during
            // applyCameraParams already uses the zoom.
            _zoomRect = rect;

            // The camera goes first: a change of camera tears down the board's stitching, so the
            // new stitching is set only after it.
            SetCameraParams(cameraAdapter, true, alert);

            // Unhooks the previous stitching container so it no longer triggers repaints of this
            // frame.
            if (_videoStitching != null)
            {
                _videoStitching.Container.ContentUpdated -= container_ContentUpdated;
            }

            _videoStitching = videoStitching;

            if (_videoStitching != null)
            {
                _videoStitching.Container.ContentUpdated += container_ContentUpdated;
            }

            // With no camera video data, the title can fall back to the stitching's camera name.
            setBoardTitle();

            _stitchedVideoAreaZoomRenderer.SetVideoStitching(videoStitching);
            updateVideoFrameSize();
        }

        /// <summary>
        /// Repaints the frame whenever the stitched container's content changes.
        /// </summary>
        private void container_ContentUpdated(object sender, EventArgs e)
        {
            _videoFrame.ProcessContentUpdate();
        }

        /// <summary>
        /// Установка подписок, закрытие соединений
        /// </summary>
        private void applyCameraParams(ICameraAdapter cameraAdapter, bool useFirstAlternativeView = true, IAlert alert = null)
        {
            // Covers every camera mode, because SetBoardParams sets IsActiveCameraMode whenever
            // any camera flag is on.
            if (!IsActiveCameraMode)
            {
                return;
            }

            // Teardown of the current source: model subscription, viewport connection and source,
            // camera and video-data handlers, frame flags and stitching are all released before
            // anything new is registered.
            if (_viewPortId > 0)
            {
                if (_model?.Model != null)
                {
                    _model.Model.ViewportUpdated -= model_ViewportUpdated;
                    _model.Model.DisconnectViewport(_viewPortId, true);
                    _model.Model.RemoveSource(_viewPortId, true);
                }

                _videoFrame.VideoData.CameraAdapter.ComponentChanged -= cameraAdapter_ComponentChanged;
                _videoFrame.VideoData.CameraAdapter.IsConnectionBrokenChanged -= cameraAdapter_IsConnectionBrokenChanged;
                _videoFrame.VideoData.ActualVideoSourceSizeChanged -= videoData_VideoSizeChanged;
                _videoFrame.IsVideoSourceLinked = false;
                _videoFrame.IsContentReceived = false;
                _videoFrame.ShowVideoMetadata = false;
                _stitchedVideoAreaZoomRenderer.SetVideoStitching(null);

                if (_videoStitching != null)
                {
                    _videoStitching.Container.ContentUpdated -= container_ContentUpdated;
                    _videoStitching = null;
                }

                _viewPortId = 0;
            }

            var businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            // In the related modes the given camera only points the way: it is swapped for its
            // first or second alternative camera, looked up by name, and an empty name leaves no
            // camera.
            if ((IsRelatedCameraMode) || (IsRelatedToLinkedCameraMode))
            {
                if ((cameraAdapter != null) && (cameraAdapter.Domain != null))
                {
                    var cameraName = useFirstAlternativeView
                        ? cameraAdapter.AlternativeCameras.AlternativeCameraName
                        : cameraAdapter.AlternativeCameras.SecondAlternativeCameraName;
                    cameraAdapter = cameraName.IsNullOrEmpty() ? null : businessLayerProvider.GetCameraAdapter(cameraName);
                }
            }

            // With no camera, or in alert mode without a zone or an alert, the board only updates
            // its title and shows no video.
            if (cameraAdapter == null || (IsAlertCameraMode && (cameraAdapter.Zone == null || alert == null)))
            {
                setBoardTitle();
                return;
            }

            // Установка подписок

            _viewPortId = _model.Model.RegisterSource(cameraAdapter, Size.Empty, out IVideoData videoData, true);
            // RegisterSource is called with Size.Empty and hands back the video data, which
            // becomes the frame's data; content counts as not received until the stream delivers.
            _videoFrame.VideoData = videoData;
            _videoFrame.IsVideoSourceLinked = true;
            _videoFrame.IsContentReceived = false;
            _videoFrame.IsVisible = true;

            setBoardTitle();

            // Получение видеопотоков

            if (IsAlertCameraMode)
            {
                // Alert mode plays archive footage from the archives that were recording this
                // camera for the alert; with none found it logs and returns before the handlers at
                // the end are attached.
                var alertArchiveDataSources = AlertProxy.GetWritingArchives(cameraAdapter, alert);
                if (alertArchiveDataSources == null)
                {
                    Log.Error($"applyCameraParams - can't find archive for camera {cameraAdapter.Name}");
                    return;
                }

                if (_archiveIteratorAdapter == null)
                {
                    _archiveIteratorAdapter = new ArchiveIteratorAdapter(_model.Model);
                }

                // Default window is one second either side of the alert, e.g. raised at 12:00:05
                // gives 12:00:04 to 12:00:06. For listed-face alerts with an image,
                // setDetectedFaceInfo replaces it.
                var range = new Framework.Utility.TimeRange(alert.RaisedAt - new TimeSpan(0, 0, 0, 1),
                    alert.RaisedAt + new TimeSpan(0, 0, 0, 1));
                var detecorEvent = alert.DetectorEvent;
                if ((detecorEvent != null) && (detecorEvent.Type == DetectorType.ListedFaceDetected) &&
                    detecorEvent.Details.Any())
                {
                    setDetectedFaceInfo(cameraAdapter, alert, ref range);
                }

                // Connects the viewport to the archives with no VMDA sources, seeks forward to the
                // window start and sets a fixed play speed.
                _archiveIteratorAdapter.ConnectViewportToSingleArchive(_viewPortId, alertArchiveDataSources, new IVmdaSource[] { }, "");
                _archiveIteratorAdapter.ChangeArchivePosition(_viewPortId, range.Begin, SeekPosition.SyncForward, false);
                _archiveIteratorAdapter.ChangeArchivePlaySpeed(_viewPortId, new PlaySpeed(1, 2u), false);
                // Turns on metadata display and fills it with the detector data for this alert.
                _videoFrame.ShowVideoMetadata = true;
                DetectorMetadataBuilder.ExecuteFillInDetectorAlertMetadata(_videoFrame.VideoData.Metadata, cameraAdapter, alert);

                updateVideoFrameSize();
            }
            else if (_model.Model.ConnectToDisplayStream(_viewPortId, getPreviewSize(), CameraStreamResolution.Large, true) != null)
            {
                // Live mode: the frame is resized only when the display stream at preview size and
                // large resolution was connected.
                updateVideoFrameSize();
            }

            // Attached whenever a source was registered, whether or not the live stream connected,
            // so the teardown above always has handlers to detach.
            _videoFrame.VideoData.ActualVideoSourceSizeChanged += videoData_VideoSizeChanged;
            _videoFrame.VideoData.CameraAdapter.IsConnectionBrokenChanged += cameraAdapter_IsConnectionBrokenChanged;
            _videoFrame.VideoData.CameraAdapter.ComponentChanged += cameraAdapter_ComponentChanged;
            _model.Model.ViewportUpdated += model_ViewportUpdated;
        }

        /// <summary>
        /// A name from the board params wins. Otherwise the camera's display id and name are used,
        /// then the stitching camera name, then the "video not selected" text.
        /// </summary>
        private void setBoardTitle()
        {
            if (string.IsNullOrEmpty(BoardParams.Name))
            {
                var cameraAdapter = _videoFrame.VideoData?.CameraAdapter;
                var name = string.Empty;

                if (cameraAdapter != null)
                {
                    name = cameraAdapter.DisplayIdWithName;
                }
                else if (_videoStitching != null)
                {
                    name = _videoStitching.CameraName;
                }

                BoardTitle = string.IsNullOrEmpty(name)
                    ? StringResources.MessageBoard_VideoNotSelected
                    : name;
            }
            else
            {
                BoardTitle = BoardParams.Name;
            }
        }

        /// <summary>
        /// Loads the recognizer's stored image of the listed face into _image1, moves the preview
        /// window to the face's appearance time and sets the score text.
        /// </summary>
        private void setDetectedFaceInfo(ICameraAdapter cameraAdapter, IAlert alert, ref Framework.Utility.TimeRange previewTimeRange)
        {
            // Nothing changes when the event has no listed-face info or the camera's root has no
            // recognizer service.
            if (!alert.DetectorEvent.GetListedFaceDetectedInfoIfPresent(out var listedItemDetectedInfo) || cameraAdapter.Root.RecognizerService == null)
            {
                return;
            }

            var info = cameraAdapter.Root.RecognizerService.GetFaceWithImage(cameraAdapter.NodeName, listedItemDetectedInfo.ListedId);
            var bytes = info?.DataImages?.Images_.FirstOrDefault()?.Raw.ToByteArray();

            // Without image bytes the ±1 s window and the placeholder fill stay as they are.
            if (bytes == null || bytes.Length == 0)
            {
                return;
            }

            using (var ms = new MemoryStream(bytes))
            using (var image = Image.FromStream(ms))
            {
                // The previous background is disposed before the new bitmap takes its place. The
                // new window starts at the appearance time and lasts 2 s. A score of 0.873 is cast
                // to int after ×100 and shows as 87%.
                var originBitmap = new Bitmap(image);
                ((IDisposable)_image1.BackgroundImage)?.Dispose();
                _image1.BackgroundImage = new WidgetBitmap(originBitmap, true);
                previewTimeRange = new Framework.Utility.TimeRange(
                    listedItemDetectedInfo.AppearanceLocalTime,
                    listedItemDetectedInfo.AppearanceLocalTime + TimeSpan.FromSeconds(2));
                _score.Text = $"{alert.DetectorEvent.GetEventTitle()} ({(int)(listedItemDetectedInfo.Score * 100)}%)";
            }
        }

        #endregion //Public methods

        #region Private methods

        /// <summary>
        /// The model reports every updated viewport id; only a match with this board's id repaints
        /// the frame, and the loop stops at the first match.
        /// </summary>
        private void model_ViewportUpdated(object sender, DataEventArgs<IEnumerable<int>> e)
        {
            foreach (var viewPortId in e.Data)
            {
                if (_viewPortId == viewPortId)
                {
                    _videoFrame.ProcessContentUpdate();
                    break;
                }
            }
        }

        /// <summary>
        /// Three cases. An initialized stitching sizes the frame from the whole client area and its
        /// aspect ratio. A registered viewport with a non-empty texture sizes it from the preview
        /// area and the texture aspect, using the face layout for listed-face alerts. Otherwise the
        /// frame and face widgets are hidden.
        /// </summary>
        private void updateVideoFrameSize()
        {
            var size = getPreviewSize();
            if ((_videoStitching != null) && (_videoStitching.IsInitialized))
            {
                _videoFrame.Size = getVideoFrameSizeAndOffset(base.ClientSize, _videoStitching.VideoAspectRatio, out var deltaX, out var deltaY);

                _videoFrame.IsVideoSourceLinked = true;
                _videoFrame.IsContentReceived = true;
                _videoFrame.IsVisible = true;
                _videoFrame.BackgroundColor = Color.CornflowerBlue;

                setVideoFrameConstraints(deltaX, deltaY);
            }
            else if ((_viewPortId > 0) && (_videoFrame.VideoData.Texture != null) && (!_videoFrame.VideoData.Texture.IsEmpty))
            {
                var aspect = VideoHelper.GetAspectRatio(_videoFrame.VideoData.Texture.VideoSourceSize);
                _videoFrame.Size = getVideoFrameSizeAndOffset(size, aspect, out var deltaX, out var deltaY);
                _videoFrame.IsVisible = true;
                if (_alert?.DetectorEvent != null && _alert.DetectorEvent.Type == DetectorType.ListedFaceDetected && _alert.DetectorEvent.Details.Any())
                {
                    updateVideoFrameSizeForDetectedFace(size);
                }
                else
                {
                    setVideoFrameConstraints(deltaX, deltaY);
                }
            }
            else
            {
                _videoFrame.Size = size;
                _score.Size = _image1.Size = _image2.Size = new Size(0, 0);
                _score.IsVisible = _image1.IsVisible = _image2.IsVisible = _videoFrame.IsVisible = false;
            }

            if (_viewPortId > 0)
            {
                // The model is always asked for the same fixed viewport size, whatever the board
                // size.
                _model.Model.ChangeViewportSize(_viewPortId, new Size(2048, 1556));
            }

            this.InvalidateLayout();
        }

        /// <summary>
        /// Client area minus the button strip, with height clamped at 0. For example, 400×300 with
        /// 60 px of buttons gives 400×240, and 350 px of buttons gives 400×0.
        /// </summary>
        private Size getPreviewSize()
        {
            return new Size(base.ClientSize.Width, Math.Max(0, base.ClientSize.Height - _buttons.Height));
        }

        /// <summary>
        /// Without zoom, the maximum size is fitted to the aspect. With zoom, the maximum size is
        /// first divided by the zoom's width and height, and the returned offsets move the zoom
        /// centre to the board centre. Zoom (0.5, 0.5, 0.5, 0.5) on 800×600 gives 1600×1200; if
        /// that size is kept, the centre 0.75 yields deltaX = -0.25×1600 = -400 and deltaY = -300.
        /// </summary>
        private Size getVideoFrameSizeAndOffset(Size maximumSize, float aspect, out int deltaX, out int deltaY)
        {
            deltaX = 0;
            deltaY = 0;
            Size size;

            if (_zoomRect == null)
            {
                size = VideoHelper.CorrectVideoSize(maximumSize, aspect);
            }
            else
            {
                RectangleF zoomRect = (RectangleF)_zoomRect;
                size = VideoHelper.CorrectVideoSize(new Size((int)(maximumSize.Width / zoomRect.Width), (int)(maximumSize.Height / zoomRect.Height)), aspect);
                deltaX = (int)((0.5f - (zoomRect.Right + zoomRect.Left) / 2f) * size.Width);
                deltaY = (int)((0.5f - (zoomRect.Bottom + zoomRect.Top) / 2f) * size.Height);
            }

            return size;
        }

        /// <summary>
        /// Normal video layout: face widgets are zeroed and hidden, and the frame is centred plus
        /// the zoom offsets.
        /// </summary>
        private void setVideoFrameConstraints(int deltaX, int deltaY)
        {
            _score.Size = _image1.Size = _image2.Size = new Size(0, 0);
            _image1.IsVisible = _image2.IsVisible = _score.IsVisible = false;
            // Clears the frame's earlier constraints so the new ones do not stack on the old.
            _layout.RemoveLayoutControl(_videoFrame);
            _layout.SetConstraint(Edge.HorizontalCenter, _videoFrame, deltaX, Edge.HorizontalCenter, this);
            // With buttons present the frame centre moves up by half their height, e.g. -15 for a
            // 30 px strip, centring it over the area above the buttons.
            var centeringOffsetY = _buttons.Controls.Count > 0
                ? -_buttons.Height / 2
                : 0;
            _layout.SetConstraint(Edge.VerticalCenter, _videoFrame, centeringOffsetY + deltaY, Edge.VerticalCenter, this);
        }

        /// <summary>
        /// Face layout: the stored and cropped faces sit side by side and meet at the centre of the
        /// preview width, the score sits under them, and the frame sits 1 px below the score. In a
        /// landscape preview the frame height is zeroed first, so the pictures get all remaining
        /// height.
        /// </summary>
        private void updateVideoFrameSizeForDetectedFace(Size size)
        {
            if (size.Width > size.Height)
            {
                _videoFrame.Size = new Size(0, 0);
            }

            // Picture height is the board height minus the frame, button strip and score heights.
            var height = Size.Height - _videoFrame.Height - _buttons.Height - _score.Height;
            double aspect = (float)_image1.BackgroundImage.CurrentImage[0, 0].Width / (float)_image1.BackgroundImage.CurrentImage[0, 0].Height;

            _image1.Size = new Size((int)(height * aspect), height);
            _image1.Location = new Point(size.Width / 2 - _image1.Width, 0);

            var rectangle = _alert.DetectorEvent.Details.First() as DetectorEventRectangle;
            var textureSize = (_videoFrame.VideoData.CurrentTexture).OriginalImageSize;
            // Crop aspect in pixels is the texture aspect times the face rectangle's width/height
            // in fractions. For example, 1920×1080 with a 0.1×0.2 rectangle gives 1.78×0.5 ≈ 0.89.
            aspect = (float)textureSize.Width / (float)textureSize.Height * (rectangle.Right - rectangle.Left) / (rectangle.Bottom - rectangle.Top);

            _image2.Size = new Size((int)(height * aspect), height);
            _image2.Location = new Point(size.Width / 2, 0);

            _score.IsVisible = _image1.IsVisible = _image2.IsVisible = true;

            _layout.RemoveLayoutControl(_videoFrame);
            _layout.SetConstraint(Edge.HorizontalCenter, _videoFrame, 0, Edge.HorizontalCenter, this);
            _layout.SetConstraint(Edge.Top, _videoFrame, 1, Edge.Bottom, _score);
        }

        /// <summary>
        /// Unless this is an alert with a listed face and content has arrived, this only resizes
        /// the frame. Otherwise it first cuts the face out of the current texture into _image2.
        /// </summary>
        private void videoFrame_IsContentReceivedChanged(object o, EventArgs e)
        {
            if (!IsAlertCameraMode || !_videoFrame.IsContentReceived || _alert?.DetectorEvent == null || _alert.DetectorEvent.Type != DetectorType.ListedFaceDetected || !_alert.DetectorEvent.Details.Any())
            {
                updateVideoFrameSize();
                return;
            }

            var rectangle = _alert.DetectorEvent.Details.First() as DetectorEventRectangle;
            using (var bitmap = _videoFrame.VideoData.CurrentTexture.GetTextureImage())
            {
                // Margin is 0.05 of the height vertically and 0.05×aspect horizontally. Left 0.4,
                // top 0.3, right 0.5, bottom 0.5 gives aspect 0.5 and a crop at (0.375W, 0.25H)
                // sized 0.125W × 0.25H.
                var aspect = (rectangle.Right - rectangle.Left) / (rectangle.Bottom - rectangle.Top);
                var rect = new Rectangle(
                    (int)(Math.Max(0, (rectangle.Left - 0.05 * aspect)) * bitmap.Width),
                    (int)(Math.Max(0, (rectangle.Top - 0.05)) * bitmap.Height),
                    (int)(Math.Min(1, (rectangle.Right - rectangle.Left + 0.05 * aspect)) * bitmap.Width),
                    (int)(Math.Min(1, (rectangle.Bottom - rectangle.Top + 0.05)) * bitmap.Height));
                ((IDisposable)_image2.BackgroundImage)?.Dispose();
                _image2.BackgroundImage = new WidgetBitmap(bitmap.Clone(rect, bitmap.PixelFormat), true);
            }

            updateVideoFrameSize();
        }

        /// <summary>
        /// Resizing only matters while video is shown; a hidden frame is sized again when content
        /// arrives.
        /// </summary>
        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            if (_videoFrame.IsVisible)
            {
                updateVideoFrameSize();
            }
        }

        private void videoData_VideoSizeChanged(object sender, EventArgs e)
        {
            updateVideoFrameSize();
        }

        /// <summary>
        /// Mirrors the camera's broken-connection state on the frame.
        /// </summary>
        private void cameraAdapter_IsConnectionBrokenChanged(object sender, EventArgs e)
        {
            if (sender is ICameraAdapter cameraAdapter)
            {
                _videoFrame.IsConnectionBroken = cameraAdapter.IsConnectionBroken;
            }
        }

        /// <summary>
        /// Sets the title to the camera's display id and name, even when the board params give a
        /// name.
        /// </summary>
        private void cameraAdapter_ComponentChanged(object sender, EventArgs e)
        {
            if (sender.TryCast<ICameraAdapter>(out var cameraAdapter))
            {
                BoardTitle = cameraAdapter.DisplayIdWithName;
            }
        }

        /// <summary>
        /// Установка описания события
        /// </summary>
        public void SetEventDescription(string eventDescription)
        {
            // Ignored unless the rules show events or the last event.
            if (!IsShowLastEvent && !IsShowEvents)
            {
                return;
            }

            // Text is "EventName: description", plus a blank line and "Message: text" when the
            // rules have a message.
            this._message.Text = String.IsNullOrEmpty(_messageText)
                ? StringResources.MacroRulesView_EventName + ": " + eventDescription
                : StringResources.MacroRulesView_EventName + ": " + eventDescription + "\n\n" + StringResources.MessageBoardEditor_Rules_Message + ": " + _messageText;
            this.InvalidateLayout();
        }

        public void SetBoardParams(IMessageBoardParams boardParams)
        {
            BoardParams = boardParams;
            // Any camera flag turns on camera mode, which hides the message and the comment box.
            IsActiveCameraMode = boardParams.Rules.IsActiveCameraMode || boardParams.Rules.IsAlertCameraMode || boardParams.Rules.IsRelatedCameraMode || boardParams.Rules.IsRelatedToLinkedCameraMode;
            IsAlertCameraMode = boardParams.Rules.IsAlertCameraMode;
            IsRelatedCameraMode = boardParams.Rules.IsRelatedCameraMode;
            IsRelatedToLinkedCameraMode = boardParams.Rules.IsRelatedToLinkedCameraMode;
            _messageText = boardParams.Rules.Message;

            _message.IsVisible = !IsActiveCameraMode;
            _comment.IsVisible = boardParams.Rules.IsCommentNeeded && !IsActiveCameraMode ;
            IsCommentRequired = boardParams.Rules.IsCommentRequired;
            IsShowLastEvent = boardParams.Rules.IsShowLastEvent;
            IsShowEvents = boardParams.Rules.IsShowEvents;

            // When the last event is not shown, the rules message is the whole text; otherwise
            // SetEventDescription fills it in.
            if (!IsShowLastEvent)
	        {
                _message.Text = _messageText;
	        }

            // Font and colour come from the rules, falling back to the theme header font and
            // white.
            _message.SetStyle(new TextStyle(new FontParams(BoardParams.Rules.TextFont == null ? DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles.Fonts.THEME_HEADER : new ThemeFont(BoardParams.Rules.TextFont), BoardParams.Rules.TextColor == Color.Empty ? Color.White : BoardParams.Rules.TextColor)));

            // Rule buttons are rebuilt from scratch on every call.
            _buttons.Clear();
            boardParams.Rules.Buttons.ForEach(createButton);

            if (boardParams.Rules.Image?.Image != null)
            {
                var bitmap = new Bitmap(boardParams.Rules.Image.Image);
                _image.BackgroundImage = new WidgetBitmap(bitmap, boardParams.Rules.Image.IsFit);

                _layout.RemoveLayoutControl(_image);
                // A fit image is stretched to 1 px inside the board; otherwise it is centred at
                // the bitmap's own size.
                if (boardParams.Rules.Image.IsFit)
                {
                    _layout.SetConstraint(Edge.Top, _image, 1, Edge.Top, this);
                    _layout.SetConstraint(Edge.Bottom, _image, -1, Edge.Bottom, this);
                    _layout.SetConstraint(Edge.Left, _image, 1, Edge.Left, this);
                    _layout.SetConstraint(Edge.Right, _image, -1, Edge.Right, this);
                }
                else
                {
                    _layout.SetConstraint(Edge.VerticalCenter, _image, 0, Edge.VerticalCenter, this);
                    _layout.SetConstraint(Edge.HorizontalCenter, _image, 0, Edge.HorizontalCenter, this);
                    _image.Size = bitmap.Size;
                }
                _image.IsVisible = true;
            }

            // When a comment is needed but no buttons are defined, a closing OK button is added so
            // the board can be dismissed.
            if (!boardParams.Rules.Buttons.Any() && boardParams.Rules.IsCommentNeeded)
            {
                createButton(new MessageBoardButtonParams() { Text = StringResources.Global_Ok, IsCloseOnClick = true, Column = 1 });
            }

            // Each button row is 30 px, e.g. 2 rows give 60; width stays 0 because the left and
            // right constraints set it.
            _buttons.Size = new Size(0, 30 * _buttons.FinishAndGetRows());
        }

        /// <summary>
        /// When the board is shown in a related or alert mode, the stored camera is applied again;
        /// since applyCameraParams tears down first, each show registers a fresh viewport.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();

            if (IsVisible)
            {
                if (IsRelatedCameraMode || IsAlertCameraMode || IsRelatedToLinkedCameraMode)
                {
                    if (_linkedCameraAdapter != null)
                    {
                        applyCameraParams(_linkedCameraAdapter, _useFirstAlternativeView, _alert);
                    }
                }
            }

            this.InvalidateLayout();
        }

        /// <summary>
        /// Button image defaults to the gray style; the params are kept in Tag for ButtonClicked
        /// handlers.
        /// </summary>
        private void createButton(MessageBoardButtonParams param)
        {
            var button = new Button(param.Image ?? "Button.Color.grayBTN", false, false, false, true);
            button.AutoSize = true;
            button.Text = param.Text ?? string.Empty;
            button.Tag = param;
            button.SetTextStyle(new TextStyle(margin: new Padding(10, 0, 10, 0)));
            button.Click += (o, e) => CallHelper.Call(ButtonClicked, o);
            _buttons.Add(button, param.Column);
        }

        /// <summary>
        /// Preview mode is offered only when the rules show events; otherwise no view states are
        /// offered.
        /// </summary>
        public override IEnumerable<BoardViewState> GetAllowedBoardViewStates()
        {
            if (!IsShowEvents)
            {
                return new List<BoardViewState>();
            }

            return new List<BoardViewState> { BoardViewState.PreviewMode };
        }

        /// <summary>
        /// Clears the comment and, when events are shown, resets the message to the bare event-name
        /// prefix.
        /// </summary>
        public void Reset()
        {
            _comment.Text = string.Empty;
            SetEventDescription(null);
        }

        #endregion
    }
}
