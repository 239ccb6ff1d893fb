/*
 * Map provider that shows one picture, either raster or vector, as a single tile that zooms and
 * pans. Positions are in map coordinates from -1 to 1 on each axis, with Y pointing up and (0,0)
 * at the image centre. Start loads the image on a background worker through a shared cache, with
 * SVG images rasterized once and stored. Zoom, position and size changes recompute the image's
 * on-screen rectangle, which drives the coordinate conversions, dragging and the single surface
 * tile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using GMap.NET;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Model.Map
{
    public class RasterMapProvider : MapProviderBase
    {
        /// <summary>
        /// Each zoom step scales the image by this factor: zoom 0 is 1x, and zoom 10 is about
        /// 2.594x.
        /// </summary>
        private const float ZOOM_FACTOR = 1.1f;

        private readonly IMapImageResource _mapImageResource;
        private readonly ITileImageCache _imageCache;

        private Point _startDragMousePoint;
        private ITileImage _tileImage;
        private bool _isDragging;
        private Rectangle _currentTileBounds;
        /// <summary>
        /// Cache of the last bounds calculation keyed by zoom and position; update() clears it when
        /// inputs other than those two change.
        /// </summary>
        private RasterMapTileBounds _lastCalculatedTileBounds;

        /// <summary>
        /// View size given at construction; it sets the largest raster size of vector images, apart
        /// from the live Size.
        /// </summary>
        private readonly Size _mapViewSize;

        public RasterMapProvider(IMap map, MapSettings settings, Size mapViewSize)
            : base(map, settings)
        {
            _mapImageResource = map.ImageResource.ArgumentNotNull("mapImageResource");
            // The shared image factory must also be an ICacheSupported; the cast throws otherwise.
            _imageCache = ((ICacheSupported)ImageFactory).ImageCache.ArgumentNotNull("TileImageCache");
            _mapViewSize = mapViewSize;
        }

        public override void Stop()
        {
            base.Stop();
            
            // Runs after base.Stop, so the cached image is released only once the start worker is
            // gone.
            destroyImages();
        }

        /// <summary>
        /// Converts view pixels to map coordinates. Example: bounds (0,0,200,100) and point
        /// (150,25) give (0.5,0.5), and the bounds' centre gives (0,0).
        /// </summary>
        public override PointF FromLocalToMapPoint(PointF point)
        {
            return new PointF(
                2 * (point.X - _currentTileBounds.X) / _currentTileBounds.Width - 1,
                1 - 2 * (point.Y - _currentTileBounds.Y) / _currentTileBounds.Height
            );
        }

        public override PointF FromMapPointToLocal(PointF point)
        {
            return getLocalPointInBounds(_currentTileBounds, point);
        }

        public override void StartDrag(Point mouseDown)
        {
            _startDragMousePoint = mouseDown;
            _isDragging = true;
        }

        /// <summary>
        /// Moves the image by the mouse delta since the last call, then derives the new position
        /// from the view centre, clamped to [-1,1]. The position is set silently and the events are
        /// raised here, because OnPositionChanged skips the bounds recalculation while dragging,
        /// which would otherwise overwrite the dragged bounds.
        /// </summary>
        public override void Drag(Point mouseCurrent)
        {
            if (!_isDragging)
                return;

            var offset = new Point(
                mouseCurrent.X - _startDragMousePoint.X,
                mouseCurrent.Y - _startDragMousePoint.Y);

            _currentTileBounds.Offset(offset);
            InvalidateTiles();

            // Deltas are taken from the previous call, not from StartDrag, since the bounds were
            // already moved by earlier deltas.
            _startDragMousePoint = mouseCurrent;

            var position =
                FromLocalToMapPoint(new Point(Size.Width / 2, Size.Height / 2));

            SetPositionSilent(GetValidPosition(position));
            OnMapDisplayBoundsChanged();
            OnPositionChanged();
        }

        public override void EndDrag()
        {
            _isDragging = false;

            // With dragging off, OnPositionChanged recomputes the bounds from the clamped
            // position, which pulls the image back if it was dragged past an edge.
            OnPositionChanged();
        }

        public override PointF GetValidPosition(PointF position)
        {
            position.X = position.X.FitToInterval(-1f, 1f);
            position.Y = position.Y.FitToInterval(-1f, 1f);

            return position;
        }

        public override Size GetMapImagePreferredSizeAtMinZoom(int preferredWidth)
        {
            // Keeps the resource's aspect: 2000x1000 with width 600 gives 600x300, with the height
            // truncated.
            var aspect = (float)_mapImageResource.Width / _mapImageResource.Height;
            return new Size(preferredWidth, (int)(preferredWidth / aspect));
        }

        public override Rectangle GetMapBounds()
        {
            return _currentTileBounds;
        }

        public override Rectangle GetMapDisplayBounds()
        {
            return _currentTileBounds;
        }

        protected override void OnStarting(DoWorkEventArgs e)
        {
            // Runs on the worker thread; the loaded image, or null, becomes the worker result for
            // OnStartCompleted.
            base.OnStarting(e);
            IsTileLoading = true;

            e.Result = loadImage();
            IsTileLoading = false;
        }

        protected override void OnStartCompleted(RunWorkerCompletedEventArgs args)
        {
            // Base runs first: it sets IsStarted and raises StartCompleted before the image is
            // taken and tiles are built here.
            base.OnStartCompleted(args);

            _tileImage = args.Result as ITileImage;
            // The loaded image's size can differ from the resource size, so the bounds cache is
            // cleared and bounds recomputed.
            update();

            if (IsStarted)
            {
                UpdateSurfaceTiles();
                return;
            }

            // A failed or cancelled start releases the cache reference.
            destroyImages();
        }

        protected override void OnZoomChanged()
        {
            updateTileBounds();
            base.OnZoomChanged();
        }

        protected override void OnPositionChanged()
        {
            if (!_isDragging)
                updateTileBounds();
            base.OnPositionChanged();
        }

        protected override void OnSizeChanged()
        {
            update();
            base.OnSizeChanged();
        }

        private void update()
        {
            // Clearing the cache makes getTileBounds compute again even when zoom and position are
            // unchanged.
            _lastCalculatedTileBounds = null;
            updateTileBounds();
        }

        protected override void UpdateSurfaceTiles()
        {
            Log.Debug("UpdateSurfaceTiles");

            Tiles.Clear();
            if (IsStarted && _tileImage != null)
            {
                // The whole image is one tile placed at the current bounds; AddTile drops it when
                // it is out of view.
                AddTile(_mapImageResource.Name, _currentTileBounds, new[] { _tileImage }.ToList(), false);
            }

            OnTilesUpdated();
        }

        public override ISmoothZoomPointConverter GetSmoothZoomPointConverter()
        {
            return new RasterPointConverter(_currentTileBounds);
        }

        public override float GetScaleTransform(int initialZoom, float zoomValue)
        {
            // Scale relative to the zoom the gesture began at: initial 3 and value 4.5 give
            // 1.1^1.5, about 1.154.
            return getMapImageScale(zoomValue - initialZoom);
        }

        private ITileImage loadImage()
        {
            Log.Info("Start loading image");

            // The lock on the shared cache keeps a second start from loading and adding the same
            // image at the same time.
            lock (_imageCache)
            {
                ITileImage image;
                // A cache hit with a usable bitmap is returned without reading the resource.
                if (_imageCache.TouchImage(_mapImageResource.Name, out image) && image?.Image != null)
                {
                    return image;
                }

                using (var stream = _mapImageResource.Open().ReadIntoMemory())
                {
                    // Raster formats are decoded straight from the stream; exceptions from this
                    // path reach the worker as its error.
                    if (_mapImageResource.Type != ImageType.Svg)
                        image = (ITileImage)ImageFactory.FromStream(stream, _mapImageResource.Type);
                    else if (!MapImagesStorage.TryLoadImage(_mapImageResource, out image))
                    {
                        try
                        {
                            // SVG is rasterized at the size from getVectorTileImageMaximumSize;
                            // failure is logged and leaves image null.
                            image = (ITileImage)ImageFactory.FromVectorStream(stream, _mapImageResource.Type,
                                getVectorTileImageMaximumSize());
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "Error loading SVG map image.");
                        }

                        // Only a successful rasterization is stored, so later starts can skip the
                        // vector step.
                        if (image?.Image != null)
                            MapImagesStorage.SaveImage(_mapImageResource, image);
                    }

                    if (image != null)
                    {
                        _imageCache.Add(_mapImageResource.Name, image);
                    }
                    else
                    {
                        Log.Error("Can't get image from the map image resource");
                    }

                    return image;
                }
            }
        }

        /// <summary>
        /// Each side is the smallest of three limits: the square root of the configured pixel
        /// count, the OpenGL texture size, and the view size times the scale at MaxZoom. Example:
        /// view 1000x500 at MaxZoom 10 (about 2.594x), a 16,000,000 pixel limit (4000) and texture
        /// size 8192 give 2594x1297.
        /// </summary>
        private Size getVectorTileImageMaximumSize()
        {
            var maxSizeMaxPixelsCount = (int)Math.Round(
                Math.Sqrt(
                    ServiceLocator.GetInstance<IConfigurationStorage>().MapImageMaxSizeInPixels));

            var maxSizeOpenGLContextLimit = ServiceLocator.GetInstance<IApplicationEnvironment>()
                .OpenGLMaxTextureSize;

            // This is special fix for vector maps.
            // We can get Map View Full Screen mode only by using such image synthetic size to provide snapshoting and printing at max scale.
            // We use preferred size a little bit larger than original one and original map will be rendered with required quality.
            var fullScreenScaleValue = getMapImageScale(MaxZoom);
            var maxWidth = (int)Math.Round(_mapViewSize.Width * fullScreenScaleValue);
            var maxHeight = (int)Math.Round(_mapViewSize.Height * fullScreenScaleValue);

            maxWidth = new int[] {maxSizeOpenGLContextLimit, maxSizeMaxPixelsCount, maxWidth}.Min();
            maxHeight = new int[] {maxSizeOpenGLContextLimit, maxSizeMaxPixelsCount, maxHeight}.Min();

            return new Size(maxWidth, maxHeight);
        }

        private void destroyImages()
        {
            // Releases the cache entry only when this provider holds an image.
            if (_tileImage == null)
                return;
            _imageCache.ReleaseImage(_mapImageResource.Name);
            _tileImage = null;
        }

        private void updateTileBounds()
        {
            Log.Debug("updateTileBounds");
            // A zero-sized view has no layout, so bounds wait until a size is set.
            if (Size.Width == 0 || Size.Height == 0)
                return;

            var bounds = getTileBounds(Position, Zoom);
            // Unchanged bounds raise nothing and leave the tiles valid.
            if (_currentTileBounds == bounds)
                return;
            _currentTileBounds = bounds;

            OnMapDisplayBoundsChanged();
            InvalidateTiles();
        }

        /// <summary>
        /// Fits the image into the view, centres it, grows it around the view centre by the zoom
        /// scale, then shifts it by the position in half-sizes, with Y negated. Example: fitted and
        /// centred (0,100,800,400) at zoom 0 with position (0.5,0) shifts by 200 to
        /// (-200,100,800,400). FromLocalToMapPoint of the view centre (400,300) then gives (0.5,0)
        /// again.
        /// </summary>
        private Rectangle getTileBounds(PointF position, int zoom)
        {
            if (_lastCalculatedTileBounds != null && _lastCalculatedTileBounds.Zoom == zoom &&
                _lastCalculatedTileBounds.Position == position)
            {
                return _lastCalculatedTileBounds.TileBounds;
            }

            var zoomFactor = getMapImageScale(zoom);
            var mapViewRect = new Rectangle(Point.Empty, Size);

            // Before loading, the resource's size stands in for the image size.
            var srcImageSize = _tileImage != null
                ? new Size(_tileImage.Width, _tileImage.Height)
                : _mapImageResource.Size;

            var fullScreenImageSize = LayoutUtils.CalculateImageRectangle(mapViewRect, srcImageSize,
                ImageLayoutType.Zoom).Size;

            var clientImageRect = LayoutUtils.CalculateImageRectangle(
                new Rectangle(Point.Empty, Size),
                fullScreenImageSize,
                ImageLayoutType.Center);

            var inflate = new SizeF(fullScreenImageSize.Width * zoomFactor, fullScreenImageSize.Height * zoomFactor) - fullScreenImageSize;
            // Half of the growth goes on each side, so the image grows around its centre.
            clientImageRect.Inflate(Size.Round(new SizeF(inflate.Width / 2, inflate.Height / 2)));

            var offset = Point.Round(new PointF(
                position.X * clientImageRect.Width / 2,
                -position.Y * clientImageRect.Height / 2));

            clientImageRect.Offset(-offset.X, -offset.Y);

            _lastCalculatedTileBounds = new RasterMapTileBounds(zoom, position, clientImageRect);
            return clientImageRect;
        }

        private static float getMapImageScale(float zoom)
        {
            return (float)Math.Pow(ZOOM_FACTOR, zoom);
        }

        /// <summary>
        /// Inverse of FromLocalToMapPoint: map (0.5,0.5) in bounds (0,0,200,100) gives (150,25).
        /// </summary>
        private PointF getLocalPointInBounds(Rectangle bounds, PointF point)
        {
            return new PointF(
                bounds.Width / 2f * (point.X + 1) + bounds.Location.X,
                bounds.Height / 2f * (1 - point.Y) + bounds.Location.Y
            );
        }
    }

    /// <summary>
    /// Holds the result of one bounds calculation with the zoom and position it was computed for,
    /// so getTileBounds can reuse it.
    /// </summary>
    public class RasterMapTileBounds
    {
        public int Zoom { get; private set; }

        public PointF Position { get; private set; }

        public Rectangle TileBounds { get; private set; }
        public RasterMapTileBounds(int zoom, PointF position, Rectangle bounds)
        {
            Zoom = zoom;
            Position = position;
            TileBounds = bounds;
        }
    }
}
