/*
 * Shows an interactive map preview, with a map surface drawn behind a digital zoom control that
 * sits at the left edge, vertically centred. The widget mirrors the surface's Zoom and Position
 * through surface events and keeps the surface sized to itself. It also repaints when the surface
 * is invalidated or changes its render transform. SetMap loads the map and decides whether
 * dragging and zooming are allowed. It then configures the zoom control from MinZoom, MaxZoom and
 * DefaultZoomValue, so those should be set first. Left-button drags beyond half the system drag
 * size pan the map, and the mouse wheel moves the zoom one level at a time.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapPreview;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.MapPreview
{
	public class MapPreview : Widget.Widget, IMapPreview
	{
		#region Fields

		private readonly SpringLayout _layout;

		private readonly IDigitalOnScreenZoom _digitalZoom;

		private readonly IMapPreviewRenderer _renderer;

		private readonly IMapSurface _mapSurface;

		/// <summary>
		/// The point where the left button went down, used both for the drag threshold and as the
		/// drag start point.
		/// </summary>
		private Point _mouseDownLocation;
		/// <summary>
		/// The last point passed to the surface while dragging, kept so moves that do not change
		/// the position are skipped.
		/// </summary>
		private Point _lastMouseLocation;
		private bool _isDragStarted;
		/// <summary>
		/// Set by SetMap, this flag gates wheel zoom, dragging, zoom requests and the zoom
		/// control's visibility.
		/// </summary>
		private bool _canZoomDragMap;

		/// <summary>
		/// The system drag rectangle, read once when the widget is constructed.
		/// </summary>
		private Size _dragSize = SystemInformation.DragSize;


		#endregion

		#region Initialization

		public MapPreview(string skinId, IMapSurface mapSurface, IUIControlsFactory factory, IMapPreviewRenderer renderer)
			: base(skinId, renderer, factory.LayerFactory)
		{
			_mapSurface = Guard.ArgumentNotNull(mapSurface, nameof(mapSurface));
			_renderer = Guard.ArgumentNotNull(renderer, nameof(renderer));

			_layout = new SpringLayout();
			Layout = _layout;

			_digitalZoom = factory.CreateDigitalOnScreenZoomControl();
			Controls.Add(_digitalZoom);

			BackgroundImageLayout = ImageLayoutType.Stretch;

			// These subscriptions are removed again in Dispose.
			_mapSurface.ZoomChanged += mapSurface_ZoomChanged;
			_mapSurface.PositionChanged += mapSurface_PositionChanged;
			_mapSurface.RenderTransformChanged += mapSurface_RenderTransformChanged;
			_mapSurface.Invalidated += mapSurface_Invalidated;
			_mapSurface.MapSet += onMapSet;

			subscribeToDigitalZoom();
		}

		#endregion

		#region IMapPreview implementation

		public IMapPreviewStyle Style { get; set; }

		public int MinZoom { get; set; }
		public int MaxZoom { get; set; }

		/// <summary>
		/// Zoom is updated only from the surface's ZoomChanged event, never written directly.
		/// </summary>
		public int Zoom { get; private set; }

		public int DefaultZoomValue { get; set; }

		public PointF DefaultPosition { get; set; }

		/// <summary>
		/// Position is mirrored from the surface's PositionChanged event.
		/// </summary>
		public PointF Position { get; private set; }

		public IEnumerable<string> MapLayers 
		{
			get
			{
				return _mapSurface.Layers;
			}
		}

		public void SetMap(IMap map, Size mapViewSize)
		{
			// For MapPreview treat map with image resource with Default Image as null map.
			if (map != null)
			{
				IMapImageResource imageResource = map.ImageResource;
				if (imageResource != null && imageResource.IsDefault)
				{
					map = null;
				}
			}

			// The surface gets the map first, because setMapZoomDragCapability reads its
			// CurrentMap and initDigitalZoom reads the resulting flag.
			_mapSurface.SetMap(map, mapViewSize);
			_mapSurface.StartMapProviders();

			setMapZoomDragCapability();

			initDigitalZoom();
		}

		/// <summary>
		/// The surface is resized to the widget whenever a map is set, just as OnSizeChanged does
		/// on every resize.
		/// </summary>
		private void onMapSet(object sender, EventArgs e)
		{
			_mapSurface.Size = Size;
		}

		#endregion

		#region IDisposable implementation

		/// <summary>
		/// After the base disposal, the handlers are detached and the surface itself is disposed,
		/// so the widget owns the surface it was given.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			_mapSurface.ZoomChanged -= mapSurface_ZoomChanged;
			_mapSurface.PositionChanged -= mapSurface_PositionChanged;
			_mapSurface.RenderTransformChanged -= mapSurface_RenderTransformChanged;
			_mapSurface.Invalidated -= mapSurface_Invalidated;
			_mapSurface.MapSet -= onMapSet;

			_mapSurface.Dispose();
		}

		#endregion

		#region Private methods

		protected override void OnSizeChanged()
		{
			base.OnSizeChanged();
			_mapSurface.Size = Size;
		}

		#endregion

		protected override void OnSkinApplied()
		{
			setLayoutConstraints();

			base.OnSkinApplied();
		}

		/// <summary>
		/// Only the left button records positions and captures the mouse, but the event is marked
		/// trapped for every button.
		/// </summary>
		protected override void OnMouseDown(ChainedMouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button != MouseButtons.Left)
			{
				return;
			}

			_lastMouseLocation = e.Location;
			_mouseDownLocation = e.Location;
			Capture = true;

			tryStartMapDrag(e);

			e.Trapped = true;
		}

		/// <summary>
		/// Capture is released on any button up, while the drag is ended only if one was started.
		/// </summary>
		protected override void OnMouseUp(ChainedMouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (_isDragStarted)
			{
				stopMapDrag();
			}

			Capture = false;

			e.Trapped = true;
		}

		/// <summary>
		/// tryStartMapDrag checks that the left button is held, so plain hovering never starts a
		/// drag.
		/// </summary>
		protected override void OnMouseMove(ChainedMouseEventArgs e)
		{
			base.OnMouseMove(e);

			tryStartMapDrag(e);

			if (_isDragStarted)
			{
				dragMap(e.Location);
			}

			e.Trapped = true;
		}

		protected override void OnMouseWheel(ChainedMouseEventArgs e)
		{
			base.OnMouseWheel(e);

			if (_canZoomDragMap && !_isDragStarted)
			{
				// A negative delta zooms out one level and any other delta zooms in one level,
				// around the cursor. For example, zoom 5 with delta -120 becomes 4.
				int newZoom = e.Delta < 0 ? _mapSurface.Zoom - 1 : _mapSurface.Zoom + 1;
				_mapSurface.SetZoomForLocalPoint(newZoom, e.Location);
			}

			e.Trapped = true;
		}

		protected override void OnDrawBackground(IGraphics graphics)
		{
			// The surface is updated before the base background drawing runs.
			_mapSurface.Update();

			base.OnDrawBackground(graphics);
		}

		/// <summary>
		/// The delta only detects a move of zero; the surface receives the absolute mouse location.
		/// </summary>
		private void dragMap(Point currentMouseLocation)
		{
			var deltaForDrag = new Point(_lastMouseLocation.X - currentMouseLocation.X, _lastMouseLocation.Y - currentMouseLocation.Y);

			if (deltaForDrag.IsEmpty)
			{
				return;
			}

			_mapSurface.Drag(currentMouseLocation);

			_lastMouseLocation = currentMouseLocation;
		}

		private void startMapDrag()
		{
			// A drag starts only if the press landed inside the map bounds; a press outside them
			// never pans.
			if (_mapSurface.GetMapBounds().Contains(_mouseDownLocation))
			{
				_isDragStarted = true;
				this.SetCursor(ResourceManager.Cursors.DragHand);
				_mapSurface.StartDrag(_mouseDownLocation);
			}
		}

		private void stopMapDrag()
		{
			_isDragStarted = false;
			this.SetCursor(Cursors.Default);
			_mapSurface.EndDrag();
		}

		/// <summary>
		/// Each axis uses half of the system drag size. For example, with a 4x4 drag size, moving 2
		/// pixels in X gives 2*2 &gt;= 4 and starts the drag.
		/// </summary>
		private bool mouseDistanceMet(Point currentMouseLocation, Point mouseDownLocation)
		{
			return Math.Abs(currentMouseLocation.X - mouseDownLocation.X) * 2 >= _dragSize.Width ||
				   Math.Abs(currentMouseLocation.Y - mouseDownLocation.Y) * 2 >= _dragSize.Height;
		}

		#region LayoutConstraints
		
		private void setDigitalZoomConstraints()
		{
			// Earlier constraints for the zoom control are removed so that re-applying a skin
			// replaces them. The left indent falls back to 0 when Style is null.
			_layout.RemoveLayoutControl(_digitalZoom);
			int digitalZoomLeftIndent = Style?.DigitalZoomLeftIndent ?? 0;

			_layout.SetConstraint(Edge.Left, _digitalZoom, digitalZoomLeftIndent,
			                     Edge.Left, this);
			_layout.SetConstraint(Edge.CenterY, _digitalZoom, 0,
			                     Edge.CenterY, this);

			Spring panelHeight = _layout.GetConstraint(Edge.Height, this);
			// The zoom control's height is tied to half of the widget's height spring, so it
			// scales as the widget resizes.
			_layout.GetConstraints(_digitalZoom).Height = Spring.Scale(panelHeight, 0.5f);
		}

		private void setLayoutConstraints()
		{
			setDigitalZoomConstraints();
		}
		
		#endregion

		#region IMapSurface events handlers

		/// <summary>
		/// The widget repaints and the renderer's style is invalidated together;
		/// RenderTransformChanged does the same.
		/// </summary>
		private void mapSurface_Invalidated(object sender, EventArgs e)
		{
			Invalidate();
			_renderer.InvalidateStyle();
		}

		private void mapSurface_ZoomChanged(object sender, EventArgs e)
		{
			// The mirrored Zoom and the zoom control's value are updated together.
			Zoom = _mapSurface.Zoom;
			setDigitalZoomValue(_mapSurface.Zoom);
		}

		private void mapSurface_PositionChanged(object sender, EventArgs e)
		{
			Position = _mapSurface.Position;
		}

		private void mapSurface_RenderTransformChanged(object sender, EventArgs e)
		{
			Invalidate();
			_renderer.InvalidateStyle();
		}

		#endregion

		#region Digital zoom
		
		private void subscribeToDigitalZoom()
		{
			_digitalZoom.DefaultZoomRequested += digitalZoom_DefaultZoomRequested;
			_digitalZoom.ZoomChangeRequested += digitalZoom_ZoomChangeRequested;
		}

		private void initDigitalZoom()
		{
			// The control is hidden and left unconfigured when zooming and dragging are not
			// allowed.
			_digitalZoom.IsVisible = _canZoomDragMap;
			if (!_digitalZoom.IsVisible)
			{
				return;
			}

			var zoomSteps = createZoomSteps();
			_digitalZoom.InitZoomSteps(zoomSteps);

			// The control shows the current map's zoom when a map is loaded, otherwise
			// DefaultZoomValue.
			setDigitalZoomValue(_mapSurface?.CurrentMap != null ? _mapSurface.CurrentMap.Zoom : DefaultZoomValue);
		}

		private IReadOnlyCollection<float> createZoomSteps()
		{
			// An empty step list is returned when the range has one value or both bounds are still
			// at the int extremes. Otherwise there is one step per integer, so MinZoom 3 and
			// MaxZoom 6 give 3, 4, 5, 6.
			if (MinZoom == MaxZoom || MinZoom == int.MinValue && MaxZoom == int.MaxValue)
			{
				return Array.Empty<float>();
			}

			List<float> zoomSteps = new List<float>();
			for (float zoom = MinZoom; zoom <= MaxZoom; zoom++)
			{
				zoomSteps.Add(zoom);
			}

			return zoomSteps;
		}

		private void digitalZoom_DefaultZoomRequested(object sender, EventArgs e)
		{
			setMapZoomForCurrentPosition(DefaultZoomValue);
		}

		private void digitalZoom_ZoomChangeRequested(object sender, DataEventArgs<float> e)
		{
			// The requested float value is truncated to an integer zoom level.
			setMapZoomForCurrentPosition((int)e.Data);
		}

		private void setDigitalZoomValue(int newValue)
		{
			_digitalZoom.CurrentZoomValue = newValue;
			checkDefaultZoomValue();
		}

		/// <summary>
		/// DefaultZoomValue is pushed to the control every time the current value is set.
		/// </summary>
		private void checkDefaultZoomValue()
		{
			_digitalZoom.DefaultZoomValue = DefaultZoomValue;
		}

		private void setMapZoomForCurrentPosition(int zoom)
		{
			if (_canZoomDragMap)
			{
				// The zoom is centred on the surface's middle. For example, an 801x601 surface
				// gives the point (400, 300).
				var mapSurfaceCenter = new Point(
					(int)(_mapSurface.Size.Width / 2f),
					(int)(_mapSurface.Size.Height / 2f));

				_mapSurface.SetZoomForLocalPoint(zoom, mapSurfaceCenter);
			}
		}

		#endregion

		private void tryStartMapDrag(ChainedMouseEventArgs e)
		{
			if (_canZoomDragMap && e.Button == MouseButtons.Left && !_isDragStarted && mouseDistanceMet(e.Location, _mouseDownLocation))
			{
				startMapDrag();
			}
		}

		private void setMapZoomDragCapability()
		{
			IMap currentMap = _mapSurface.CurrentMap;
			// Geo maps always allow zoom and drag. Other maps allow it only with a non-default
			// image resource, and a null map allows neither.
			_canZoomDragMap = currentMap != null && (currentMap is IGeoMap || currentMap.ImageResource != null && !currentMap.ImageResource.IsDefault);
		}
	}
}
