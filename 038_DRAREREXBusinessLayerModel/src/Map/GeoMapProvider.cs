/*
 * Connects a GMap.NET Core to the base map provider's lifecycle and turns the core's tile state
 * into surface tiles. OnStarting sets up the provider and opens the core. OnStartCompleted then
 * attaches the returned worker and the core events, which Stop detaches again. Zoom, size and
 * position changes are pushed into the core, and core events push the position back and repaint.
 * UpdateSurfaceTiles rebuilds Tiles and the display bounds under the core's read locks, and a
 * small status state machine limits failure reports to one per load cycle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using GMap.NET;
using GMap.NET.Internals;
using GMap.NET.MapProviders;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility.Map;
using DRAREREX.Framework.Utility;
using IGMapProvider = GMap.NET.MapProviders.IGMapProvider;

namespace DRAREREX.BusinessLayer.Model.Map
{
	public class GeoMapProvider : MapProviderBase
	{
		/// <summary>
		/// Runs once per type, so the provider language follows the UI culture of the thread that
		/// first uses this class.
		/// </summary>
		static GeoMapProvider()
		{
			initLocalization();
		}

		public GeoMapProvider(IGeoMap map, MapSettings settings) : base(map, settings)
		{
			GMaps.Instance.SQLitePing(); // create instance

			// The core starts with the zoom limits already set on the base, and OnMinZoomChanged
			// and OnMaxZoomChanged keep them in step afterwards.
			_core = new Core { minZoom = MinZoom, maxZoom = MaxZoom };

			_apiKey = settings.ApiKey;
		}

		public override void Stop()
		{
			base.Stop();

			unsubscribeFromCore();

			_core.OnMapClose();
		}

		public override PointF Position
		{
			get
			{
				return _core.Position.ToPointF();
			}
			set
			{
				_core.Position = value.ToPointLatLng();

				OnPositionChanged();
			}
		}

		public int TileSize => (int)_core.MapProvider.Projection.TileSize.Width;

		public override PointF FromLocalToMapPoint(PointF pt)
		{
			// The core works on whole pixels, so the point is rounded first; for example, (10.6,
			// 3.4) becomes (11, 3).
			Point longLat = Point.Round(pt);
			return _core.FromLocalToLatLng(longLat.X, longLat.Y).ToPointF();
		}

		public override PointF FromMapPointToLocal(PointF point)
		{
			GPoint gPoint = _core.FromLatLngToLocal(point.ToPointLatLng());
			// Casting to int truncates toward zero, so 12.9 gives 12 and -0.7 gives 0.
			return new PointF((float)(int)gPoint.X, (float)(int)gPoint.Y);
		}

		public override void StartDrag(Point mouseDown)
		{
			if (!IsStarted)
				return;

			_core.mouseDown = new GPoint(mouseDown.X, mouseDown.Y);

			_core.BeginDrag(_core.mouseDown);

			InvalidateTiles("StartDrag");
		}

		public override void Drag(Point mouseCurrent)
		{
			if (!IsStarted)
				return;

			_core.mouseCurrent = mouseCurrent.ToGPoint();

			_core.Drag(_core.mouseCurrent);

			InvalidateTiles("Drag");
		}

		public override void EndDrag()
		{
			if (!IsStarted)
				return;

			_core.EndDrag();

			_core.GoToCurrentPosition();

			OnPositionChanged();
		}

		public override Size GetMapImagePreferredSizeAtMinZoom(int preferredWidth)
		{
			// Height is the width divided by the tile matrix aspect at MinZoom; a 512 by 256 pixel
			// matrix gives an aspect of 2, so a width of 800 yields 800 by 400.
			return new Size(preferredWidth, (int)(preferredWidth / getAspect()));
		}

		private float getAspect()
		{
			if (!IsStarted)
				return 1f;
			GSize size = _core.MapProvider.Projection.GetTileMatrixSizePixel(MinZoom);
			return ((float)size.Width / (float)size.Height);
		}

		public override Rectangle GetMapBounds()
		{
			return createGeoPointConverter().GetMapBounds();
		}

		public override Rectangle GetMapDisplayBounds()
		{
			return _displayBounds;
		}

		public override async Task<GeocodingResponse> SuggestAddressByKeywordsAsync(string keywords, CancellationToken token = default)
		{
			var provider = _core.MapProvider.GetGeocodingProvider();
			// Without a geocoding provider the result is GeocodingResponse.Unknown and no call is
			// made; ConfigureAwait(false) lets the continuation run off the caller's context.
			return provider != null
				? await provider.SuggestAddressAsync(keywords, token).ConfigureAwait(false)
				: GeocodingResponse.Unknown;
		}

		public override async Task<GeocodingResponse> FindPositionByKeywordsAsync(string keywords,
			CancellationToken token = default)
		{
			var provider = _core.MapProvider.GetGeocodingProvider();
			return provider != null
				? await provider.GetPlacesAsync(keywords, token).ConfigureAwait(false)
				: GeocodingResponse.Unknown;
		}

		public override async Task<GeocodingResponse> FindPositionByPlaceIdAsync(string placeId,
			CancellationToken token = default)
		{
			var provider = _core.MapProvider.GetGeocodingProvider();
			return provider != null
				? await provider.GetPlaceAsync(placeId, token).ConfigureAwait(false)
				: GeocodingResponse.Unknown;
		}

		public override PointF GetValidPosition(PointF position)
		{
			RectLatLng bounds = _core.MapProvider.Projection.Bounds;
			// Longitude is clamped to the projection's left and right edges and latitude to its
			// bottom and top, so an X of 200 becomes 180 when Right is 180.
			position.X = MathHelper.FitToInterval(position.X, (float)bounds.Left, (float)bounds.Right);
			position.Y = MathHelper.FitToInterval(position.Y, (float)bounds.Bottom, (float)bounds.Top);
			return position;
		}

		public override int GetMaxZoomToFitRect(RectLatLng rect)
		{
			return _core.GetMaxZoomToFitRect(rect);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
				_core.Dispose();
		}

		public override ISmoothZoomPointConverter GetSmoothZoomPointConverter()
		{
			return createGeoPointConverter();
		}

		public override float GetScaleTransform(int initialZoom, float zoomValue)
		{
			// Each whole zoom step doubles the scale: going from zoom 3 to 4.5 gives 2^1.5, about
			// 2.83, and going to 2 gives 0.5.
			float pow = zoomValue - initialZoom;
			return (float)Math.Pow(2, pow);
		}

		public override double GetGroundResolution()
		{
			return _core.MapProvider.Projection.GetGroundResolution(Zoom, _core.Position.Lat);
		}

		protected override void OnStarting(DoWorkEventArgs e)
		{
			base.OnStarting(e);

			// The provider must be set before OnMapOpen, whose return value travels through
			// e.Result to OnStartCompleted.
			SetGMapProvider();

			e.Result = _core.OnMapOpen();
		}

		protected override void OnStartCompleted(RunWorkerCompletedEventArgs args)
		{
			base.OnStartCompleted(args);

			if (IsStarted)
			{
				// The value stored by OnStarting is treated as a BackgroundWorker, and each of its
				// progress reports triggers InvalidateTiles.
				var bgw = args.Result as BackgroundWorker;
				bgw.ProgressChanged += invalidateEngage;

				subscribeToCore();
			}
		}

		protected override void OnSizeChanged()
		{
			base.OnSizeChanged();

			_core.OnMapSizeChanged(Size.Width, Size.Height);
		}

		protected override void OnMinZoomChanged()
		{
			base.OnMinZoomChanged();

			_core.minZoom = MinZoom;
		}

		protected override void OnMaxZoomChanged()
		{
			base.OnMaxZoomChanged();

			_core.maxZoom = MaxZoom;
		}

		protected override void OnZoomChanged()
		{
			base.OnZoomChanged();
			_core.Zoom = Zoom;
		}

		private void subscribeToCore()
		{
			_core.OnCurrentPositionChanged += core_OnCurrentPositionChanged;
			_core.OnMapZoomChanged += core_OnMapZoomChanged;
			_core.OnTileLoadStart += core_OnTileLoadStart;
			_core.OnTileLoadComplete += core_OnTileLoadComplete;
		}

		private void unsubscribeFromCore()
		{
			_core.OnCurrentPositionChanged -= core_OnCurrentPositionChanged;
			_core.OnMapZoomChanged -= core_OnMapZoomChanged;
			_core.OnTileLoadStart -= core_OnTileLoadStart;
			_core.OnTileLoadComplete -= core_OnTileLoadComplete;
		}

		protected override void UpdateSurfaceTiles()
		{
			// Returns early while not started, while the core is updating bounds, or when no real
			// map provider is set; Tiles and the display bounds then keep their last values.
			if (!IsStarted || _core.updatingBounds || _core.MapProvider == null || _core.MapProvider == EmptyProvider.Instance)
				return;

			// Both read locks are taken before Tiles is cleared and are released in reverse order
			// in the finally block, so an exception in loadTiles does not leave them held.
			_core.tileDrawingListLock.AcquireReaderLock();
			_core.Matrix.EnterReadLock();

			Tiles.Clear();

			// Stays empty when the core has nothing to draw, and the display bounds are then reset
			// to empty.
			Rectangle newDisplayBounds = Rectangle.Empty;

			bool hasLoadErrors = false;

			try
			{
				if (_core.tileDrawingList.Count > 0)
				{
					hasLoadErrors = _core.FailedLoads.Count > 0;

					loadTiles(out newDisplayBounds);

					// Only NoError moves to ErrorOccured, so a failure that was already reported
					// is not reported again until core_OnTileLoadComplete and core_OnTileLoadStart
					// reset the state.
					if (hasLoadErrors && _mapLoadStatus == GeoMapLoadStatus.NoError)
					{
						_mapLoadStatus = GeoMapLoadStatus.ErrorOccured;
					}
				}
			}
			finally
			{
				_core.Matrix.LeaveReadLock();
				_core.tileDrawingListLock.ReleaseReaderLock();
			}

			// Reporting runs after the locks are released and passes on the last entry in
			// FailedLoads, whose exception may be null.
			if (hasLoadErrors && _mapLoadStatus == GeoMapLoadStatus.ErrorOccured)
			{
				Log.Info("UpdateSurfaceTiles: Error on load surface tiles");

				var exception = _core.FailedLoads.Last().Value;

				if (exception != null)
				{
					Log.Error(exception, "Exception on map loading.");
				}
				OnMapLoadFailed(exception);
				_mapLoadStatus = GeoMapLoadStatus.ErrorReportSent;
			}

			updateDisplayBounds(newDisplayBounds);
		}

		private void loadTiles(out Rectangle newDisplayBounds)
		{
			// The edges start inverted so the first tile sets all four of them; the result is the
			// union of the rectangles of every tile.
			int left = int.MaxValue;
			int top = int.MaxValue;
			int right = int.MinValue;
			int bottom = int.MinValue;

			foreach (var drawTile in _core.tileDrawingList)
			{
				// A tile's view position is its pixel position minus the compensation offset plus
				// the render offset; _core.tileRect is reused for this while the read locks are
				// held.
				_core.tileRect.Location = drawTile.PosPixel;
				_core.tileRect.OffsetNegative(_core.compensationOffset);

				Rectangle rectangle = new Rectangle(
					(int)(_core.tileRect.X + _core.renderOffset.X),
					(int)(_core.tileRect.Y + _core.renderOffset.Y),
					(int)_core.tileRect.Width,
					(int)_core.tileRect.Height
					);

				// The bounds grow before the emptiness check, so tiles without images still count;
				// two 256-pixel tiles at (0,0) and (256,0) give bounds from 0,0 to 512,256.
				left = Math.Min(left, rectangle.Left);
				right = Math.Max(right, rectangle.Right);
				top = Math.Min(top, rectangle.Top);
				bottom = Math.Max(bottom, rectangle.Bottom);

				var tile = _core.Matrix.GetTileWithNoLock(_core.Zoom, drawTile.PosXY);

				if (!tile.NotEmpty)
					continue;

				var validTiles = tile.Overlays.
					Cast<ITileImage>()
					.Where(tileImage => tileImage != null && tileImage.Data != null && !tileImage.IsParent)
					.ToList();

				AddTile(getTileName(drawTile.PosXY, _core.Zoom), rectangle, validTiles, tile.IsImageUpdated);
			}

			newDisplayBounds = Rectangle.FromLTRB(left, top, right, bottom);
		}

		private void updateDisplayBounds(Rectangle newDisplayBounds)
		{
			if (newDisplayBounds != _displayBounds)
			{
				_displayBounds = newDisplayBounds;

				OnMapDisplayBoundsChanged();
			}
		}

		private string getTileName(GPoint posXY, int zoom)
		{
			// Gives names such as x3y5z4 for column 3, row 5 at zoom 4.
			return string.Format("x{0}y{1}z{2}", posXY.X, posXY.Y, zoom);
		}

		protected virtual void SetGMapProvider()
		{
			// Virtual, so a subclass can choose the provider; the proxy's overlay count becomes
			// LayerCount before the key and the custom data are applied.
			_core.MapProvider = ProviderFactory.CreateProviderProxy(Id, ImageFactory);

		    LayerCount = _core.MapProvider.Overlays.Count();

			_core.MapProvider.SetApiKey(_apiKey);

			_core.MapProvider.Customize(Settings.CustomData);
		}

		private void core_OnMapZoomChanged()
		{
			InvalidateTiles("core_OnMapZoomChanged");
		}

		private void core_OnCurrentPositionChanged(PointLatLng point)
		{
			// Sets base.Position rather than this.Position, whose setter would write back into the
			// core and raise OnPositionChanged.
			base.Position = point.ToPointF();

			InvalidateTiles("core_OnCurrentPositionChanged");
		}

		private void core_OnTileLoadStart()
		{
			// A new load after a completed one starts a fresh cycle in which errors can be
			// reported again.
			if (_mapLoadStatus == GeoMapLoadStatus.Complete)
			{
				_mapLoadStatus = GeoMapLoadStatus.NoError;
			}
			InvalidateTiles("core_OnTileLoadStart");
			IsTileLoading = true;
		}

		private void core_OnTileLoadComplete(long elapsedMilliseconds)
		{
			// ErrorOccured is left unchanged here, so a failure that was seen but not yet reported
			// survives until the next UpdateSurfaceTiles.
			if (_mapLoadStatus == GeoMapLoadStatus.NoError || _mapLoadStatus == GeoMapLoadStatus.ErrorReportSent)
			{
				_mapLoadStatus = GeoMapLoadStatus.Complete;
			}
			IsTileLoading = false;
			InvalidateTiles("core_OnTileLoadComplete");
		}

		private void invalidateEngage(object sender, ProgressChangedEventArgs e)
		{
			InvalidateTiles("invalidateEngage");
		}

		private readonly Core _core;
		private readonly string _apiKey;

		private Rectangle _displayBounds;

		private GeoMapLoadStatus _mapLoadStatus;

		private static void initLocalization()
		{
			ProviderProxy.SetProvidersLanguage(mapCultureToSupportedLanguageType(Thread.CurrentThread.CurrentUICulture));
		}

		private static LanguageType mapCultureToSupportedLanguageType(CultureInfo culture)
		{
			LanguageType result;
			var name = culture.Name.ToLower();

			while (culture != CultureInfo.InvariantCulture)
			{
				switch (name)
				{
					case "zh-sg":
						name = "zh-CN";
						break;
					case "zh-cht":
						name = "zh-TW";
						break;
					case "ru-ru":
						name = "ru";
						break;
					case "es-es":
						name = "es";
						break;
				}

				if (Stuff.TryParseStringToEnum(name, out result))
				{
					return result;
				}

				// On a miss the parent culture is tried, so de-AT tries de-at and then de, until
				// the invariant culture ends the walk.
				culture = culture.Parent;
				name = culture.Name.ToLower();
			}

			Framework.BaseUtils.Logging.Log.Warn("[GeoMapProvider] Current application culture is not supported by geo map provider. Fallback to default language (en).");
			return LanguageType.English;
		}

		private GeoPointConverter createGeoPointConverter()
		{
			// The converter is a snapshot, so later zoom, position or size changes do not affect
			// it.
			return new GeoPointConverter(Zoom, Position, Size, _core.MapProvider.Projection, _displayBounds);
		}
	}
}
