/*
 * Shows one archive search result as a tile: a clipped video frame with detector overlays, a
 * date/time caption with an optional second line, a loading animation or archive-state icon, and
 * an optional favorite toggle. Callers push content in through SetContent, ShowLoading,
 * ClearContent, the Texture and ArchiveState setters and UpdateMetadata. Each of these changes
 * _archiveState and then calls updateElementsVisibility. That method rebuilds the caption and the
 * layout constraints, picks which of the three visuals to show, and ends in
 * updateContentImageBounds. That method sizes and places ContentImage inside _imageContainer,
 * either by fitting the whole frame, by a digital-zoom rectangle, or by zooming onto the detected
 * objects' bounds.
 */
using DRAREREX.Framework.BaseUtils.Logging;
#region Using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
    /// <summary> Поисковый результат в архиве. Включает в себя кадр видео, текст и иконку </summary>
    public class SearchFragmentThumbnail : Thumbnail.Thumbnail, ISearchFragmentThumbnail
    {
        #region Constructor

        public SearchFragmentThumbnail( string skinId,
                                        IUIControlsFactory factory,
                                        Guid trackId,
                                        ICameraAdapter cameraAdapter,
                                        Guid eventId,
                                        TimeRange fragmentRange,
                                        IAlert alert,
                                        bool isZoomButtonChecked,
                                        RectangleF zoomBounds, 
                                        DetectorEventArgs detectorEventArgs,
                                        IImageButtonRenderer renderer,
                                        string textSkinId = ""):base(skinId, factory, string.Empty, renderer, textSkinId)
        {
            // The trace message is built only when tracing is enabled. It always holds the
            // fragment start and adds the camera, track and zoom parts only when they are set.
            if (Log.IsTraceEnabled)
            {
                var messageBase = $"Created thumbnail position={fragmentRange.Begin.ToShortString()}";
                if (cameraAdapter != null && !cameraAdapter.IsEmpty)
                {
                    messageBase += $", camera={cameraAdapter.Identity.DisplayId}";
                }
                if (trackId != Guid.Empty)
                {
                    messageBase += $", trackId={trackId}";
                }
                if (isZoomButtonChecked)
                {
                    messageBase += $", useZoom={isZoomButtonChecked}, zoomBounds={zoomBounds}";
                }
                Log.Trace(messageBase);
            }
            ApplySkinOnVisible = true;
            // The cast requires the base Thumbnail to have a SpringLayout, and fails with
            // InvalidCastException otherwise. Every constraint method below uses this reference.
            SpringLayout = (SpringLayout) Layout;
            // The tile starts hidden and in the Loading state, so nothing is drawn until it
            // becomes visible and OnVisibleChanged runs updateElementsVisibility.
            IsVisible = false;
            TrackId = trackId;
            CameraAdapter = cameraAdapter;
            EventId = eventId;
            FragmentRange = fragmentRange;
            _archiveState = ThumbnailArchiveState.Loading;
            _isDateTextVisible = true;

            UseZoomOnAlertObject = isZoomButtonChecked;
            Metadata = new SearchFragmentMetadata(alert, detectorEventArgs);
            // Normalized bounds (0,0,1,1) mean the whole frame. With them, the digital-zoom path
            // fits the entire texture until ApplyDigitalZoomBounds supplies a smaller rectangle.
            _digitalZoomBounds = new RectangleF(0f, 0f, 1f, 1f);
            MetadataRectanglesMaxBounds = RectangleF.Empty;

            // The container has clipping on and holds ContentImage. When zoomed, ContentImage may
            // be larger than the container and have a negative location, so only the part inside
            // the container shows.
            _imageContainer = factory.CreateWidget(string.Empty);
            _imageContainer.IsEnabled = false;
            _imageContainer.ClippingState = true;
            Controls.Add(_imageContainer);

            ContentImage = factory.CreateDetectorMetadataImageBox("{FC5D0127-213C-4162-B51D-BC6E6BBBCE41}");
            ContentImage.AutoSize = false;
            ContentImage.IsEnabled = false;
            ContentImage.IsVisible = false;
            _imageContainer.Controls.Add(ContentImage);

            _textSkinId = textSkinId;
            _factory = factory;

            // A non-empty zoomBounds seeds the object-zoom rectangle, so zoom-on-object can work
            // before any metadata arrives. A later UpdateMetadata call with detector rectangles
            // overwrites it.
            if (!zoomBounds.IsEmpty)
            {
                MetadataRectanglesMaxBounds = zoomBounds;
            }
        }

        #endregion

        #region Fields and properties

        /// <summary>
        /// Name given to every loading animation this tile creates, so clearLoadingControl can find
        /// and remove them among Controls.
        /// </summary>
        private readonly string _loadingImageName = "SearchFragmentThumbnail_Loading";

        /// <summary>
        /// The description label is created lazily the first time the caption has a non-empty
        /// second line, so its existence is what marks the caption as two-line.
        /// </summary>
        private bool isTextMultiLine => _descriptionLabel != null;


        public Guid TrackId { get; }
        public ICameraAdapter CameraAdapter { get; }

        IToggleButton _favoriteButton;

        /// <summary>
        /// Created on first access, on the top layer and hidden. Reading this property, even from a
        /// double click, creates the button without adding it to Controls.
        /// </summary>
        IToggleButton FavoriteButton
        {
            get
            {
                if (_favoriteButton == null)
                {
                    _favoriteButton = ControlsFactory.CreateSimpleToggleButton(FAVORITE_BUTTON_SKIN_ID);
                    _favoriteButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
                    _favoriteButton.PossibleLayers = new List<IGraphicControlLayer>
                                                         {
                                                             ControlsFactory.LayerFactory.GetTopLayer()
                                                         };
                    _favoriteButton.IsVisible = false;
                }
                return _favoriteButton;
            }
        }

        public virtual bool ShowFavoriteButton
        {
            // Reports true only when the button exists and is currently a child control, not
            // merely when it is visible.
            get => _favoriteButton != null && Controls.Contains(_favoriteButton);
            set
            {
                // Repeated assignments of the same value are ignored, so the button is never added
                // twice.
                if (ShowFavoriteButton == value)
                {
                    return;
                }
                if (value)
                {
                    Controls.Add(FavoriteButton);
                    // Constraints are set after adding, pinning the button to ContentImage's
                    // top-left corner.
                    setFavoriteButtonConstraint();
                }
                else
                {
                    Controls.Remove(FavoriteButton);
                }
                FavoriteButton.IsVisible = value;
            }
        }

        public bool IsFavoriteButtonToggleOn
        {
            get => _favoriteButton?.IsToggleOn ?? false;
            set
            {
                // Before the button has ever been created this setter does nothing, so a toggle
                // state set too early is lost rather than stored.
                if (_favoriteButton == null || IsFavoriteButtonToggleOn == value)
                {
                    return;
                }
                FavoriteButton.IsToggleOn = value;
            }
        }

        /// <summary>
        /// True selects object-zoom layout in updateContentImageBounds, false selects digital-zoom
        /// layout.
        /// </summary>
        protected bool UseZoomOnAlertObject;

        protected readonly SpringLayout SpringLayout;
        private readonly IWidget _imageContainer;

        /// <summary> Изображение </summary>
        public readonly IDetectorMetadataImageBox ContentImage;

        private readonly string _textSkinId;

        private bool _isDateTextVisible;

        private readonly IUIControlsFactory _factory;
        private ThumbnailArchiveState _archiveState;
        private RectangleF _digitalZoomBounds;
        private ILabel _descriptionLabel;

        private IImageBox _archiveStateImage;

        /// <summary>
        /// Fraction of the state image's smaller side used for the SVG icon size.
        /// </summary>
        private const float ARCHIVE_STATE_IMAGE_ZOOM = 0.5f;
        public const string ARCHIVE_STATE_LOGO_SKIN_ID = "{AC2EDF59-01DE-493D-BD65-404ECB9C3932}";

        /// <summary>
        /// Factor of 1.2 that enlarges the object bounds, so the zoomed view keeps a margin around
        /// the detected objects.
        /// </summary>
        private const float MULTIPLIER_ZOOM_OBJECT = 1.2f; // Зум в 120%
        /// <summary>
        /// Upper limit on the scale factor in object-zoom, so very small objects are not blown up
        /// more than threefold.
        /// </summary>
        private const ushort MAX_ALLOW_ZOOM = 3; // Максимальная степень масштабирования

        #endregion

        protected override void OnMouseDoubleClick(ChainedMouseEventArgs e)
        {
            // A double click flips the favorite toggle even when the button is not shown, because
            // the getter creates the button if needed.
            FavoriteButton.IsToggleOn = !FavoriteButton.IsToggleOn;
            base.OnMouseDoubleClick(e);
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            // Both becoming visible and becoming hidden go through updateElementsVisibility. That
            // method tears down the overlays when hidden and rebuilds everything when shown.
            updateElementsVisibility();
        }

        public static string FormatTime(DateTime time)
        {
            // The current thread culture's long time pattern is followed by its short date pattern
            // with a four-digit year cut to two. For example, "dd.MM.yyyy" becomes "dd.MM.yy",
            // giving "14:05:30 03.04.24".
            var format = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
            var shortDatePattern = format.ShortDatePattern.Replace("yyyy", "yy");
            return $"{time.ToString(format.LongTimePattern)} {time.ToString(shortDatePattern)}";
        }

        private static readonly Color _noArchiveColor = Color.FromArgb(255, 149, 0);
        private static readonly Color _defaultColor = Color.FromArgb(214, 214, 214);

        #region ISearchFragmentThumbnail Members

        public RectangleF MetadataRectanglesMaxBounds { get; private set; }

        public void UpdateMetadata(IVideoDataMetadata detectorMetadata, Bookmark bookmark)
        {
            // The update is skipped only when there is neither usable detector metadata nor a
            // bookmark. In that case MetadataRectanglesMaxBounds keeps its previous value.
            if ((detectorMetadata == null || detectorMetadata.IsEmpty) && (bookmark == null))
            {
                return;
            }

            ContentImage.UpdateMetadata(detectorMetadata, bookmark);
            // Recomputes the object-zoom rectangle from the new detector rectangles. It leaves the
            // old value in place when ContentImage has no detector metadata.
            setMetadataRectanglesMaxBounds();
        }

        public ISearchFragmentMetadata Metadata { get; }

        public long SortBy { get; set; }

        public TimeRange FragmentRange { get; private set; }

        /// <summary> Дата и время события </summary>
        public DateTime FragmentPosition => FragmentRange.Begin;

        /// <summary> id события </summary>
        public Guid EventId { get; }

        public ITexture Texture
        {
            get => ContentImage.Texture;
            // Setting a texture also derives the archive state from it, Loaded if non-empty and
            // NoArchive otherwise, and refreshes the visuals.
            set
            {
                ContentImage.SetTexture(value);
                updateArchiveState(value);
            }
        }

        public void ClearContent()
        {
            // Removes texture, tracking objects, privacy mask and watermark together, then returns
            // to the Loading state so the animation shows if the tile is visible.
            setToContentImage(null, null, null, string.Empty);
            _archiveState = ThumbnailArchiveState.Loading;
            updateElementsVisibility();
        }

        public void SetContent(DateTime position, ITexture texture, IEnumerable<IDetectorTrackingObject> trackingObjects, IPrivacyMaskSettings privacyMaskSettings, string watermark)
        {
            // The range collapses to a single instant, so BuildLabelText adds no duration suffix
            // for this tile afterwards.
            FragmentRange = new TimeRange(position, position);
            setToContentImage(texture, trackingObjects, privacyMaskSettings, watermark);
            updateArchiveState(texture);
        }

        public void ShowLoading(DateTime position)
        {
            // Only the position and the animation change here. _archiveState stays as it was until
            // a texture or state is set.
            FragmentRange = new TimeRange(position, position);
            setLoadingImageVisibility(true);
        }

        /// <summary>
        /// Height taken by the caption below the frame: label height plus vertical text margin, or
        /// 0 when the date is hidden. updateContentImageBounds subtracts it from the client height.
        /// </summary>
        public int DateTextHeight => _isDateTextVisible ? TextLabel.Height + SimpleButtonStyle.TextMargin.Vertical : 0;

        private void updateArchiveState(ITexture texture)
        {
            // A null texture and an empty texture are both treated as no archive.
            _archiveState = texture != null && !texture.IsEmpty ? ThumbnailArchiveState.Loaded : ThumbnailArchiveState.NoArchive;
            updateElementsVisibility();
        }

        private void setToContentImage(ITexture texture, IEnumerable<IDetectorTrackingObject> trackingObjects, IPrivacyMaskSettings privacyMaskSettings, string watermark)
        {
            ContentImage.SetTexture(texture);
            ContentImage.TrackingObjects = trackingObjects;
            ContentImage.PrivacyMaskSettings = privacyMaskSettings;
            ContentImage.Watermark = watermark;
        }

        /// <see cref="ISearchFragmentThumbnail.TrackingObjects"/>
        public IEnumerable<IDetectorTrackingObject> TrackingObjects => ContentImage.TrackingObjects;

        /// <see cref="ISearchFragmentThumbnail.PrivacyMaskSettings"/>
        public IPrivacyMaskSettings PrivacyMaskSettings => ContentImage.PrivacyMaskSettings;

        public ThumbnailArchiveState ArchiveState
        {
            get => _archiveState;
            set
            {
                // If the state is unchanged, nothing happens.
                if (_archiveState == value)
                {
                    return;
                }

                _archiveState = value;

                // A non-Loaded state with a texture still present is only stored, and the visuals
                // are not refreshed here.
                if (_archiveState != ThumbnailArchiveState.Loaded && Texture != null)
                {
                    return;
                }

                // Without a texture, the new state is shown right away through
                // updateElementsVisibility.
                if (Texture == null)
                {
                    updateElementsVisibility();
                    return;
                }

                // The remaining case is Loaded with a texture present. Clearing the texture goes
                // through the Texture setter, which recomputes the state from null, giving
                // NoArchive, and refreshes the visuals.
                Texture = null;
            }
        }

        public void SetUseZoomOnAlertObject(bool useZoomOnObject)
        {
            if (UseZoomOnAlertObject == useZoomOnObject)
            {
                return;
            }
            UseZoomOnAlertObject = useZoomOnObject;
            // Switching between object-zoom and digital-zoom only re-lays out the image. Neither
            // rectangle is changed.
            updateContentImageBounds();
        }

        public void SetDateVisibility(bool visible)
        {
            if (_isDateTextVisible != visible)
            {
                _isDateTextVisible = visible;
                // The description label follows the date label's visibility. The container's
                // bottom constraint and the image bounds are then recomputed for the changed free
                // height.
                TextLabel.IsVisible = _isDateTextVisible;
                if (isTextMultiLine)
                {
                    _descriptionLabel.IsVisible = _isDateTextVisible;
                }
                setImageContainerConstraint();
                updateContentImageBounds();
            }
        }

        public void ApplyDigitalZoomBounds(RectangleF digitalZoomBounds)
        {
            // The rectangle is always stored, but layout is redone only in digital-zoom mode. In
            // object-zoom mode it takes effect once SetUseZoomOnAlertObject(false) is called.
            _digitalZoomBounds = digitalZoomBounds;
            if (!UseZoomOnAlertObject)
            {
                updateContentImageBounds();
            }
        }
        #endregion

        #region Component Models

        public override void Dispose()
        {
            // Repeated Dispose calls return here, so child controls are not disposed twice.
            if (IsDisposed)
            {
                return;
            }

            // Overlays and layout constraints are removed before ContentImage and the state image
            // are disposed, then the base disposes the rest.
            hideElements();
            ContentImage?.Dispose();
            _archiveStateImage?.Dispose();
            base.Dispose();
        }

        #endregion
        /// <summary> Сформировать текст лейбла </summary>
        protected virtual void BuildLabelText(StringBuilder textBuilder)
        {
            // Overrides may append a second line after Environment.NewLine.
            // updateElementsVisibility puts that line into the description label.
            textBuilder.Clear();

            // DateTime.MaxValue marks the tile that loads more results. It shows only that
            // caption, and updateElementsVisibility hides its image.
            if (FragmentPosition == DateTime.MaxValue)
            {
                textBuilder.Append(StringResources.SearchFragmentThumbnail_LoadMore);
                return;
            }

            textBuilder.Append(FormatTime(FragmentPosition));

            // A real range gets a duration suffix in whole minutes, or in seconds when under a
            // minute. 150 s gives " ( 2" plus the minutes text, and 45 s gives " (45" plus the
            // seconds text.
            if (FragmentRange.Begin != FragmentRange.End)
            {
                textBuilder.Append((int) FragmentRange.Span.TotalMinutes > 0
                                       ? $" ( {(int) FragmentRange.Span.TotalMinutes}{StringResources.TimeIntervalPicker_MinutesLabelText})"
                                       : $" ({FragmentRange.Span.Seconds}{StringResources.TimeIntervalPicker_SecondsLabelText})");
            }
        }

        protected override void OnClientSizeChanged()
        {
            base.OnClientSizeChanged();
            // Image bounds depend on the client size, so every resize recomputes them.
            updateContentImageBounds();
        }

        private void hideElements()
        {
            setArchiveStateImageVisibility(false);
            setLoadingImageVisibility(false);
            if (_imageContainer != null)
            {
                // Only the container's constraints are removed here. setImageContainerConstraint
                // restores them on the next visible update.
                SpringLayout.RemoveLayoutControl(_imageContainer);
            }
            if (ContentImage != null)
            {
                ContentImage.IsVisible = false;
            }
        }

        private void updateElementsVisibility()
        {
            // A hidden tile only tears down its overlays, so no controls are created while it is
            // off screen.
            if (!IsVisible)
            {
                hideElements();
                return;
            }

            var textBuilder = new StringBuilder();
            BuildLabelText(textBuilder);
            // The caption is split on Environment.NewLine. The first line becomes the main Text,
            // and a non-empty second line creates the description label if needed and fills it.
            string[] lines = textBuilder.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Text = lines.FirstOrDefault().Trim();
            if (lines.Length > 1)
            {
                var descriptionString = lines.Skip(1).FirstOrDefault().Trim();
                if (descriptionString != null && !string.IsNullOrEmpty(descriptionString))
                {
                    setDescriptionLabelVisibility();
                    _descriptionLabel.Text = descriptionString;
                }
            }
            // Constraints are redone after the caption, because a new description label changes
            // how the container and text label stack.
            setImageContainerConstraint();
            updateLabelsStyle();
            if (ContentImage == null)
            {
                return;
            }
            // The load-more tile and the NotNeed state show no frame or animation. Only NotNeed
            // also shows the state icon.
            if (FragmentPosition == DateTime.MaxValue ||
                _archiveState == ThumbnailArchiveState.NotNeed)
            {
                setArchiveStateImageVisibility(_archiveState == ThumbnailArchiveState.NotNeed);
                setLoadingImageVisibility(false);
                ContentImage.IsVisible = false;
            }
            else
            {
                // The frame counts as present only when the state is Loaded and ContentImage has
                // either an Image or, as an ITextureHolder, a non-empty Texture.
                var isTextureExists = _archiveState == ThumbnailArchiveState.Loaded &&
                                      (ContentImage.Image != null || !(ContentImage as ITextureHolder)?.Texture.IsEmpty == true);

                // Exactly one visual results: the animation in Loading, the content image when a
                // frame exists, and the state icon otherwise.
                setLoadingImageVisibility(_archiveState == ThumbnailArchiveState.Loading);
                setArchiveStateImageVisibility(_archiveState != ThumbnailArchiveState.Loading && !isTextureExists);
                ContentImage.IsVisible = isTextureExists;
            }
            updateContentImageBounds();
        }

        private void updateLabelsStyle()
        {
            // The caption is fixed to the full client width. A description label copies the
            // caption's style, so both lines look alike.
            TextLabel.Style.IsFixedWidth = true;
            TextLabel.Size = new Size(ClientSize.Width, TextLabel.Height);
            if (isTextMultiLine)
            {
                _descriptionLabel.Style = new LabelStyle(TextLabel.Style);
            }
        }
        private void updateContentImageBounds()
        {
            var image = ContentImage;

            // Without a texture, size and location are left untouched.
            if (image != null && image.Texture != null)
            {
                var videoFrameHeight = ClientSize.Height - DateTextHeight;

                // With no room for the frame after the caption, the image collapses to zero size
                // at the origin instead of getting negative sizes.
                if (ClientSize.Width <= 0 || videoFrameHeight <= 0)
                {
                    ContentImage.Size = Size.Empty;
                    ContentImage.Location = Point.Empty;
                    return;
                }
                TextLabel.Size = new Size(ClientSize.Width, TextLabel.Height);
                // An empty texture has no source size, so the ratio of the free area is used
                // instead. The image then simply fills it.
                var aspectRatio = VideoHelper.GetAspectRatio(
                    image.Texture.IsEmpty
                        ? new Size(ClientSize.Width, videoFrameHeight)
                        : image.Texture.VideoSourceSize);
                var isSizeSet = false;
                if (image.Texture != null)
                {
                    isSizeSet = UseZoomOnAlertObject
                                    ? updateContentImageBoundsByMetadata(videoFrameHeight, aspectRatio)
                                    : updateContentImageBoundsByDigitalZoom(videoFrameHeight, aspectRatio);
                }
                // The fallback applies when object-zoom has no usable rectangle: the whole frame
                // is fitted and centered in the free area.
                if (!isSizeSet)
                {
                    correctControlSizeAndLocation(ContentImage, new Size(ClientSize.Width, videoFrameHeight), aspectRatio);
                }
            }
        }

        private void setFavoriteButtonConstraint()
        {
            // Old constraints are removed first, so repeated showing does not stack constraints on
            // the button.
            SpringLayout.RemoveLayoutControl(FavoriteButton);
            SpringLayout.SetConstraint(Edge.Top, FavoriteButton, 0, Edge.Top, ContentImage);
            SpringLayout.SetConstraint(Edge.Left, FavoriteButton, 0, Edge.Left, ContentImage);
        }

        private void correctControlSizeAndLocation(IGraphicControl control, Size clientSize, float aspectRatio)
        {
            if (clientSize.Width <= 0 || clientSize.Height <= 0)
            {
                return;
            }

            // The control is set to the aspect-corrected size for this area and centered. For
            // example, a 320x180 area with a 300x180 frame gives an x offset of 10 and a y offset
            // of 0.
            var videoFrameSize = VideoHelper.CorrectVideoSize(clientSize, aspectRatio);
            control.Size = videoFrameSize;

            var xShift = (clientSize.Width - videoFrameSize.Width) / 2;
            var yShift = (clientSize.Height - videoFrameSize.Height) / 2;
            control.Location = new Point(xShift, yShift);
        }

        private bool updateContentImageBoundsByMetadata(int videoFrameHeight, float aspectRatio)
        {
            // MetadataRectanglesMaxBounds is normalized to the frame: its size is multiplied by
            // the source size, and its values are compared against 1.
            var rect = MetadataRectanglesMaxBounds;
            if (rect.IsEmpty)
            {
                return false;
            }
            var width = rect.Width * MULTIPLIER_ZOOM_OBJECT;
            var height = rect.Height * MULTIPLIER_ZOOM_OBJECT;
            // If the enlarged rectangle reaches the full frame width or height, zooming would show
            // no gain, and the caller falls back to the whole-frame fit.
            if (width >= 1 || height >= 1)
            {
                return false;
            }
            var containerSize = new Size(ClientSize.Width, videoFrameHeight);
            var detectionRectFTextureSize = ContentImage.Texture.VideoSourceSize;
            // Source-pixel size of the enlarged object area. For example, a 0.25x0.2 rectangle on
            // 1920x1080 becomes 0.3x0.24, or 576x259.2 pixels.
            var textureZoomSize = new SizeF(detectionRectFTextureSize.Width * width, detectionRectFTextureSize.Height * height);

            var correctVideoContainerSize = VideoHelper.CorrectVideoSize(containerSize, aspectRatio);
            // The smaller of the two ratios makes the whole enlarged area fit the corrected
            // container. With a 320x180 container and the example above, it is min(0.556, 0.694),
            // or about 0.556, so the image becomes about 1066x600.
            var scaleRatio = Math.Min(
                correctVideoContainerSize.Width / textureZoomSize.Width,
                correctVideoContainerSize.Height / textureZoomSize.Height);
            if (scaleRatio > MAX_ALLOW_ZOOM)
            {
                scaleRatio = MAX_ALLOW_ZOOM;
            }
            var contentImageSize =
                VideoHelper.CorrectVideoSize(
                    new Size((int) (detectionRectFTextureSize.Width * scaleRatio), (int) (detectionRectFTextureSize.Height * scaleRatio)),
                    aspectRatio);
            ContentImage.Size = contentImageSize;

            // The rectangle's normalized center is scaled to image pixels and moved to the
            // container center. The offsets are left and top, usually negative.
            var rectCenter = new PointF(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
            var scaledCenter = new PointF(contentImageSize.Width * rectCenter.X, contentImageSize.Height * rectCenter.Y);
            var left = correctVideoContainerSize.Width * 0.5f - scaledCenter.X;
            var top = correctVideoContainerSize.Height * 0.5f - scaledCenter.Y;
            var imageRectF = new RectangleF(left, top, contentImageSize.Width, contentImageSize.Height);

            // Horizontal clamp: no empty gap may appear at the left or right edge. If the image
            // would start right of 0 it is moved to 0, and if it would end before the container
            // width it is right-aligned.
            if (imageRectF.Left > 0)
            {
                imageRectF.Location = new PointF(0, imageRectF.Top);
            }
            else if (imageRectF.Right < correctVideoContainerSize.Width)
            {
                imageRectF.Location = new PointF(correctVideoContainerSize.Width - imageRectF.Width, imageRectF.Top);
            }

            // The same clamp is applied vertically to the top and bottom edges.
            if (imageRectF.Top > 0)
            {
                imageRectF.Location = new PointF(imageRectF.Left, 0);
            }
            else if (imageRectF.Bottom < correctVideoContainerSize.Height)
            {
                imageRectF.Location = new PointF(imageRectF.Left, correctVideoContainerSize.Height - imageRectF.Height);
            }

            // The final placement goes through setContentImageLocation. There, a dimension that
            // fits the container is centered instead of offset.
            setContentImageLocation(imageRectF.Location, containerSize);
            return true;
        }

        private bool updateContentImageBoundsByDigitalZoom(int videoFrameHeight, float aspectRatio)
        {
            var containerSize = new Size(ClientSize.Width, videoFrameHeight);
            var correctedContentSize = ContentImage.Texture.VideoSourceSize;
            // The zoom rectangle is normalized to the frame. The default (0,0,1,1) fits the whole
            // texture, and (0.5,0.5,0.5,0.5) on 1920x1080 selects the 960x540 bottom-right
            // quarter.
            var digitalZoomSize = new SizeF(correctedContentSize.Width * _digitalZoomBounds.Width, correctedContentSize.Height * _digitalZoomBounds.Height);
            var correctedContainerSize = VideoHelper.CorrectVideoSize(containerSize, aspectRatio);
            // The scale factor makes the selected region fill the corrected container. For the
            // quarter example in a 320x180 container it is 1/3, so the image is 640x360, placed at
            // (-320,-180).
            var zoomPower = Math.Min(correctedContainerSize.Width / digitalZoomSize.Width, correctedContainerSize.Height / digitalZoomSize.Height);
            var newSize = new SizeF(correctedContentSize.Width * zoomPower, correctedContentSize.Height * zoomPower);
            ContentImage.Size = new Size((int) newSize.Width, (int) newSize.Height);
            // The image is shifted by the rectangle's normalized offset times the new size, which
            // brings the selected region to the container's top-left.
            var nextLocation = new PointF(-newSize.Width * _digitalZoomBounds.Left, -newSize.Height * _digitalZoomBounds.Top);
            setContentImageLocation(nextLocation, containerSize);
            // This path always handles sizing itself, so the centered fallback is never used in
            // digital-zoom mode.
            return true;
        }

        private void setContentImageLocation(PointF correctedContentPoint, Size containerSize)
        {
            var xScroll = false;
            var yScroll = false;
            Point location = Point.Empty;
            // A dimension no larger than the container is centered, and the proposed offset is
            // ignored. Only a larger dimension uses the offset and is marked as scrolled for
            // clamping.
            if (ContentImage.Width <= containerSize.Width)
            {
                location.X = (containerSize.Width - ContentImage.Width) / 2;
            }
            else
            {
                location.X = (int) correctedContentPoint.X;
                xScroll = true;
            }
            if (ContentImage.Height <= containerSize.Height)
            {
                location.Y = (containerSize.Height - ContentImage.Height) / 2;
            }
            else
            {
                location.Y = (int) correctedContentPoint.Y;
                yScroll = true;
            }
            ContentImage.Location = location;
            if (xScroll)
            {
                // A scrolled axis is clamped so the image always covers the container. In the
                // 640-wide example at x = -320 the right edge lands exactly on 320, so no change
                // is made.
                if (ContentImage.Location.X > 0)
                {
                    ContentImage.Location = new Point(0, ContentImage.Location.Y);
                }
                else if (ContentImage.Location.X + ContentImage.Width < containerSize.Width)
                {
                    ContentImage.Location = new Point(containerSize.Width - ContentImage.Width, ContentImage.Location.Y);
                }
            }
            if (yScroll)
            {
                if (ContentImage.Location.Y > 0)
                {
                    ContentImage.Location = new Point(ContentImage.Location.X, 0);
                    return;
                }
                if (ContentImage.Location.Y + ContentImage.Height < containerSize.Height)
                {
                    ContentImage.Location = new Point(ContentImage.Location.X, containerSize.Height - ContentImage.Height);
                }
            }
        }

        private void setImageContainerConstraint()
        {
            // Old constraints are removed before new ones are added, because this method runs on
            // every visible update and on every date-visibility change.
            SpringLayout.RemoveLayoutControl(_imageContainer);

            SpringLayout.SetConstraint(Edge.Top, _imageContainer, 0, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Left, _imageContainer, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, _imageContainer, 0, Edge.Right, this);

            if (_isDateTextVisible)
            {
                // With the date shown, the frame ends at the caption's top. A description label
                // sits below the caption and is pinned to the tile bottom with the vertical text
                // margin.
                SpringLayout.SetConstraint(Edge.Bottom, _imageContainer, 0, Edge.Top, TextLabel);
                if (isTextMultiLine)
                {
                    SpringLayout.SetConstraint(Edge.Bottom, TextLabel, 0, Edge.Top, _descriptionLabel);
                    SpringLayout.SetConstraint(Edge.Left, _descriptionLabel, 0, Edge.Left, this);
                    SpringLayout.SetConstraint(Edge.Right, _descriptionLabel, 0, Edge.Right, this);
                    SpringLayout.SetConstraint(Edge.Bottom, _descriptionLabel, -SimpleButtonStyle.TextMargin.Vertical, Edge.Bottom, this);
                }
            }
            else
            {
                // With the date hidden, the frame takes the whole height.
                SpringLayout.SetConstraint(Edge.Bottom, _imageContainer, 0, Edge.Bottom, this);
            }
        }

        private void setLoadingImageVisibility(bool isVisible)
        {
            // Every call first removes all existing loading animations by name, so each call
            // leaves at most one, freshly created.
            clearLoadingControl();
            if (!isVisible)
            {
                return;
            }
            var loadingImage = ControlsFactory.CreateAnimatedImageBox("{5310A601-899A-4C7B-8FE2-A2675FCF9E33}");
            loadingImage.Name = _loadingImageName;
            loadingImage.Layer = Layer;
            loadingImage.IsEnabled = false;
            // The animation is docked to the image container while hidden, and made visible only
            // afterwards.
            loadingImage.IsVisible = false;
            Controls.Add(loadingImage);
            SpringLayout.Dock(loadingImage, _imageContainer);
            loadingImage.IsVisible = true;
        }

        private void clearLoadingControl()
        {
            Controls.Where(control => control.Name == _loadingImageName).ToArray().ForEach(c =>
            {
                c.IsVisible = false;
                SpringLayout.RemoveLayoutControl(c);
                Controls.Remove(c);
                c.Dispose();
                return;
            }
            );
        }

        private void setDescriptionLabelVisibility()
        {
            // Created only once. Later calls keep the same label and only its text changes.
            if (isTextMultiLine)
            {
                return;
            }
            _descriptionLabel = _factory.CreateLabel(_textSkinId);
            _descriptionLabel.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            _descriptionLabel.PossibleLayers = new List<IGraphicControlLayer>
                                                   {
                                                       ControlsFactory.LayerFactory.GetVideoElementsLayer()
                                                   };
            Controls.Add(_descriptionLabel);
        }

        private void setArchiveStateImageVisibility(bool isVisible)
        {
            // A missing image counts as hidden, so hiding when none exists, or showing when one is
            // already visible, does nothing.
            if ((_archiveStateImage?.IsVisible ?? false) == isVisible)
            {
                return;
            }

            if (isVisible)
            {
                _archiveStateImage = ControlsFactory.CreateImageBox(ARCHIVE_STATE_LOGO_SKIN_ID);
                _archiveStateImage.Layer = Layer;
                _archiveStateImage.IsEnabled = false;
                _archiveStateImage.IsVisible = false;
                // The icon is drawn from the size-changed handler, because its SVG size depends on
                // the docked control's size.
                _archiveStateImage.SizeChanged += archiveStateImage_SizeChanged;
                Controls.Add(_archiveStateImage);
                SpringLayout.Dock(_archiveStateImage, _imageContainer);
                _archiveStateImage.IsVisible = true;
                return;
            }

            // Hiding fully releases the control: it is removed from layout and Controls,
            // unsubscribed, disposed and set to null. Showing it again creates a new one.
            _archiveStateImage.IsVisible = false;
            SpringLayout.RemoveLayoutControl(_archiveStateImage);
            Controls.Remove(_archiveStateImage);
            _archiveStateImage.SizeChanged -= archiveStateImage_SizeChanged;
            _archiveStateImage.Dispose();
            _archiveStateImage = null;
        }

        private void archiveStateImage_SizeChanged(object sender, EventArgs e)
        {
            updateArchiveStateImage();
        }

        private void updateArchiveStateImage()
        {
            var imageSize = _archiveStateImage;
            if (imageSize == null || !imageSize.IsVisible)
            {
                return;
            }

            // The icon is a square of half the control's smaller side. A 200x150 control gives a
            // 75x75 icon.
            var size = (int) Math.Round(Math.Min(_archiveStateImage.Size.Width, _archiveStateImage.Size.Height) * ARCHIVE_STATE_IMAGE_ZOOM);
            // NotNeed is drawn in the light gray default color, and every other state in the
            // orange no-archive color. The state is also passed to the SVG lookup.
            var color = _archiveState == ThumbnailArchiveState.NotNeed ? _defaultColor : _noArchiveColor;
            var image = ResourceManager.GetSvgResource(size, size, color, null, false, _archiveState);
            _archiveStateImage.Image = image.Name;
        }

        private void setMetadataRectanglesMaxBounds()
        {
            if (ContentImage.DetectorMetadata == null)
            {
                return;
            }

            // Object-zoom uses the bounds computed by VideoDetectionHelper from all detector
            // rectangles in the current metadata.
            MetadataRectanglesMaxBounds = VideoDetectionHelper.GetMaxBoundsForObjects(ContentImage.DetectorMetadata.DetectorRectangleCollection.Select(rect => rect.Rectangle));
        }

        #region CustomUIA Members

        public override HelpText HelpText
        {
            get
            {
                // Adds this tile's internal state under its field names to the base help text, for
                // inspection through the custom UI automation layer.
                var help = base.HelpText;
                help.AddValue("_isDateTextVisible", _isDateTextVisible);
                help.AddValue("_archiveState", _archiveState);
                help.AddValue("_digitalZoomBounds", _digitalZoomBounds);
                help.AddValue("UseZoomOnAlertObject", UseZoomOnAlertObject);
                help.AddValue("MetadataRectanglesMaxBounds", MetadataRectanglesMaxBounds);
                help.AddValue("Metadata", Metadata);
                help.AddValue("SortBy", SortBy);
                help.AddValue("FragmentRange", FragmentRange);
                help.AddValue("EventId", EventId);
                return help;
            }
        }

        #endregion
    }
}
