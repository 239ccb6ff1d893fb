/*
 * Draws detector overlays on an image box after the base image: tracked objects and privacy masks,
 * then detector metadata, then a bookmark primitive. SetMetadata has to be called before drawing.
 * It rebuilds the metadata drawer and the privacy mask renderer manager for a drawing area, stores
 * the control, its metadata and the bookmark, and uses the user's videowatch-setting permission to
 * decide whether privacy regions are shown or hidden. Draw reads that stored state on every frame.
 * The bookmark builder is created on the first Draw that has both a bookmark and metadata, and the
 * next SetMetadata discards it.
 */
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    using Norvivio.Bl.Bookmarks;
    using Norvivio.Bl.Security;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.Security;
    using BusinessLayer.Utility;
    using Contracts;
    using Contracts.Factories;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.ImageBox;
    using Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
    using Contracts.GraphicControls.VideoFrame;
    using Framework.BaseUtils;
    using Framework.Utility;
    using OpenTK.Graphics.OpenGL;
    using global::System.Drawing;
    using global::System.Linq;
    using UI.Utility;
    using Utility;

    /// <summary>
    /// Определяет класс, используемый для рисования контрола <see cref="IDetectorMetadataImageBox"/>.
    /// </summary>
    public sealed class DetectorMetadataImageBoxRenderer : ImageBoxRenderer, IDetectorMetadataImageBoxRenderer
    {
        #region Fields

        /// <summary>
        /// Taken from the image box when SetMetadata runs and not read again on Draw; a null value
        /// turns off both drawMetadata and drawBookmark.
        /// </summary>
        private IVideoDataMetadata _metadata;

        private IDetectorMetadataImageBox _imageBox;

        private readonly IUIControlsFactory _controlsFactory;

        /// <summary>
        /// Must be assigned before SetMetadata, which does nothing while this is null.
        /// </summary>
        private DetectorMetadataDrawParams _drawParams;

        private ExtendedMetadataDrawer _metadataDrawer;
        /// <summary>
        /// Null until the first drawBookmark that has both a bookmark and metadata; SetMetadata
        /// disposes it and clears it so it is rebuilt for the new drawing area.
        /// </summary>
        private GraphicControls.VideoChannel.Bookmark.Primitive.BookmarkPrimitiveBuilder _builder;
        private Norvivio.Bl.Bookmarks.Bookmark _bookmark;
        /// <summary>
        /// Show when the user has VideowatchSetting access for the main domain, otherwise Hide; it
        /// is recomputed on each SetMetadata.
        /// </summary>
        private PrivacyVideoShowing _privacyVideoShowing;



        private IPrivacyMaskRendererManager _privacyMaskRendererManager;

        /// <summary>
        /// Read once in the constructor and passed unchanged to every tracking and mask draw.
        /// </summary>
        private PrivacyRestrictions _restrictions;

        #endregion

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="DetectorMetadataImageBoxRenderer"/>.
        /// </summary>
        /// <param name="controlsFactory">Фабрика графических контролов.</param>
        public DetectorMetadataImageBoxRenderer(IUIControlsFactory controlsFactory)
        {
            _controlsFactory = controlsFactory.ArgumentNotNull(nameof(controlsFactory));
            _restrictions = SecurityPermissionChecker.PrivacyRestrictions;
        }

        #region IDetectorMetadataImageBoxRenderer Members

        /// <summary>
        /// Данные для отрисовки.
        /// </summary>
        public DetectorMetadataDrawParams DrawParams
        {
            get => _drawParams;
            set => _drawParams = value.ArgumentNotNull("drawParams");
        }

        /// <summary>
        /// Устанавливает данные об объектах.
        /// </summary>
        /// <param name="imageBox">Графический контрол.</param>
        /// <param name="drawingArea">Область отрисовки.</param>
        /// <param name="bookmark">Закладка.</param>
        public void SetMetadata(IDetectorMetadataImageBox imageBox, IVideoFrameDrawingArea drawingArea, Norvivio.Bl.Bookmarks.Bookmark bookmark)
        {
            // Returning here keeps the previous drawer, metadata, bookmark and builder unchanged.
            if (drawingArea == null || DrawParams == null)
            {
                return;
            }
            // The old builder was built against the previous drawing area, so it is dropped and
            // drawBookmark creates a new one.
            _builder?.Dispose();
            _builder = null;

            _metadataDrawer?.Dispose();
            _metadataDrawer = new ExtendedMetadataDrawer(drawingArea, DrawParams, imageBox.Style);

            _imageBox = imageBox;
            _metadata = imageBox.DetectorMetadata;
            _bookmark = bookmark;

            //***Privacy mask
            var videowatchSettingAccess = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.VideowatchSetting);
            _privacyVideoShowing = videowatchSettingAccess ? PrivacyVideoShowing.Show : PrivacyVideoShowing.Hide;

            _privacyMaskRendererManager?.Dispose();
            // A new manager is made for the stored control each call, and the old one is disposed
            // first.
            _privacyMaskRendererManager = new GraphicControls.VideoChannel.Bookmark.Primitive.Renderer.PrivacyMaskRendererManager(_imageBox);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Выполняет отрисовку контрола.
        /// </summary>
        /// <param name="imageBox">Графический контрол.</param>
        public override void Draw(IImageBox imageBox)
        {
            // The base image is drawn first so all overlays appear on top of it.
            base.Draw(imageBox);

            // With neither an image nor a texture, nothing else is drawn, not even metadata or the
            // bookmark.
            if (imageBox.Image == null &&
                imageBox.Texture == null)
            {
                return;
            }

            var control = imageBox as IDetectorMetadataImageBox;

            // The overlay block runs when the control has tracking objects, or when privacy is
            // hidden and at least one mask is configured; && binds tighter than ||.
            if (control != null &&
            (control.TrackingObjects != null ||
            _privacyVideoShowing == PrivacyVideoShowing.Hide &&
            control.PrivacyMaskSettings != null &&
            control.PrivacyMaskSettings.Masks.Any()))
            {
                // Texturing is off while the overlay primitives are drawn and is turned back on at
                // the end of this block.
                GL.Disable(EnableCap.Texture2D);

                if (control.TrackingObjects != null)
                {
                    // When the drawing area reports an empty video rectangle, tracking is placed
                    // in the control's client rectangle instead.
                    var videoRectangle = _metadataDrawer.DrawingArea.GetVideoRectangle();

                    if (videoRectangle.IsEmpty)
                        videoRectangle = imageBox.ClientRectangle;

                    var allowShowPrivacyVideo = _privacyVideoShowing == PrivacyVideoShowing.Show;

                    // Sorting by IsMask descending puts mask objects, where IsMask is true, first,
                    // so tracking frames are drawn over the privacy masks.
                    control.TrackingObjects.OrderByDescending(obj => obj.IsMask).ForEach(
                        obj =>
                        {
                            if (obj.IsMask)
                            {
                                DetectorObjectDrawer.DrawPrivacyMask(obj, _metadataDrawer.DrawingArea, imageBox.ClientRectangle, null,
                                    _privacyVideoShowing, _privacyMaskRendererManager.GetRenderer(), allowShowPrivacyVideo, _restrictions);
                            }
                            else
                            {
                                DetectorObjectDrawer.DrawTracking(obj, _metadataDrawer.DrawingArea, videoRectangle, null, false, null,
                                    maskRenderer: _privacyMaskRendererManager.GetRenderer(), textureManager: TextureManager,
                                    allowShowPrivacyVideo: allowShowPrivacyVideo, restrictions: _restrictions);
                            }
                        });
                }

                // Configured privacy masks are drawn only in Hide mode; with Show, users who have
                // the permission see the video without them.
                if (_privacyVideoShowing == PrivacyVideoShowing.Hide &&
                    control.PrivacyMaskSettings != null)
                {
                    if (control.PrivacyMaskSettings.Masks.Any())
                    {
                        DetectorObjectDrawer.DrawPrivacyMask(control.PrivacyMaskSettings, _metadataDrawer.DrawingArea,
                            null, _privacyMaskRendererManager.GetRenderer());
                    }
                }
                GL.Enable(EnableCap.Texture2D);
            }
            // Runs even when the overlay block was skipped, and draws only after SetMetadata has
            // supplied a drawer and metadata.
            drawMetadata();
            drawBookmark();
        }

        /// <summary>
        /// Освобождает неуправляемые ресурсы.
        /// </summary>
        public override void Dispose()
        {
            // The renderer's own drawers are released before the base class disposes its
            // resources.
            _builder?.Dispose();
            _metadataDrawer?.Dispose();
            _privacyMaskRendererManager?.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Обновляет локации областей управления.
        /// </summary>
        public void UpdateLocations()
        {
            _metadataDrawer?.UpdateLocations();
        }

        #endregion

        //*****Private Methods

        private void drawMetadata()
        {
            // Does nothing until SetMetadata has provided both a drawer and non-null metadata.
            if (_metadataDrawer == null || _metadata == null)
            {
                return;
            }

            _metadataDrawer.DrawDetectorMetadata(_metadata, _privacyMaskRendererManager.GetRenderer());
        }

        private void drawBookmark()
        {
            if (_bookmark == null || _metadata == null)
            {
                return;
            }

            // Built once and then reused on every frame until SetMetadata clears it.
            if (_builder == null)
            {
                _builder = new GraphicControls.VideoChannel.Bookmark.Primitive.BookmarkPrimitiveBuilder(_controlsFactory.BookmarkPrimitiveFactory,
                    _metadataDrawer.DrawingArea);
                _builder.BuildPrivacyMaskRenderer(_imageBox);

                // Reads _metadata.Camera; a bookmark set without detector metadata returns before
                // this line.
                _metadataDrawer.InitializeBookmark(_builder, _metadata.Camera, _bookmark);
            }

            // Draws the bookmark primitive on every frame once the builder is set up.
            _metadataDrawer.DrawBookmarkPrimitive();
        }
    }
}
