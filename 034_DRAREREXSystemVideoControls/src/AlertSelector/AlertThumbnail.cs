/*
 * Shows one alert as a thumbnail built on the camera thumbnail: the video frame sits inside a
 * coloured border widget, a play button raises PlayClicked, a flicker symbol sits in the frame's
 * top-right corner, and a tooltip shows the alert caption and description. Each time the control
 * becomes visible, a wrapped async task asks the recognizer service for the matched face image and
 * list name, or for a license plate list name. It keeps the results in a bitmap, score text and
 * extra face metadata, then adds a face-sample image box and a score button, hides the play button
 * and caption, and recomputes sizes. SetConstraintsOnControl and CalcSize both choose between two
 * layouts: a listed-face layout with the sample in a left strip and the video to its right, or a
 * plain layout with the border around a centred video. Dispose cancels the token shared with that
 * task, so a reply that arrives late stops before any control is touched.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.Realtimerecognizer;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Recognizer;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.System.Video.Controls.AlertSelector
{
    /// <summary>
    /// Thumbnail control for alerts.
    /// It provide simple button for start playback. Allow display camera caption and alert.
    /// </summary>
    public class AlertThumbnail : CameraThumbnail, IAlertThumbnail
    {
        /// <summary>
        /// Raised through CallHelper from playButton_Click when the play button created in the
        /// constructor is clicked.
        /// </summary>
        public event EventHandler PlayClicked;

        public IAlertInfo AlertInfo { get; }

        // The members of 070's ICameraThumbnail (which IAlertThumbnail extends) that 133's CameraThumbnail,
        // on 129's contract, lacks: the camera is the alert's; an alert thumbnail has no check box or favourite star.
        Contracts.Controls.CameraSelector.ICameraInfo Contracts.Controls.CameraSelector.ICameraThumbnail.CameraInfo => AlertInfo;
        public event EventHandler<Contracts.Controls.CameraSelector.ViewportSizeChangedEventArgs> ViewportSizeChanged;
        public event DataEventHandler<(bool IsCheck, global::System.ComponentModel.CancelEventArgs Cancellation)> CheckedChanging;
        public event EventHandler CheckedChanged;
        public event EventHandler FavoriteButtonClicked;
        /// <summary>
        /// Exposes the play button even after the score button replaces it on screen, because the
        /// async setup only hides it.
        /// </summary>
        public ISimpleButton PlaybackButton => _playButton;
        public Guid AlertId => AlertInfo.AlertId;

        public const string ALERT_THUMBNAIL_PLAY_BUTTON_SKIN_ID = "{A9E9F153-3850-4626-B6A3-4A105A29C90B}";
        public const string ALERT_THUMBNAIL_FACE_SAMPLE_SKIN_ID = "{1FC0E9AB-7B9D-4014-B6A6-EFB7C9E51F01}";
        /// <summary>
        /// The face strip takes one third of the width inside the border padding, and the video
        /// frame gets what is left after extra padding.
        /// </summary>
        private const float FACE_SAMPLE_STRIP_WIDTH_RATIO = 1f/3f;

        private readonly IUIControlsFactory _factory;
        /// <summary>
        /// Created in initializeImageBox during construction; BorderColor and every layout
        /// calculation read its padding, so it must exist before any of them run.
        /// </summary>
        private IWidget _alertBorder = null;
        /// <summary>
        /// Stays null until the async setup has a decoded bitmap; isListedFaceLayoutWithSample
        /// tests it to pick the layout.
        /// </summary>
        private IImageBox _faceSample;
        private readonly ISimpleButton _playButton;
        private readonly ILabel _flickerSymbol;

        /// <summary>
        /// The base caption is the camera's display id and name, then a newline, then the alert
        /// time; it is cleared once score text is shown.
        /// </summary>
        public AlertThumbnail(string skinId, IUIControlsFactory factory, IVideoFrame videoFrame, IAlertInfo cameraInfo, IImageButtonRenderer renderer)
            : base(skinId, factory, videoFrame, cameraInfo, renderer, $"{cameraInfo.CameraIdentity.DisplayIdWithName}\n{cameraInfo.AlertDateTime.ToLongTimeString()}")
        {
            ApplySkinOnVisible = true;
            AlertInfo = cameraInfo;
            Frame = videoFrame;

            // The border is added first and the video frame is then brought to the front, so the
            // frame is drawn over the widget that surrounds it.
            initializeImageBox(factory);
            
            Controls.BringToFront(VideoFrame);

            _factory = factory;
            Name = "AlertThumbnail";
            _playButton = factory.CreateSimpleButton(ALERT_THUMBNAIL_PLAY_BUTTON_SKIN_ID);
            // The top layer keeps the button drawn above the video layer that holds the border.
            _playButton.Layer = factory.LayerFactory.GetTopLayer();
            _playButton.Click += playButton_Click;
            Controls.Add(_playButton);
            
            _flickerSymbol = factory.CreateFlickerSymbol();
            _flickerSymbol.Layer = factory.LayerFactory.GetTopLayer();
            Controls.Add(_flickerSymbol);
            
            // This first tooltip has no face metadata yet, because _additionalInfo is still null;
            // the async setup sets it again once the metadata is loaded.
            SetToolTip(AlertInfo.Caption, AlertInfo.Description);
            // The face-sample and score setup is wrapped with the disposal token, and
            // showFaceSampleAndScoreAsync awaits it whenever the control becomes visible.
            _showFaceSampleAsync = new AsyncLazy(initializeFaceSampleAndScoreControlsAsync, _cancellation.Token);
            InvalidateLayout();
        }

        public bool IsFlickerSymbolActive
        {
            get { return _flickerSymbol.IsAnimationActive; }
            set { _flickerSymbol.IsAnimationActive = value; }
        }
        
        public IVideoFrame Frame { get; }

        /// <summary>
        /// The setter invalidates the border's layout so the new colour is repainted; the colour
        /// stays transparent until it is first set.
        /// </summary>
        public Color BorderColor
        {
            get { return _alertBorder.BackgroundColor; }
            set
            {
                _alertBorder.BackgroundColor = value;
                _alertBorder.InvalidateLayout();
            }
        }
        /// <summary>
        /// Rx CancellationDisposable cancels its token when disposed, which is how Dispose stops
        /// the face-sample setup.
        /// </summary>
        private readonly CancellationDisposable _cancellation = new CancellationDisposable();
        public override void Dispose()
        {
            // Stops the flicker animation before the controls are torn down by the base Dispose.
            IsFlickerSymbolActive = false;
            _cancellation.Dispose();
            base.Dispose();
        }
        public void SetToolTip(string title, string text)
        {
            ToolTipInfo.Title = title;
            // Appending a null _additionalInfo leaves the text unchanged, so calling this before
            // metadata arrives shows just the description.
            ToolTipInfo.Text = text + _additionalInfo;
            IsEnabled = true;
        }

        private void playButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, PlayClicked);
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();

            if (IsVisible)
            {
                // The task is discarded; initializeFaceSampleAndScoreControlsAsync catches and
                // logs its own exceptions.
                _ = showFaceSampleAndScoreAsync();
            }
        }

        private async Task showFaceSampleAndScoreAsync()
        {
            await _showFaceSampleAsync;
        }

        private async Task loadFaceSampleImageAsync(CancellationToken token)
        {
            // Only listed-face or listed-LPR events with at least one detail go on; any other
            // alert leaves the bitmap and score text unset, so no sample or score appears.
            if (AlertInfo.DetectorEvent == null || !AlertInfo.DetectorEvent.Details.Any() || AlertInfo.DetectorEvent.Type != DetectorType.ListedFaceDetected && AlertInfo.DetectorEvent.Type != DetectorType.ListedLPRDetected)
            {
                return;
            }

            var faceSampleJpegBytes = Array.Empty<byte>();
            var matchListName = string.Empty;
            double scoreValue = 0;
            EListedFaceDetectedInfo inInfo;
            // Face details are checked first; LPR details are looked at only when the event has no
            // listed-face info.
            if (AlertInfo.DetectorEvent.GetListedFaceDetectedInfoIfPresent(out inInfo))
            {
                var nodeName = AlertInfo.Camera.NodeName;
                // External match: fetch the face with its image, then all face-recognizer lists,
                // and take the name of the list whose id string equals ListId.
                if (inInfo.IsExternal)
                {
                    var recognizerService = AlertInfo.Camera.Root.RecognizerService;
                    RecognizerFaceInfo f = await recognizerService.GetFaceWithImageAsync(nodeName,
                        inInfo.ListedId,
                        token).ConfigureAwait(false);
                    prepareAdditionalInfo(f.DataMeta?.FaceMeta);
                    // Null when the reply has no images; the length check further down treats this
                    // the same as empty bytes.
                    faceSampleJpegBytes = f.DataImages?.Images_.FirstOrDefault()?.Raw.ToByteArray();
                    var list = await recognizerService
                        .GetListsAsync(nodeName, EListType.FaceRecognizerList, null, token).ConfigureAwait(false);
                    // Falls back to an empty list name when no list matches the id.
                    matchListName = list.FirstOrDefault(o => o.Id == inInfo.ListId.ToString())?.Name ?? string.Empty;
                    scoreValue = inInfo.Score;
                }
                else if (inInfo.ListId == Guid.Empty)
                {
                    // An empty ListId means the face matched no list, so no image is fetched and
                    // the byte array stays empty.
                    matchListName = StringResources.NonListed;
                    scoreValue = inInfo.Score;
                }
                else
                {
                    // Internal list match: the image comes from the service, but the list name is
                    // taken from the event's own detail.
                    RecognizerFaceInfo fInfo =
                        await AlertInfo.Camera.Root.RecognizerService.GetFaceWithImageAsync(nodeName,
                            inInfo.ListedId,
                            token).ConfigureAwait(false);
                    prepareAdditionalInfo(fInfo.DataMeta?.FaceMeta);
                    faceSampleJpegBytes = fInfo.DataImages?.Images_.FirstOrDefault()?.Raw.ToByteArray();
                    matchListName = inInfo.DetectedInfo.ListName;
                    scoreValue = inInfo.Score;
                }
            }
            else
            {
                // License plates get only a list name as score text, with no percentage and no
                // image.
                EListedLPRDetectedInfo lprinfo = null;
                if (AlertInfo.DetectorEvent.GetListedLPRDetectedInfoIfPresent(out lprinfo))
                {
                    if (lprinfo.ListId == Guid.Empty)
                    {
                        _scoreText = StringResources.NonListed;
                    }
                    else
                    { 
                        // Asks for face lists filtered to this one list id and uses the first
                        // result's name.
                        var listForLprResult = await AlertInfo.Camera.Root.RecognizerService.GetListsAsync(
                            AlertInfo.Camera.NodeName,
                            EListType.LicensePlateRecognizerList, new[] {lprinfo.ListId.ToString()},
                            token).ConfigureAwait(false);
                        _scoreText = listForLprResult.FirstOrDefault()?.Name ?? string.Empty;
                    }
                }
            }
            
            // Face score text is set only when image bytes exist. For example, list "Staff" with
            // score 0.873 gives (int)87.3 = 87, so "Staff (87%)". The text is assigned before
            // decoding, so it survives a decode failure.
            if (faceSampleJpegBytes != null && faceSampleJpegBytes.Length > 0)
            {
                try
                {
                    _scoreText = $"{matchListName} ({(int)(scoreValue * 100)}%)";
                    using var stream = new MemoryStream(faceSampleJpegBytes);
                    using var jpegImage = global::System.Drawing.Image.FromStream(stream);
                    // Copies into a new Bitmap because an image from Image.FromStream needs its
                    // stream open, and both the stream and the image are disposed at the end of
                    // this block.
                    _faceSampleImage = new Bitmap(jpegImage);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Face sample load failed");
                }
            }
        }

        /// <summary>
        /// AlertThumbnail Face Sample layer and Alert Score must be initialized asynchronously after receiving data from the server.
        /// After initialization, controls need to be prepared, added, etc. The GUI thread is used throughout.
        /// </summary>
        private async Task initializeFaceSampleAndScoreControlsAsync(CancellationToken token)
        {
            try
            {
                // Awaited without ConfigureAwait(false), so the code below runs back on the
                // captured context before controls are created or added.
                await loadFaceSampleImageAsync(token);
                // A cancelled token means Dispose has run, so no controls are added to a disposed
                // thumbnail.
                if (token.IsCancellationRequested) return;

                if (_faceSampleImage != null)
                {
                    try
                    {
                        // Creating the image box here is what makes isListedFaceLayoutWithSample
                        // true for a face event, which switches both layout methods to the strip
                        // layout.
                        _faceSample = _factory.CreateImageBox(ALERT_THUMBNAIL_FACE_SAMPLE_SKIN_ID);
                        _faceSample.Layer = _factory.LayerFactory.GetTopLayer();
                        _faceSample.ImageLayout = ImageLayoutType.None;
                        _faceSample.Fit = false;
                        _faceSample.IsEnabled = false;
                        // We use Guid to guarantee uniqueness of images,
                        // and to prevent the use of HashSet inside the WUI logic,
                        // which provokes the mutability of Image in this control, which in turn mutates the Image in the collection.
                        _faceSample.LoadImage(_faceSampleImage, Guid.NewGuid().ToString());

                        Controls.Add(_faceSample);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Face sample load failed");
                    }
                }

                // Score text replaces the play button and caption; the score button was created
                // with the field, so it only needs text and adding.
                if (_scoreText.IsNullOrEmpty() == false)
                {
                    _score.Text = _scoreText;

                    Controls.Add(_score);

                    _playButton.IsVisible = false;

                    Text = string.Empty; // Hide caption
                }

                // Sets the tooltip again so any face metadata gathered by prepareAdditionalInfo is
                // appended to the description.
                SetToolTip(AlertInfo.Caption, AlertInfo.Description);

                // Recomputes sizes now that the face strip may exist, then refreshes appearance.
                CalcSize();

                UpdateAppearance(true);
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, because the only caller discards the task.
                Log.Error(e, nameof(initializeFaceSampleAndScoreControlsAsync));
            }
        }

        private void initializeImageBox(IGraphicControlsFactory factory)
        {
            // Empty skin id and transparent background; the 2-pixel padding is the visible gap
            // between border edge and video frame once BorderColor is set.
            _alertBorder = ControlsFactory.CreateWidget(string.Empty);
            _alertBorder.Layer = factory.LayerFactory.GetVideoLayer();
            _alertBorder.BackgroundColor = Color.Transparent;
            _alertBorder.IsEnabled = false;
            _alertBorder.Padding = new Padding(2);
            Controls.Add(_alertBorder);
        }

        protected override void SetConstraintsOnControl()
        {
            base.SetConstraintsOnControl();

            // All constraints here need a SpringLayout; any other layout keeps only what the base
            // class set.
            if (!(Layout is SpringLayout springLayout))
                return;

            // Drops the base class's constraints on the video frame so the ones below fully define
            // its position.
            springLayout.RemoveLayoutControl(VideoFrame);

            if (isListedFaceLayoutWithSample())
            {
                springLayout.SetConstraint(Edge.Top, _faceSample, _alertBorder.Padding.Top, Edge.Top, this);
                springLayout.SetConstraint(Edge.Left, _faceSample, _alertBorder.Padding.Left, Edge.Left, this);

                // For example, a width of 300 and horizontal padding of 4 give maxWidth 296; the
                // frame's centre is then 4 + 296 × 2/3 ≈ 201 pixels from the left edge.
                var maxWidth = Spring.Difference(springLayout.GetConstraint(Edge.Width, this), Spring.Constant(_alertBorder.Padding.Horizontal));
                var videoCenter = Spring.Sum(
                    Spring.Constant(_alertBorder.Padding.Horizontal),
                    Spring.Scale(maxWidth, 2f / 3f));
                springLayout.SetConstraint(Edge.HorizontalCenter, VideoFrame, videoCenter, Edge.Left, this);

                // The video is centred vertically in the band above the control bar rather than in
                // the whole control.
                var videoBandVerticalCenter = buildVideoBandVerticalCenterFromNorthSpring(springLayout);
                springLayout.SetConstraint(Edge.VerticalCenter, VideoFrame, videoBandVerticalCenter, Edge.Top, this);
                
                // The border is hidden in the face layout, so BorderColor has no visible effect
                // there.
                _alertBorder.IsVisible = false;
            }
            else
            {
                // Plain layout: the frame sits below the top padding and is centred horizontally,
                // and the border extends one padding width beyond each frame edge.
                springLayout.SetConstraint(Edge.Top, VideoFrame, _alertBorder.Padding.Top, Edge.Top, this);
                springLayout.SetConstraint(Edge.HorizontalCenter, VideoFrame, 0, Edge.HorizontalCenter, this);
            
                _alertBorder.IsVisible = true;
                springLayout.SetConstraint(Edge.Left, _alertBorder, -_alertBorder.Padding.Left, Edge.Left, VideoFrame);
                springLayout.SetConstraint(Edge.Right, _alertBorder, _alertBorder.Padding.Right, Edge.Right, VideoFrame);
                springLayout.SetConstraint(Edge.Top, _alertBorder, -_alertBorder.Padding.Top, Edge.Top, VideoFrame);
                springLayout.SetConstraint(Edge.Bottom, _alertBorder, _alertBorder.Padding.Bottom, Edge.Bottom, VideoFrame);
            }

            // The play button sits 5 pixels above the bottom, on the left; the score button shares
            // its top edge and spans the full width.
            springLayout.SetConstraint(Edge.Bottom, _playButton, -5, Edge.Bottom, this);
            springLayout.SetConstraint(Edge.Left, _playButton, 0, Edge.Left, this);

            springLayout.SetConstraint(Edge.Top, _score, 0, Edge.Top, _playButton);
            springLayout.SetConstraint(Edge.Left, _score, 0, Edge.Left, this);
            springLayout.SetConstraint(Edge.Right, _score, 0, Edge.Right, this);

            // Keeps the flicker symbol 5 pixels inside the video frame's top-right corner in both
            // layouts.
            springLayout.SetConstraint(Edge.Right, _flickerSymbol, -5, Edge.Right, VideoFrame);
            springLayout.SetConstraint(Edge.Top, _flickerSymbol, 5, Edge.Top, VideoFrame);
        }

        protected override void CalcSize()
        {
            // Skips sizing until the control has a real size; with zero, the strip and band widths
            // would be zero or negative.
            if (Size.Width == 0 || Size.Height == 0)
                return;

            var alertBorderWidth = Size.Width - _alertBorder.Padding.Horizontal;
            // The control bar must fit the tallest of caption, play button and score button, plus
            // the button text margin.
            var controlBarHeight = Math.Max(TextLabel.Height, Math.Max(_playButton.Height, _score.Height)) + SimpleButtonStyle.TextMargin.Vertical;
            var videoBandHeight = Size.Height - _alertBorder.Padding.Vertical - controlBarHeight;

            // If the bar takes all the height, sizes are left as they were.
            if (videoBandHeight <= 0)
                return;

            int faceStripWidth = 0;
            int videoFrameWidth = 0;
            if (isListedFaceLayoutWithSample())
            {
                // For example, width 300 with 2-pixel padding: alertBorderWidth 296, strip
                // Math.Round(98.67) = 99, video 296 − 99 − 8 = 189.
                faceStripWidth = (int)Math.Round(alertBorderWidth * FACE_SAMPLE_STRIP_WIDTH_RATIO);
                videoFrameWidth = alertBorderWidth - faceStripWidth - (_alertBorder.Padding.Horizontal * 2);
            }
            else
            {
                videoFrameWidth = alertBorderWidth;
            }
            
            if (videoFrameWidth <= 0)
                return;
            
            // The free band size and the current aspect ratio go to VideoHelper.CorrectVideoSize,
            // and its result becomes the frame size.
            Size frameSize = VideoHelper.CorrectVideoSize(new Size(videoFrameWidth, videoBandHeight), GetCurrentAspectRatio());
            VideoFrame.Size = new Size(frameSize.Width, frameSize.Height);
            if (isListedFaceLayoutWithSample())
            {
                // The face strip takes the full band height, while the frame height follows the
                // corrected size.
                _faceSample.Size = new Size(faceStripWidth, videoBandHeight);
            }

            InvalidateLayout();
        }
        
        /// <summary>
        /// Recomputes the layout when content reception changes, since the aspect ratio used may
        /// depend on it.
        /// </summary>
        protected override void OnContentReceivedChanged()
        {
            CalcSize();
        }

        /// <summary>
        /// A new source size can change the aspect ratio, so the frame is resized.
        /// </summary>
        protected override void OnActualVideoSourceSizeChanged()
        {
            CalcSize();
        }

        /// <summary>
        /// Spring form of CalcSize's band height: the control height minus vertical padding, minus
        /// the tallest of label, play button and score, minus the text margin. The centre is the
        /// top padding plus half of that height.
        /// </summary>
        private Spring buildVideoBandVerticalCenterFromNorthSpring(SpringLayout layout)
        {
            Spring northSpring = Spring.Constant(_alertBorder.Padding.Top);
            Spring videoBandHeight = Spring.Difference(
                Spring.Difference(layout.GetConstraint(Edge.Height, this), Spring.Constant(_alertBorder.Padding.Vertical)),
                Spring.Sum(
                    Spring.Max(
                        Spring.Height(TextLabel),
                        Spring.Max(Spring.Height(_playButton), Spring.Height(_score))),
                    Spring.Constant(SimpleButtonStyle.TextMargin.Vertical)));

            Spring videoBandVerticalCenter = Spring.Sum(northSpring, Spring.Scale(videoBandHeight, 0.5f));
            return videoBandVerticalCenter;
        }

        /// <summary>
        /// True only for listed-face events after the async setup has created _faceSample; LPR
        /// alerts never get the strip layout.
        /// </summary>
        private bool isListedFaceLayoutWithSample() {
            var detEventArgs = AlertInfo.DetectorEvent;
            return detEventArgs != null && detEventArgs.Type == DetectorType.ListedFaceDetected && _faceSample != null;
        }
    
        private readonly AsyncLazy _showFaceSampleAsync;
        private Bitmap _faceSampleImage;
        private string _scoreText;
        private string _additionalInfo;
        /// <summary>
        /// Created with the thumbnail so layout constraints and CalcSize can read its height before
        /// it is ever added to Controls.
        /// </summary>
        private readonly Button _score = new Button("Button.Color.redBTN", false, false, false, true);

        /// <summary>
        /// Builds extra tooltip lines from face metadata, each starting with a newline; only
        /// non-empty strings, a female or male gender, and an age above zero are included.
        /// </summary>
        private void prepareAdditionalInfo(FaceMeta faceMeta)
        {
            if (faceMeta == null)
            {
                return;
            }

            var strBldr = new StringBuilder();
            if (!faceMeta.FullName.IsNullOrEmpty())
            {
                strBldr.Append(Environment.NewLine + StringResources.FaceAdditionalData_FullNameFormat(faceMeta.FullName));
            }

            if (DetectorEvent.Types.FaceRecognitionResult.Types.EGender.FemaleGender == faceMeta.Gender)
            {
                strBldr.Append(Environment.NewLine + StringResources.FaceAdditionalData_GenderFormat(GenderType.Female.EnumToLocalizedString()));
            }
            else if (DetectorEvent.Types.FaceRecognitionResult.Types.EGender.MaleGender == faceMeta.Gender)
            {
                strBldr.Append(Environment.NewLine + StringResources.FaceAdditionalData_GenderFormat(GenderType.Male.EnumToLocalizedString()));
            }
            if (faceMeta.Age > 0)
            {
                strBldr.Append(Environment.NewLine + StringResources.FaceAdditionalData_AgeFormat(faceMeta.Age));
            }
            if (!faceMeta.Title.IsNullOrEmpty())
            {
                strBldr.Append(Environment.NewLine + StringResources.FaceAdditionalData_TitleFormat(faceMeta.Title));
            }
            if (!faceMeta.Department.IsNullOrEmpty())
            {
                strBldr.Append(Environment.NewLine + StringResources.FaceAdditionalData_DepartFormat(faceMeta.Department));
            }
            if (!faceMeta.Comment.IsNullOrEmpty())
            {
                strBldr.Append(Environment.NewLine + StringResources.FaceAdditionalData_CommentFormat(faceMeta.Comment));
            }
            if (!faceMeta.AdditionalComment.IsNullOrEmpty())
            {
                strBldr.Append(Environment.NewLine + StringResources.FaceAdditionalData_SubCommentFormat(faceMeta.AdditionalComment));
            }

            // Replaced on each call; with metadata but no usable field it becomes an empty string,
            // so the tooltip gets nothing extra.
            _additionalInfo = strBldr.ToString();
        }
    }
}
