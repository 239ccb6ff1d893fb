/*
 * Puts one or more map providers behind a single surface: SetMap disposes the old providers,
 * applies the map's zoom and position, and creates one provider per map level keyed by level id,
 * with the first provider the dictionary enumerates answering most queries. The Zoom and Position
 * setters push values to that provider, and its change events flow back through setZoom and
 * setPosition, which update the fields and the current map and raise events. Smooth zoom animates
 * a zoom value plus a relative offset. Each Update call advances the animation, derives a
 * RenderTransform from the provider, and renders through the renderer when an atomically set
 * invalidation flag is pending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.Contracts;
using System.Runtime.CompilerServices;

namespace DRAREREX.Framework.UI.Component.Map
{
    public sealed class MapSurface : IMapSurface
    {
        /// <summary>
        /// Base duration for a one-level change; getZoomAnimationDuration scales it by the square
        /// root of the level difference.
        /// </summary>
        private const int ONE_LEVEL_ZOOM_ANIMATION_DURATION_IN_MILLISECONDS = 400;

        private static ILogger Log => BaseUtils.Logging.Log.WithContext<MapSurface>();

        private readonly IMapSystemFactory _mapSystemFactory;
        private readonly IMapSurfaceRenderer _renderer;

        private Size _size;
        private PointF _position;
        private int _zoom;
        private MapRenderTransform _renderTransform;

        /// <summary>
        /// The animated value pairs a zoom value with a relative position offset that starts at
        /// PointF.Empty.
        /// </summary>
        private readonly ValueChangeAnimationDigitalZoomParameters _zoomAndPositionAnimation =
            new ValueChangeAnimationDigitalZoomParameters();

        private readonly ISynchronizeInvoke _syncInvoke;
        private bool _isDisposed;
        /// <summary>
        /// Zoom at the start of a fresh smooth zoom, used as the base when the render transform is
        /// computed.
        /// </summary>
        private int _initialZoom;
        /// <summary>
        /// Zoom centre stored as a fraction of the surface size, so a point inside the surface has
        /// components between 0 and 1.
        /// </summary>
        private PointF _initialZoomPoint;
        /// <summary>
        /// Kept as an int so Interlocked can set and clear it; 1 means a render is pending.
        /// </summary>
        private int _isInvalidated;

        /// <summary>
        /// Fetched lazily from the provider when a smooth or auto zoom starts and cleared by
        /// stopSmoothZoom; while it is set, its bounds replace the provider's bounds.
        /// </summary>
        private ISmoothZoomPointConverter _smoothZoomPointConverter;
        private Rectangle _mapDisplayBounds;

        public MapSurface(IMapSystemFactory mapSystemFactory, IMapSurfaceRenderer renderer)
        {
            _mapSystemFactory = mapSystemFactory.ArgumentNotNull(nameof(mapSystemFactory));
            _syncInvoke = DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>().ArgumentNotNull("syncInvoke");

            _renderer = renderer;
        }

        public event EventHandler PositionChanged;
        public event EventHandler ZoomChanged;
        public event EventHandler SizeChanged;
        public event EventHandler MapSet;
        public event DataEventHandler<Exception> MapSetFailed;
        public event EventHandler RenderTransformChanged;
        public event EventHandler Invalidated;
        public event DataEventHandler<Exception> MapLoadFailed;
        public event EventHandler MapDisplayBoundsChanged;
        public event EventHandler Updated;

        public Dictionary<Guid, IMapProvider> MapProviders { get; } = new Dictionary<Guid, IMapProvider>();

        public IMap CurrentMap { get; private set; }

        /// <summary>
        /// Null when no providers exist, which is why most members below check it before use.
        /// </summary>
        public IMapProvider MapProvider => MapProviders.Values.FirstOrDefault();

        /// <summary>
        /// The tiles of the answering provider.
        /// </summary>
        public IEnumerable<ITile> Tiles => MapProvider?.SurfaceTiles ?? Enumerable.Empty<ITile>();

        public MapRenderTransform RenderTransform
        {
            get => _renderTransform;
            private set
            {
                // The field must be assigned before the bounds are recomputed, because
                // getMapDisplayBounds applies this transform.
                _renderTransform = value;
                updateMapDisplayBounds();
                RenderTransformChanged.Call(this);
            }
        }

        public Size Size
        {
            get => _size;
            set
            {
                // An equal size is ignored; a new size is pushed to every provider, not only the
                // answering one.
                if (_size == value)
                {
                    return;
                }

                _size = value;
                MapProviders.Values.ForEach(provider => provider.Size = value);
                SizeChanged.Call(this);
            }
        }


        public PointF Position
        {
            get => _position;
            set
            {
                // Cancels any smooth zoom, then routes the value through the provider; _position
                // changes only when the provider raises PositionChanged, or directly when there is
                // no provider.
                if (_position == value)
                {
                    return;
                }

                stopSmoothZoom();
                setMapProviderPosition(value);
            }
        }

        public int MaxZoom => MapProvider?.MaxZoom ?? int.MaxValue;

        public int MinZoom => MapProvider?.MinZoom ?? 0;

        public int Zoom
        {
            get => _zoom;
            set
            {
                // Clamped first, e.g. with MinZoom 2 and MaxZoom 18 a value of 25 becomes 18; with
                // no provider the range is 0 to int.MaxValue.
                value = value.FitToInterval(MinZoom, MaxZoom);

                if (_zoom == value)
                {
                    return;
                }

                stopSmoothZoom();

                setMapProviderZoom(value);
            }
        }

        public int LayerCount => MapProvider?.LayerCount ?? 0;

        public IEnumerable<string> Layers => _renderer?.Layers ?? Array.Empty<string>();

        public bool IsSmoothZoomInProgress { get; private set; }
        public bool IsSmoothZoomAnimationRunning { get; private set; }

        public Rectangle MapDisplayBounds
        {
            get => _mapDisplayBounds;
            private set
            {
                _mapDisplayBounds = value;
                MapDisplayBoundsChanged.Call(this);
            }
        }

        public bool IsAutoZoomRunning { get; private set; }

        public bool IsGeoMap => CurrentMap is IGeoMap;

        public bool IsStarted
        {
            get
            {
                // With no providers this returns false instead of the true that All would give for
                // an empty set.
                if (MapProviders.Any())
                {
                    return MapProviders.Values.All(p => p.IsStarted);
                }

                return false;
            }
        }

        /// <summary>
        /// The caller's member name is filled in by the compiler attribute and used only for the
        /// trace message.
        /// </summary>
        private void invalidate([CallerMemberName] string callerMemberName = "")
        {
            Interlocked.Exchange(ref _isInvalidated, 1);
            Log.Trace($"Invalidated by {callerMemberName}");
            onInvalidated();
        }

        /// <summary>
        /// Update is a no-op after Dispose.
        /// </summary>
        public void Update()
        {
            if (_isDisposed)
            {
                return;
            }

            // The animation is advanced first, so invalidations it causes are rendered in this
            // same call.
            if (IsSmoothZoomInProgress)
            {
                processSmoothZoomNextStep();
            }

            // Reading the flag also clears it, so several invalidations between two calls lead to
            // a single render.
            if (isInvalidated())
            {
                _renderer?.RenderToTexture(this);
                Log.Trace("Updated");
                Updated.Call(this);
            }
        }

        public void StartDrag(Point mouseDown)
        {
            if (_isDisposed)
            {
                return;
            }

            // Dragging cancels any running smooth or auto zoom.
            stopSmoothZoom();
            MapProvider?.StartDrag(mouseDown);
        }

        public void Drag(Point mouseCurrent)
        {
            MapProvider?.Drag(mouseCurrent);
        }

        public void EndDrag()
        {
            MapProvider?.EndDrag();
        }

        public void SetMap(IMap map, Size mapViewSize)
        {
            if (_isDisposed)
            {
                return;
            }

            // Stopping the animation first clears the converter and render transform that belong
            // to the old providers.
            stopSmoothZoom();

            CurrentMap = map;

            disposeMapProviders();

            if (CurrentMap != null)
            {
                // Runs while the provider dictionary is empty, so Zoom and Position are stored
                // directly through setZoom and setPosition, and zoom is clamped only to 0 and
                // int.MaxValue.
                setMapSurfaceState(CurrentMap);
                setMapProviders(mapViewSize);
            }

            // Runs even for a null map, so the surface is rendered again without providers.
            invalidate();
        }

        public PointF FromLocalToMapPoint(PointF local)
        {
            if (MapProvider == null)
            {
                return PointF.Empty;
            }

            // During the animation the converter works on the point rounded to whole pixels.
            return IsSmoothZoomAnimationRunning
                ? _smoothZoomPointConverter.FromLocalToMapPoint(Point.Round(local))
                : MapProvider.FromLocalToMapPoint(local);
        }

        public PointF FromMapPointToLocal(PointF mapPoint)
        {
            if (MapProvider == null)
            {
                return Point.Empty;
            }

            PointF point;
            
            if (IsSmoothZoomAnimationRunning)
            {
                point = _smoothZoomPointConverter.FromMapPointToLocal(mapPoint);
                // Only the animated result passes through the render transform; the provider's
                // result is returned unchanged.
                applyRenderTransform(ref point);
                return point;
            }

            point = MapProvider.FromMapPointToLocal(mapPoint);
            return point;
        }

        public void SetZoomForLocalPoint(int zoom, Point localPoint)
        {
            if (MapProvider == null)
            {
                return;
            }

            // The target is clamped to the provider's range before it is animated.
            zoom = zoom.FitToInterval(MinZoom, MaxZoom);

            _smoothZoomPointConverter ??= MapProvider.GetSmoothZoomPointConverter();

            // While an animation runs the previous zoom centre is kept, e.g. on an 800x600 surface
            // a stored (0.25, 0.5) gives the local point (200, 300).
            if (IsSmoothZoomAnimationRunning)
            {
                localPoint = Point.Round(new PointF(_initialZoomPoint.X * Size.Width, _initialZoomPoint.Y * Size.Height));
            }

            // Stored as a fraction, e.g. (200, 300) on 800x600 becomes (0.25, 0.5).
            _initialZoomPoint = new PointF((float)localPoint.X / Size.Width, (float)localPoint.Y / Size.Height);

            // E.g. zooming from 10 to 14 takes sqrt(4) * 400 = 800 ms, from 10 to 11 takes 400 ms,
            // and from 10 to 19 takes 1200 ms.
            var animationTime = getZoomAnimationDuration(zoom, Zoom);

            // Only the zoom is animated here (offset PointF.Empty); the provider then jumps to the
            // target zoom and the animation covers the visual change.
            executeSmoothZoom(zoom, PointF.Empty, animationTime);
            MapProvider.SetZoomForLocalPoint(zoom, localPoint);
        }

        public PointF GetValidPosition(PointF position) => MapProvider?.GetValidPosition(position) ?? PointF.Empty;

        public Rectangle GetMapBounds()
        {
            if (MapProvider == null)
            {
                return Rectangle.Empty;
            }

            // While a converter exists, its bounds are used instead of the provider's.
            var mapBounds = _smoothZoomPointConverter?.GetMapBounds() ?? MapProvider.GetMapBounds();
            applyRenderTransform(ref mapBounds);

            return mapBounds;
        }

        public void StopAutoZoomAnimation()
        {
            // Only an auto zoom is stopped here; a smooth zoom started by SetZoomForLocalPoint is
            // left running.
            if (!IsAutoZoomRunning)
            {
                return;
            }

            stopSmoothZoom();
        }

        public void StartAutoZoomAnimation(int targetZoom, PointF targetPosition, float animationTime)
        {
            if (MapProvider == null)
            {
                return;
            }

            targetZoom = targetZoom.FitToInterval(MinZoom, MaxZoom);

            IsAutoZoomRunning = true;

            _smoothZoomPointConverter ??= MapProvider.GetSmoothZoomPointConverter();

            // Both local points are taken before the provider moves, e.g. on 1000x500 with the
            // current point at (500, 250) and the target at (700, 250), the centre is (0.7, 0.5)
            // and the distance is (-0.2, 0).
            var curPositionLocal = FromMapPointToLocal(Position);
            var nextPositionLocal = FromMapPointToLocal(targetPosition);
            var zoomChangeCenter = new PointF(
                nextPositionLocal.X / Size.Width,
                nextPositionLocal.Y / Size.Height);
            var relativeZoomChangeDistance = new PointF(
                (curPositionLocal.X - nextPositionLocal.X) / Size.Width,
                (curPositionLocal.Y - nextPositionLocal.Y) / Size.Height);

            _initialZoomPoint = zoomChangeCenter;

            executeSmoothZoom(targetZoom, relativeZoomChangeDistance, animationTime);
            // The provider moves straight to the target while the animation renders the transition
            // through RenderTransform.
            MapProvider.Zoom = targetZoom;
            MapProvider.Position = targetPosition;
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            disposeMapProviders();
            _renderer?.Dispose();

            // Once set, Update, StartDrag and SetMap return early, and a second Dispose does
            // nothing.
            _isDisposed = true;
        }

        public void StartMapProviders() => MapProviders.Values.ForEach(p => p.Start());

        private void disposeMapProviders()
        {
            // Handlers are removed before disposal, so events raised by a disposing provider are
            // not handled here.
            MapProviders.Values.ForEach(provider =>
            {
                unsubscribeFromProvider(provider);
                provider.Dispose();
            });

            MapProviders.Clear();
        }

        private void setMapSurfaceState(IMap map)
        {
            Zoom = map.Zoom;
            Position = map.Position;
        }

        private void subscribeToProvider(IMapProvider provider)
        {
            provider.StartCompleted += mapProvider_StartCompleted;
            provider.MapTilesInvalidateRequested += mapProvider_MapTilesInvalidateRequested;
            provider.PositionChanged += mapProvider_PositionChanged;
            provider.ZoomChanged += mapProvider_ZoomChanged;
            provider.MapLoadFailed += mapProvider_MapLoadFailed;
            provider.MapDisplayBoundsChanged += mapProvider_MapDisplayBoundsChanged;
            provider.TilesUpdated += mapProvider_TilesUpdated;
        }

        private void unsubscribeFromProvider(IMapProvider provider)
        {
            provider.StartCompleted -= mapProvider_StartCompleted;
            provider.MapTilesInvalidateRequested -= mapProvider_MapTilesInvalidateRequested;
            provider.PositionChanged -= mapProvider_PositionChanged;
            provider.ZoomChanged -= mapProvider_ZoomChanged;
            provider.MapLoadFailed -= mapProvider_MapLoadFailed;
            provider.MapDisplayBoundsChanged -= mapProvider_MapDisplayBoundsChanged;
            provider.TilesUpdated -= mapProvider_TilesUpdated;
        }

        private void executeSmoothZoom(int targetZoom, PointF relativeDistance, float animationTime)
        {
            // A running animation continues from its current animated zoom; otherwise the start is
            // the current Zoom, which is also stored in _initialZoom by the assignment inside the
            // expression.
            var fromZoom = IsSmoothZoomInProgress
                ? _zoomAndPositionAnimation.CurrentValue.ZoomValue
                : _initialZoom = Zoom;

            var finalValue = new DigitalZoomParameters(relativeDistance, targetZoom);
            var initialValue = new DigitalZoomParameters(PointF.Empty, fromZoom);
            _zoomAndPositionAnimation.Start(initialValue, finalValue, animationTime, null, false);

            // Two flags: the animation flag clears when the animation finishes, while the
            // in-progress flag stays set until the provider has finished loading tiles.
            IsSmoothZoomAnimationRunning = true;
            IsSmoothZoomInProgress = true;
        }

        /// <summary>
        /// Square-root scaling makes long zoom jumps take less time per level than short ones.
        /// </summary>
        private static float getZoomAnimationDuration(int newZoom, float currentZoom) =>
            (float)Math.Pow(Math.Abs(newZoom - currentZoom), 0.5) * ONE_LEVEL_ZOOM_ANIMATION_DURATION_IN_MILLISECONDS;

        #region Event handlers

        private void mapProvider_MapTilesInvalidateRequested(object sender, EventArgs e) => invalidate();

        private void mapProvider_StartCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A cancelled start is ignored; an error is logged and reported through MapSetFailed.
            if (e.Cancelled)
            {
                return;
            }

            if (e.Error != null)
            {
                Log.Error(e.Error, $"[{nameof(MapSurface)}]: An error occurred in attempt to setup map provider.");
                MapSetFailed.Call(this, e.Error);
                return;
            }

            // Acts on each completion that finds every provider started, pushing the stored zoom
            // and position into the provider before MapSet is raised.
            if (IsStarted)
            {
                setMapProviderZoom(Zoom);
                setMapProviderPosition(Position);

                invalidate();

                MapSet.Call(this);
            }
        }

        private void mapProvider_ZoomChanged(object sender, EventArgs e)
        {
            if (MapProvider != null)
            {
                // Reads the answering provider, not the sender, so a change event from any
                // provider syncs to the first provider's values.
                setZoom(MapProvider.Zoom);
            }
        }

        private void mapProvider_PositionChanged(object sender, EventArgs e)
        {
            if (MapProvider != null)
            {
                setPosition(MapProvider.Position);
            }
        }

        private void mapProvider_MapDisplayBoundsChanged(object sender, EventArgs e) => updateMapDisplayBounds();

        private Rectangle getMapDisplayBounds()
        {
            var displayBounds = Rectangle.Empty;

            if (MapProvider == null)
            {
                return displayBounds;
            }

            displayBounds = MapProvider.GetMapDisplayBounds();

            // Without a converter the provider bounds are returned as they are; with one, the
            // transformed converter bounds replace them.
            if (_smoothZoomPointConverter == null)
            {
                return displayBounds;
            }

            var smoothZoomMapBounds = _smoothZoomPointConverter.GetMapDisplayBounds();
            applyRenderTransform(ref smoothZoomMapBounds);

            displayBounds = smoothZoomMapBounds;

            return displayBounds;
        }

        #endregion

        private void applyRenderTransform(ref PointF localPoint)
        {
            if (RenderTransform != null)
            {
                // Scales by the zoomed width and height and offsets by X and Y as fractions of the
                // surface, e.g. point (0.5, 0.5), ZoomedBounds X 0.1, Y 0.2, W 1600, H 1200 on
                // 800x600 gives (880, 720).
                localPoint = new PointF(localPoint.X * RenderTransform.ZoomedBounds.Width + RenderTransform.ZoomedBounds.X * Size.Width,
                                        localPoint.Y * RenderTransform.ZoomedBounds.Height + RenderTransform.ZoomedBounds.Y * Size.Height);
            }
        }

        private void applyRenderTransform(ref Rectangle mapBounds)
        {
            if (RenderTransform == null)
            {
                return;
            }

            // The Location corner and the Right/Bottom corner are transformed separately, and the
            // rectangle is rebuilt from the two results and converted back to integers.
            var bottomPointTransform = (PointF)mapBounds.Location;
            applyRenderTransform(ref bottomPointTransform);

            var topPointTransform = (PointF)new Point(mapBounds.Right, mapBounds.Bottom);
            applyRenderTransform(ref topPointTransform);

            mapBounds = RectangleF
                .FromLTRB(bottomPointTransform.X, bottomPointTransform.Y, topPointTransform.X, topPointTransform.Y)
                .ToRectangle();
        }

        private void updateMapDisplayBounds() => MapDisplayBounds = getMapDisplayBounds();

        private void setMapProviders(Size mapViewSize)
        {
            // Resetting _size means the next Size assignment, even with the same value, passes the
            // equality check and reaches the new providers.
            _size = Size.Empty;
            // One provider per level, keyed by level Id; Dictionary.Add throws if two levels share
            // an Id.
            CurrentMap.Levels.ForEach(map =>
            {
                var provider = _mapSystemFactory.CreateMapProvider(map, mapViewSize);
                MapProviders.Add(map.Id, provider);
                subscribeToProvider(provider);
            });
        }

        private void onPositionChanged() => PositionChanged.Call(this);

        private void onZoomChanged() => ZoomChanged.Call(this);

        /// <summary>
        /// Reads and clears the flag in one atomic step.
        /// </summary>
        private bool isInvalidated() => Interlocked.Exchange(ref _isInvalidated, 0) == 1;

        /// <summary>
        /// Raised through _syncInvoke's AsyncMarshalToUIThreadIfRequired instead of being called
        /// directly on the invalidating thread.
        /// </summary>
        private void onInvalidated() => _syncInvoke.AsyncMarshalToUIThreadIfRequired(() => Invalidated.Call(this));

        private void mapProvider_MapLoadFailed(object sender, DataEventArgs<Exception> dataEventArgs)
        {
            MapLoadFailed.Call(this, dataEventArgs.Data);
        }

        #region Setters

        private void setMapProviderZoom(int value)
        {
            // With no provider the value is stored at once; otherwise the provider's ZoomChanged
            // event brings it back through setZoom.
            if (MapProvider == null)
            {
                setZoom(value);
                return;
            }

            // Notify on update zoom for Interactive map
            MapProvider.Zoom = value;
        }

        private void setZoom(int value)
        {
            if (_zoom == value)
            {
                return;
            }

            _zoom = value;
            // Written back so the current map keeps the last zoom for a later SetMap.
            if (CurrentMap != null)
            {
                CurrentMap.Zoom = _zoom;
            }

            onZoomChanged();
        }

        private void setMapProviderPosition(PointF position)
        {
            if (MapProvider == null)
            {
                setPosition(position);
                return;
            }

            // Notify on update position for Interactive map
            MapProvider.Position = position;
        }

        private void setPosition(PointF value)
        {
            if (_position == value)
            {
                return;
            }

            _position = value;
            // Written back so the current map keeps the last position.
            if (CurrentMap != null)
            {
                CurrentMap.Position = _position;
            }
            onPositionChanged();
        }

        #endregion


        private void processSmoothZoomNextStep()
        {
            // Advances one step; the result says whether a new value was produced for the
            // transform below.
            var isAnimationRunning = _zoomAndPositionAnimation.ProcessNextStep();

            // The first step that sees the animation finished clears the animation flag and
            // requests a render, so point conversion falls back to the provider.
            if (IsSmoothZoomAnimationRunning && _zoomAndPositionAnimation.IsFinished)
            {
                IsSmoothZoomAnimationRunning = false;
                invalidate();
            }

            // The smooth zoom ends fully only once the animation is finished and no tiles are
            // loading.
            if (_zoomAndPositionAnimation.IsFinished && !MapProvider.IsTileLoading)
            {
                stopSmoothZoom();
                invalidate();
                return;
            }

            if (!isAnimationRunning)
            {
                return;
            }

            // The transform is built from the start zoom and centre plus the current animated zoom
            // and offset.
            RenderTransform = MapProvider.GetRenderTransform(_initialZoom,
                                                            _zoomAndPositionAnimation.CurrentValue.ZoomValue,
                                                            _initialZoomPoint,
                                                            _zoomAndPositionAnimation.CurrentValue.ZoomPoint);
        }

        private void stopSmoothZoom()
        {
            if (!IsSmoothZoomInProgress)
            {
                return;
            }

            _zoomAndPositionAnimation.Stop(false);
            IsAutoZoomRunning = false;
            IsSmoothZoomAnimationRunning = false;
            IsSmoothZoomInProgress = false;
            _smoothZoomPointConverter = null;
            // The converter is cleared first, so the bounds recomputed by this setter come from
            // the provider.
            RenderTransform = null;
        }

        /// <summary>
        /// Tile updates request a render, which happens on the next Update call.
        /// </summary>
        private void mapProvider_TilesUpdated(object sender, EventArgs e) => invalidate();
    }
}
