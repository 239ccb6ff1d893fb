/*
 * Abstract base for map providers that keeps the view state (size, zoom within limits, position)
 * and turns it into a list of on-screen tiles that a renderer reads. Changes to that state reach
 * derived classes through virtual On…Changed hooks. Derived classes call InvalidateTiles when the
 * picture must change; that sets a shared flag and asks listeners to redraw. Reading SurfaceTiles
 * consumes the flag and rebuilds the tiles through the derived UpdateSurfaceTiles. Start runs
 * OnStarting on a BackgroundWorker, and IsStarted becomes true only when that work finishes
 * without error or cancellation; Stop drops the worker and the tiles so Start can run again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using GMap.NET;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility.Map;
using DRAREREX.Framework.Utility;
using RectLatLng = DRAREREX.Framework.UI.Utility.Map.RectLatLng;

namespace DRAREREX.BusinessLayer.Model.Map
{
    public abstract class MapProviderBase : IMapProvider
    {
        /// <summary>
        /// Shared tile image factory; derived providers use it to build tile images.
        /// </summary>
        protected readonly ITileImageFactory ImageFactory = TileImageFactory.Instance;
        /// <summary>
        /// Builds a logger tied to this instance on every access, so log lines carry the provider
        /// as context.
        /// </summary>
        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// Tiles in view, rebuilt by UpdateSurfaceTiles and handed out through SurfaceTiles;
        /// AddTile only adds tiles that overlap the view.
        /// </summary>
        protected List<ITile> Tiles { get; }
        protected MapSettings Settings { get; }

        private Size _size;
        private int _zoom;
        private int _minZoom;
        private int _maxZoom;
        private PointF _position;
        /// <summary>
        /// Tile invalidation flag used as an int so Interlocked can set it to 1 and read-and-reset
        /// it to 0 atomically, even when the two sides run on different threads.
        /// </summary>
        private int _isNeedToUpdateTiles;
        private bool _isDisposed;
        /// <summary>
        /// Non-null from Start until Stop; Start refuses to run again while it is set.
        /// </summary>
        private BackgroundWorker _startWorker;

        protected MapProviderBase(IMap map, MapSettings settings)
        {
            // Id is derived from the map's type id, so providers for maps of the same type share
            // an Id.
            Id = map.MapTypeId.ToGuid();

            Settings = settings;
            Map = map.ArgumentNotNull(nameof(map));
            Tiles = new List<ITile>();

            // Base providers draw a single layer; derived classes may raise this through the
            // protected setter.
            LayerCount = 1;

            // Limits must be set before any Zoom assignment, because the Zoom setter clamps to
            // them.
            setZoomConstraints();
        }

        public Guid Id { get; }
        public IMap Map { get; }

        public int MaxZoom
        {
            get => _maxZoom;
            // The current Zoom is not re-clamped here; a new limit applies only from the next Zoom
            // assignment.
            set
            {
                _maxZoom = value;
                OnMaxZoomChanged();
            }
        }

        public int MinZoom
        {
            get => _minZoom;
            set
            {
                _minZoom = value;
                OnMinZoomChanged();
            }
        }

        public int Zoom
        {
            get => _zoom;
            set
            {
                // Clamping comes before the equality check, so a value beyond the limits that
                // clamps to the current zoom raises no change.
                value = value.FitToInterval(MinZoom, MaxZoom);

                if (_zoom == value)
                    return;

                _zoom = value;
                OnZoomChanged();
            }
        }

        public virtual PointF Position
        {
            get => _position;

            // Raises the change hook even when the value is unchanged; SetPositionSilent sets it
            // without any hook.
            set
            {
                _position = value;
                OnPositionChanged();
            }
        }

        public Size Size
        {
            get => _size;

            set
            {
                // An equal size returns early, so OnSizeChanged runs only on a real change.
                if (_size == value)
                    return;

                _size = value;
                OnSizeChanged();
            }
        }

        public IEnumerable<ITile> SurfaceTiles
        {
            // The check resets the flag, so tiles are rebuilt at most once per invalidation
            // however often this is read.
            get
            {
                if (AreTilesInvalidated())
                    UpdateSurfaceTiles();

                return Tiles;
            }
        }

        public bool IsTileLoading { get; protected set; }

        public int LayerCount { get; protected set; }

        public bool IsStarted { get; private set; }

        public event EventHandler MapTilesInvalidateRequested;

        public event EventHandler PositionChanged;

        public event EventHandler ZoomChanged;

        public event EventHandler MapDisplayBoundsChanged;

        public event EventHandler<AsyncCompletedEventArgs> StartCompleted;

        public event DataEventHandler<Exception> MapLoadFailed;

        public event EventHandler TilesUpdated;

        public void Start()
        {
            // Prevents a second start while one is running or already done; after Stop both guards
            // are clear again.
            if (IsStarted || _startWorker != null)
                return;

            startAsync();
        }

        public virtual void Stop()
        {
            // Dropping the worker first unhooks its completion handler, so a start still running
            // cannot set IsStarted after this stop.
            destroyStartWorker();
            Tiles.Clear();

            IsStarted = false;
        }

        public abstract ISmoothZoomPointConverter GetSmoothZoomPointConverter();

        public abstract float GetScaleTransform(int initialZoom, float zoomValue);

        /// <summary>
        /// Works in unit coordinates where the view is (0,0,1,1). The scale ratio r comes from the
        /// derived GetScaleTransform, and the zoomed rectangle of size r is placed so zoomPoint
        /// stays fixed. Example: r = 2, zoomPoint (0.5,0.5), no offset gives zoomed bounds
        /// (-0.5,-0.5,2,2), which clip to Transform (0,0,1,1). The view in texture space is
        /// (0.25,0.25,0.5,0.5), so TextureBounds is the centre half of the texture.
        /// </summary>
        public MapRenderTransform GetRenderTransform(int initialZoom, float zoomValue, PointF zoomPoint, PointF positionOffset)
        {
            var transformRatio = GetScaleTransform(initialZoom, zoomValue);

            var zoomedBounds = new RectangleF(
                positionOffset.X + (zoomPoint.X * (1f - transformRatio)),
                positionOffset.Y + (zoomPoint.Y * (1f - transformRatio)),
                transformRatio, transformRatio);

            var availableRect = new RectangleF(0f, 0f, 1f, 1f);
            var actualTransform = RectangleF.Intersect(zoomedBounds, availableRect);

            var textureBounds = new RectangleF(Point.Empty, new SizeF(1, 1));
            // Maps the unit view back into texture space: the inverse of placing the texture at
            // zoomedBounds with scale r.
            var localTransformBounds =
                new RectangleF(-zoomedBounds.X / transformRatio, -zoomedBounds.Y / transformRatio,
                    1 / transformRatio, 1 / transformRatio);
            textureBounds.Intersect(localTransformBounds);

            return new MapRenderTransform
            {
                ZoomedBounds = zoomedBounds,
                Transform = actualTransform,
                TextureBounds = textureBounds
            };
        }

        public abstract PointF FromLocalToMapPoint(PointF point);

        public abstract PointF FromMapPointToLocal(PointF point);

        public virtual PointF GetValidPosition(PointF position)
        {
            return position;
        }

        public virtual int GetMaxZoomToFitRect(RectLatLng rect)
        {
            return MaxZoom;
        }

        /// <summary>
        /// Clustering distance grows linearly with the map's icon scale, so an IconScale of 2 gives
        /// 102.
        /// </summary>
        public double GetMarkersClusteringDistance()
        {
            return Map.IconScale * 51.0;
        }

        /// <summary>
        /// Works out which part of the tile is on screen and which part of its image to draw.
        /// Returns false when the tile does not overlap the view, so AddTile skips it. Example:
        /// tile (-100,0,400,300) in a 300x300 view with a 200x150 image gives VisibleBounds
        /// (0,0,300,300). In tile coordinates the visible part is (100,0,300,300), and dividing by
        /// the 2:1 scale gives ImageRect (50,0,150,150).
        /// </summary>
        protected bool UpdateTileVisibleBounds(ITile tile)
        {
            var tileBounds = tile.Bounds;

            var visibleBounds = tileBounds;
            // Rectangle.Intersect leaves an empty rectangle when there is no overlap.
            visibleBounds.Intersect(new Rectangle(Point.Empty, Size));

            if (visibleBounds.Size.IsEmpty)
                return false;

            tile.VisibleBounds = visibleBounds;

            // Shifting the view by the tile's origin turns the visible part into tile-local
            // coordinates.
            var tileVisibleBounds = new Rectangle(Point.Empty, tileBounds.Size);
            tileVisibleBounds.Intersect(new Rectangle(
                -tileBounds.X,
                -tileBounds.Y,
                Size.Width,
                Size.Height));

            var imageSize = tile.ImageSize;

            // Scaling applies only when the tile is drawn at a size other than its image; a tile
            // with no image keeps tile-local pixels.
            if (!imageSize.IsEmpty && tileBounds.Size != imageSize)
            {
                var widthRatio = (float) tileBounds.Width / imageSize.Width;
                var heightRatio = (float) tileBounds.Height / imageSize.Height;

                tileVisibleBounds = new Rectangle(
                    (int) Math.Round(tileVisibleBounds.X / widthRatio),
                    (int) Math.Round(tileVisibleBounds.Y / heightRatio),
                    (int) Math.Round(tileVisibleBounds.Width / widthRatio),
                    (int) Math.Round(tileVisibleBounds.Height / heightRatio));
            }

            tile.ImageRect = tileVisibleBounds;
            return true;
        }

        protected void AddTile(string name, Rectangle bounds, List<ITileImage> layers, bool isUpdated)
        {
            // A tile without image layers has nothing to draw and is never added.
            if (!layers.Any())
                return;

            var tile = new Tile
            {
                Name = name,
                Bounds = bounds,
                Layers = layers,
                IsImageUpdated = isUpdated
            };

            if (UpdateTileVisibleBounds(tile))
                Tiles.Add(tile);
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;

            // The flag is set after cleanup, so repeated Dispose calls run Stop only once.
            Dispose(true);
            _isDisposed = true;
        }

        /// <summary>
        /// Keeps the map point under localPoint fixed while the zoom changes. After the zoom that
        /// point lands at newLocalPoint; a synthetic drag from there to localPoint moves the map
        /// back under the cursor. Since Zoom is clamped, the map point is restored at the clamped
        /// zoom.
        /// </summary>
        public virtual void SetZoomForLocalPoint(int zoom, Point localPoint)
        {
            var mapPoint = FromLocalToMapPoint(localPoint);

            Zoom = zoom;

            var newLocalPoint = FromMapPointToLocal(mapPoint);

            StartDrag(Point.Round(newLocalPoint));
            Drag(localPoint);
            EndDrag();
        }

        public abstract Size GetMapImagePreferredSizeAtMinZoom(int preferredWidth);

        public abstract Rectangle GetMapBounds();

        public abstract Rectangle GetMapDisplayBounds();

        public virtual double GetGroundResolution()
        {
            return 1.0;
        }

        public virtual double GetPixelsPerMeter()
        {
            // Inverse of ground resolution; with the default of 1 this is also 1.
            return 1 / GetGroundResolution();
        }

        public abstract void StartDrag(Point mouseDown);

        public abstract void Drag(Point mouseCurrent);

        public abstract void EndDrag();

        /// <summary>
        /// Geocoding is not supported by default; each lookup completes at once with the Unknown
        /// response.
        /// </summary>
        public virtual Task<GeocodingResponse> FindPositionByKeywordsAsync(string keywords, CancellationToken token = default)
        {
            return Task.FromResult(GeocodingResponse.Unknown);
        }

        public virtual Task<GeocodingResponse> SuggestAddressByKeywordsAsync(string keywords, CancellationToken token = default)
        {
            return Task.FromResult(GeocodingResponse.Unknown);
        }

        public virtual Task<GeocodingResponse> FindPositionByPlaceIdAsync(string placeId, CancellationToken token = default)
        {
            return Task.FromResult(GeocodingResponse.Unknown);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only managed cleanup: disposing stops the provider, which drops its worker and
                // tiles.
                Stop();
            }
        }

        /// <summary>
        /// CallerMemberName puts the name of the calling member into the trace, so each rebuild can
        /// be traced to its cause.
        /// </summary>
        protected void InvalidateTiles([CallerMemberName] string callerMemberName = "")
        {
            Interlocked.Exchange(ref _isNeedToUpdateTiles, 1);
            Log.Trace("Invalidated by " + callerMemberName);
            OnMapTilesInvalidateRequested();
        }

        protected void OnTilesUpdated()
        {
            this.Call(TilesUpdated);
        }

        protected virtual bool AreTilesInvalidated()
        {
            // Reads and clears in one atomic step, so two readers cannot both see the same
            // invalidation.
            return Interlocked.Exchange(ref _isNeedToUpdateTiles, 0) == 1;
        }

        protected abstract void UpdateSurfaceTiles();

        protected virtual void OnMapTilesInvalidateRequested()
        {
            this.Call(MapTilesInvalidateRequested);
        }

        protected virtual void OnSizeChanged()
        { }

        protected virtual void OnMaxZoomChanged()
        { }

        protected virtual void OnPositionChanged()
        {
            this.Call(PositionChanged);
        }

        protected virtual void OnZoomChanged()
        {
            this.Call(ZoomChanged);
        }

        protected virtual void OnMapDisplayBoundsChanged()
        {
            this.Call(MapDisplayBoundsChanged);
        }

        protected virtual void OnMinZoomChanged()
        { }

        protected virtual void OnStarting(DoWorkEventArgs e)
        { }

        /// <summary>
        /// Runs for success, error and cancellation alike; only success marks the provider started
        /// and asks for a tile rebuild. StartCompleted is raised in every case with the worker's
        /// result.
        /// </summary>
        protected virtual void OnStartCompleted(RunWorkerCompletedEventArgs args)
        {
            if (!args.Cancelled && args.Error == null)
            {
                IsStarted = true;

                InvalidateTiles();
            }

            StartCompleted?.Invoke(this, args);
        }

        /// <summary>
        /// Updates the position without raising OnPositionChanged, for callers that have already
        /// moved the view and raise the events themselves.
        /// </summary>
        protected void SetPositionSilent(PointF position)
        {
            _position = position;
        }

        private void startWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Ignores completion from a worker that is no longer the current one.
            if(_startWorker != sender)
                return;

            OnStartCompleted(e);
        }

        private void startWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // OnStarting runs on the worker thread, so overrides must not touch UI state directly.
            OnStarting(e);

            var worker = sender as BackgroundWorker;

            // Cancellation is checked only after OnStarting returns, so a stop during loading
            // marks the result cancelled rather than cutting the load short.
            if (worker != null && worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void startAsync()
        {
            _startWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _startWorker.DoWork += startWorker_DoWork;
            _startWorker.RunWorkerCompleted += startWorker_RunWorkerCompleted;

            // BackgroundWorker raises RunWorkerCompleted on the synchronization context captured
            // here, typically the UI thread when Start is called from it.
            _startWorker.RunWorkerAsync();
        }

        private void destroyStartWorker()
        {
            if(_startWorker == null)
                return;

            _startWorker.CancelAsync();
            _startWorker.DoWork -= startWorker_DoWork;
            _startWorker.RunWorkerCompleted -= startWorker_RunWorkerCompleted;
            _startWorker.Dispose();
            _startWorker = null;
        }

        private void setZoomConstraints()
        {
            // Writes the backing fields so the virtual change hooks do not run from the base
            // constructor, before derived fields are set; a missing setting leaves that side of
            // the range open.
            _minZoom = Settings.MinZoom ?? Int32.MinValue;
            _maxZoom = Settings.MaxZoom ?? Int32.MaxValue;
        }

        protected void OnMapLoadFailed(Exception exception)
        {
            // Passes the exception to MapLoadFailed subscribers with this provider as sender.
            CallHelper.Call(MapLoadFailed, this, exception);
        }
    }
}
