// Stand-in for GMap.NET's map core (the map library is not served by any registry): the view of a map (centre
// position, zoom, size, drag offset), the tiles that cover it, loaded from the provider when the view changes, and the
// conversions between geographic points and control pixels. Local control pixels are world pixels less the pixel of
// the centre position (compensationOffset) plus the control's centre (renderOffset).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using DRAREREX.Framework.UI.Utility.Map;
using GMap.NET.MapProviders;

namespace GMap.NET.Internals
{
    public delegate void PositionChanged(PointLatLng point);

    public delegate void MapZoomChanged();

    public delegate void TileLoadStart();

    public delegate void TileLoadComplete(long elapsedMilliseconds);

    public class Core : IDisposable
    {
        public int minZoom;

        public int maxZoom;

        public GPoint mouseDown;
        public GPoint mouseCurrent;
        public GPoint renderOffset;
        public GPoint compensationOffset;
        public GRect tileRect;
        public bool updatingBounds;

        public readonly List<DrawTile> tileDrawingList = new List<DrawTile>();
        public readonly FastReaderWriterLock tileDrawingListLock = new FastReaderWriterLock();
        public readonly TileMatrix Matrix = new TileMatrix();
        public readonly Dictionary<LoadTask, Exception> FailedLoads = new Dictionary<LoadTask, Exception>();

        private GMapProvider _provider = EmptyProvider.Instance;
        private PointLatLng _position;
        private int _zoom;
        private int _width;
        private int _height;
        private GPoint _dragPoint;
        private BackgroundWorker _invalidator;

        public event PositionChanged OnCurrentPositionChanged;
        public event MapZoomChanged OnMapZoomChanged;
        public event TileLoadStart OnTileLoadStart;
        public event TileLoadComplete OnTileLoadComplete;

        public GMapProvider MapProvider
        {
            get => _provider;
            set
            {
                _provider = value ?? EmptyProvider.Instance;
                Matrix.Clear();
                tileRect.Width = _provider.Projection.TileSize.Width;
                tileRect.Height = _provider.Projection.TileSize.Height;
                updateView();
            }
        }

        public PointLatLng Position
        {
            get => _position;
            set
            {
                _position = value;
                updateView();
                OnCurrentPositionChanged?.Invoke(_position);
            }
        }

        public int Zoom
        {
            get => _zoom;
            set
            {
                value = Math.Max(minZoom, Math.Min(maxZoom, value));
                if (_zoom == value)
                    return;
                _zoom = value;
                updateView();
                OnMapZoomChanged?.Invoke();
            }
        }

        /// <summary>
        /// Opens the map: the returned worker reports progress each time tiles were loaded.
        /// </summary>
        public BackgroundWorker OnMapOpen()
        {
            _invalidator = new BackgroundWorker { WorkerReportsProgress = true };
            updateView();
            return _invalidator;
        }

        public void OnMapClose()
        {
            _invalidator?.Dispose();
            _invalidator = null;
            Matrix.Clear();
        }

        public void OnMapSizeChanged(int width, int height)
        {
            _width = width;
            _height = height;
            renderOffset = new GPoint(width / 2, height / 2);
            updateView();
        }

        public PointLatLng FromLocalToLatLng(long x, long y)
        {
            return FromLocalToLatLng(x, y, _zoom, _provider.Projection, renderOffset, compensationOffset);
        }

        public GPoint FromLatLngToLocal(PointLatLng point)
        {
            return FromLatLngToLocal(point, _zoom, _provider.Projection, renderOffset, compensationOffset);
        }

        public static PointLatLng FromLocalToLatLng(long x, long y, int zoom, PureProjection projection, GPoint renderOffset, GPoint compensationOffset)
        {
            return projection.FromPixelToLatLng(x - renderOffset.X + compensationOffset.X, y - renderOffset.Y + compensationOffset.Y, zoom);
        }

        public static GPoint FromLatLngToLocal(PointLatLng point, int zoom, PureProjection projection, GPoint renderOffset, GPoint compensationOffset)
        {
            var pixel = projection.FromLatLngToPixel(point, zoom);
            return new GPoint(pixel.X - compensationOffset.X + renderOffset.X, pixel.Y - compensationOffset.Y + renderOffset.Y);
        }

        public void BeginDrag(GPoint point)
        {
            _dragPoint = new GPoint(point.X - renderOffset.X, point.Y - renderOffset.Y);
        }

        public void Drag(GPoint point)
        {
            renderOffset = new GPoint(point.X - _dragPoint.X, point.Y - _dragPoint.Y);
            updateTiles();
        }

        public void EndDrag()
        {
        }

        /// <summary>
        /// Takes the geographic point at the control's centre as the position, the drag offset ending.
        /// </summary>
        public void GoToCurrentPosition()
        {
            var centre = FromLocalToLatLng(_width / 2, _height / 2);
            renderOffset = new GPoint(_width / 2, _height / 2);
            Position = centre;
        }

        /// <summary>
        /// The greatest zoom at which the rectangle fits in the control; minZoom when it fits at none.
        /// </summary>
        public int GetMaxZoomToFitRect(RectLatLng rect)
        {
            int zoom = minZoom;
            for (int i = Math.Max(minZoom, 0); i <= maxZoom && i <= 30; i++)
            {
                var topLeft = _provider.Projection.FromLatLngToPixel(new PointLatLng(rect.Top, rect.Left), i);
                var bottomRight = _provider.Projection.FromLatLngToPixel(new PointLatLng(rect.Bottom, rect.Right), i);
                if (bottomRight.X - topLeft.X > _width || bottomRight.Y - topLeft.Y > _height)
                    break;
                zoom = i;
            }
            return zoom;
        }

        public void Dispose()
        {
            OnMapClose();
        }

        private void updateView()
        {
            compensationOffset = _provider.Projection.FromLatLngToPixel(_position, _zoom);
            updateTiles();
        }

        /// <summary>
        /// Lists the tiles that cover the control and loads those the matrix lacks.
        /// </summary>
        private void updateTiles()
        {
            if (_invalidator == null || _width <= 0 || _height <= 0 || _provider == EmptyProvider.Instance)
                return;

            long tileWidth = _provider.Projection.TileSize.Width, tileHeight = _provider.Projection.TileSize.Height;
            long tiles = _provider.Projection.GetTileMatrixSizePixel(_zoom).Width / tileWidth;
            // world pixels of the control's corners
            long left = compensationOffset.X - renderOffset.X, top = compensationOffset.Y - renderOffset.Y;
            long firstX = Math.Max(0, floorDiv(left, tileWidth)), lastX = Math.Min(tiles - 1, floorDiv(left + _width, tileWidth));
            long firstY = Math.Max(0, floorDiv(top, tileHeight)), lastY = Math.Min(tiles - 1, floorDiv(top + _height, tileHeight));

            var missing = new List<LoadTask>();
            tileDrawingListLock.AcquireWriterLock();
            try
            {
                tileDrawingList.Clear();
                for (long x = firstX; x <= lastX; x++)
                    for (long y = firstY; y <= lastY; y++)
                    {
                        var pos = new GPoint(x, y);
                        tileDrawingList.Add(new DrawTile { PosXY = pos, PosPixel = new GPoint(x * tileWidth, y * tileHeight) });
                        if (!Matrix.Contains(_zoom, pos))
                            missing.Add(new LoadTask(pos, _zoom));
                    }
            }
            finally
            {
                tileDrawingListLock.ReleaseWriterLock();
            }

            if (missing.Count == 0)
                return;

            OnTileLoadStart?.Invoke();
            var watch = Stopwatch.StartNew();
            FailedLoads.Clear();
            foreach (var task in missing)
            {
                var tile = new Tile();
                try
                {
                    var image = _provider.GetTileImage(task.Pos, task.Zoom);
                    if (image != null)
                        tile = new Tile(new[] { image });
                }
                catch (Exception ex)
                {
                    FailedLoads[task] = ex;
                }
                Matrix.SetTile(task.Zoom, task.Pos, tile);
            }
            OnTileLoadComplete?.Invoke(watch.ElapsedMilliseconds);
            _invalidator?.ReportProgress(100);
        }

        private static long floorDiv(long a, long b) => a >= 0 ? a / b : -((-a + b - 1) / b);
    }

    /// <summary>
    /// A tile to draw: its position in tiles and its top-left corner in world pixels.
    /// </summary>
    public struct DrawTile
    {
        public GPoint PosXY;
        public GPoint PosPixel;
    }

    /// <summary>
    /// A tile to load.
    /// </summary>
    public struct LoadTask
    {
        public GPoint Pos;
        public int Zoom;

        public LoadTask(GPoint pos, int zoom)
        {
            Pos = pos;
            Zoom = zoom;
        }
    }

    /// <summary>
    /// The images of a tile, one a layer; the default tile is empty.
    /// </summary>
    public struct Tile
    {
        private readonly PureImage[] _overlays;

        public Tile(PureImage[] overlays)
        {
            _overlays = overlays;
            IsImageUpdated = true;
        }

        public bool NotEmpty => _overlays != null && _overlays.Length > 0;

        public IEnumerable<PureImage> Overlays => _overlays ?? new PureImage[0];

        public bool IsImageUpdated { get; set; }
    }

    /// <summary>
    /// The loaded tiles by zoom and position.
    /// </summary>
    public class TileMatrix
    {
        private readonly Dictionary<(int, long, long), Tile> _tiles = new Dictionary<(int, long, long), Tile>();
        private readonly System.Threading.ReaderWriterLockSlim _lock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);

        public void EnterReadLock() => _lock.EnterReadLock();

        public void LeaveReadLock() => _lock.ExitReadLock();

        public Tile GetTileWithNoLock(int zoom, GPoint pos)
        {
            return _tiles.TryGetValue((zoom, pos.X, pos.Y), out var tile) ? tile : new Tile();
        }

        internal bool Contains(int zoom, GPoint pos)
        {
            _lock.EnterReadLock();
            try { return _tiles.ContainsKey((zoom, pos.X, pos.Y)); }
            finally { _lock.ExitReadLock(); }
        }

        internal void SetTile(int zoom, GPoint pos, Tile tile)
        {
            _lock.EnterWriteLock();
            try { _tiles[(zoom, pos.X, pos.Y)] = tile; }
            finally { _lock.ExitWriteLock(); }
        }

        internal void Clear()
        {
            _lock.EnterWriteLock();
            try
            {
                foreach (var tile in _tiles.Values)
                    foreach (var image in tile.Overlays)
                        if (!image.IsFailedLoad)
                            image.Dispose();
                _tiles.Clear();
            }
            finally { _lock.ExitWriteLock(); }
        }
    }

    /// <summary>
    /// A reader-writer lock.
    /// </summary>
    public class FastReaderWriterLock
    {
        private readonly System.Threading.ReaderWriterLockSlim _lock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);

        public void AcquireReaderLock() => _lock.EnterReadLock();

        public void ReleaseReaderLock() => _lock.ExitReadLock();

        public void AcquireWriterLock() => _lock.EnterWriteLock();

        public void ReleaseWriterLock() => _lock.ExitWriteLock();
    }
}
