/*
 * Shows a texture with detector metadata drawn over it by a dedicated renderer. The control keeps
 * the latest metadata and bookmark. On each update it passes itself, a VideoFrameDrawingArea built
 * on itself and the bookmark to the renderer's SetMetadata, then redraws. When the skin is
 * applied, the skin's colors, line width and dash mask are packed into the renderer's DrawParams
 * before metadata is set again. Tracking objects, privacy mask settings and watermark are stored
 * on the renderer rather than here, and size changes ask the renderer to recompute locations.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Dependency;
using IPrivacyMaskSettings=DRAREREX.BusinessLayer.Contracts.Configuration.Camera.IPrivacyMaskSettings;

namespace DRAREREX.Framework.UI.GraphicControls.ImageBox
{
    /// <summary>
    /// Represents the user control to show last metadata.
    /// </summary>
    public class DetectorMetadataImageBox : ImageBox, IDetectorMetadataImageBox
    {
        /// <summary>
        /// Skin ID
        /// </summary>
        public const string DETECTOR_METADATA_IMAGE_BOX_SKIN_ID = "{FC5D0127-213C-4162-B51D-BC6E6BBBCE41}";
        /// <summary>
        /// Set only by UpdateMetadata and null until then; readable through DetectorMetadata, and
        /// the renderer gets this control in SetMetadata.
        /// </summary>
        private IVideoDataMetadata _detectorMetadata;
        private Bookmark _bookmark;

        /// <summary>
        /// Held with its specific type, so the metadata members that the base class's renderer type
        /// lacks can be reached.
        /// </summary>
        private readonly IDetectorMetadataImageBoxRenderer _renderer;
        private readonly IVideoFrameDrawingArea _drawingArea;

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="skinId">Skin identifier</param>
        /// <param name="renderer">Renderer</param>
        /// <param name="layerFactory">Layer factory</param>
        [GraphicControlConstructor(DETECTOR_METADATA_IMAGE_BOX_SKIN_ID)]
        public DetectorMetadataImageBox([NotNull] [GraphicControlResource] string skinId, [NotNull] [GraphicControlDependency] IDetectorMetadataImageBoxRenderer renderer, [NotNull] IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            _renderer = renderer.ArgumentNotNull(nameof(renderer));
            // Built once on this control and passed unchanged to every SetMetadata call.
            _drawingArea = new VideoFrameDrawingArea(this);
        }

        protected override void OnSkinApplied()
        {
            // Values are copied into a new object here, so later changes to these properties reach
            // the renderer only on the next skin application.
            _renderer.DrawParams = new DetectorMetadataDrawParams
                                   {
                                       LineDashMask = LineDashMask,
                                       LineWidth = LineWidth,
                                       MaskColor = MaskColor,
                                       InclusionZoneLineColor = InclusionZoneLineColor,
                                       InclusionZoneLineSecondaryColor = InclusionZoneLineSecondaryColor,
                                       IgnoreZoneLineColor = IgnoreZoneLineColor,
                                       IgnoreZoneLineSecondaryColor = IgnoreZoneLineSecondaryColor,
                                       InsideColor = InsideColor,
                                   };
            // Reapplies the stored bookmark with the new draw parameters; before any
            // UpdateMetadata call this passes a null bookmark.
            setMetadata();
            base.OnSkinApplied();
        }

        public Color MaskColor { get; set; }

        public int LineWidth { get; set; }

        public ushort LineDashMask { get; set; }

        public Color InsideColor { get; set; }

        public Color InclusionZoneLineColor { get; set; }

        public Color InclusionZoneLineSecondaryColor { get; set; }

        public Color IgnoreZoneLineColor { get; set; }

        public Color IgnoreZoneLineSecondaryColor { get; set; }

        public IVideoDataMetadata DetectorMetadata => _detectorMetadata;

        /// <summary>
        /// Both values are stored first, then the renderer is updated and the control redrawn; null
        /// arguments are stored and passed on as they are.
        /// </summary>
        public void UpdateMetadata(IVideoDataMetadata metadata, Bookmark bookmark)
        {
            _detectorMetadata = metadata;
            _bookmark = bookmark;
            updateDetectorMetadata();
        }

        public void SetTexture(ITexture texture)
        {
            // Exposes the base class's protected Texture setter, which also requests a redraw.
            Texture = texture;
        }

        /// <summary>
        /// No storage here: both accessors go straight to the renderer, as do PrivacyMaskSettings
        /// and Watermark below.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<IDetectorTrackingObject> TrackingObjects
        {
            get => _renderer.TrackingObjects;
            set => _renderer.TrackingObjects = value;
        }

        public IPrivacyMaskSettings PrivacyMaskSettings
        {
            get => _renderer.PrivacyMaskSettings;
            set => _renderer.PrivacyMaskSettings = value;
        }

        public string Watermark 
        {
            get => _renderer.Watermark;
            set => _renderer.Watermark = value;
        }

        public IPrimitiveStyle Style { get; set; }

        protected override void OnSizeChanged()
        {
            // Renderer locations are recomputed after the base class has handled the resize.
            base.OnSizeChanged();
            updateLocations();
        }

        private void updateLocations()
        {
            _renderer.UpdateLocations();
        }

        private void updateDetectorMetadata()
        {
            setMetadata();
            // Redraw is requested only after the renderer holds the new metadata.
            Invalidate();
        }

        private void setMetadata()
        {
            _renderer.SetMetadata(this, _drawingArea, _bookmark);
        }
    }
}
