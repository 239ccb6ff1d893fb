using global::System;
using global::System.Drawing;
using global::System.Windows.Forms;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The map's 3D scene: its camera looks along -Z at the viewport plane (z = 0), which measures the map view in
    /// pixels, centred on the scene's origin. It keeps the view's state, the map surface that draws the map image, and
    /// raises the frame events the animations run on. (The markers, planes and the rest of IMapScene join it as their
    /// entity classes come into the build.)
    /// </summary>
    public partial class MapScene
    {
        private bool _isVisible;
        private RectangleF _xkratorProjection = new RectangleF(0, -1, 1, 1);
        private double _videoTransparency;
        private IMapViewModeState _mapViewModeState;

        public MapScene(Camera camera, SceneManager sceneManager, IMapSurface mapSurface, IMapAnimationSettings animationSettings)
        {
            Camera = Guard.ArgumentNotNull(camera, nameof(camera));
            SceneManager = Guard.ArgumentNotNull(sceneManager, nameof(sceneManager));
            MapSurface = Guard.ArgumentNotNull(mapSurface, nameof(mapSurface));
            AnimationSettings = animationSettings;
            DefaultSceneCameraFieldOfView = (Real)camera.FieldOfView;
            MapSceneNode = new SceneNode();
            sceneManager.RootSceneNode.AddChild(MapSceneNode);

            MapSurface.ZoomChanged += (s, e) => ZoomValueChanged?.Invoke(this, EventArgs.Empty);
            MapSurface.PositionChanged += (s, e) => ZoomPositionChanged?.Invoke(this, EventArgs.Empty);
            // A map set anew has new providers, which take the view's size from the surface.
            MapSurface.MapSet += (s, e) => MapSurface.Size = SizeInPixels;
        }

        public Camera Camera { get; }

        public SceneManager SceneManager { get; }

        public IMapSurface MapSurface { get; }

        public IMapAnimationSettings AnimationSettings { get; }

        public SceneNode MapSceneNode { get; }

        public BusinessLayer.Model.Map.Map CurrentMap => MapSurface.CurrentMap as BusinessLayer.Model.Map.Map;

        #region Dimensions and projection

        public double Width { get; private set; }

        public double Height { get; private set; }

        public Size SizeInPixels { get; private set; }

        /// <summary>
        /// Pixels per scene unit on the viewport plane.
        /// </summary>
        public double PixelScaleFactor => Height == 0 ? 1 : SizeInPixels.Height / Height;

        /// <summary>
        /// The distance at which the camera's vertical field of view spans the scene's height.
        /// </summary>
        public double CameraToViewportDistance => Height / 2 / global::System.Math.Tan(DefaultSceneCameraFieldOfView / 2);

        public double DefaultSceneCameraFieldOfView { get; }

        public Vector3 DefaultSceneCameraPosition => new Vector3(0, 0, CameraToViewportDistance);

        public Quaternion DefaultSceneCameraOrientation => Quaternion.Identity;

        public event EventHandler DimensionsChanged;

        /// <summary>
        /// Sets the scene and its map surface to the map view's size; force raises DimensionsChanged even when the size is the same.
        /// </summary>
        public void SetDimensions(Size sizeInPixels, bool force)
        {
            if (!force && sizeInPixels == SizeInPixels)
                return;
            SizeInPixels = sizeInPixels;
            Width = sizeInPixels.Width;
            Height = sizeInPixels.Height;
            Camera.AspectRatio = Height == 0 ? 1 : Width / Height;
            MapSurface.Size = sizeInPixels;
            DimensionsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Projects a scene position to viewport pixels (origin at the top left, y down).
        /// </summary>
        public Vertex ProjectPointToViewportPixels(Vector3 position)
        {
            var point = new CameraProjection(this, position).ViewportPointInPixels;
            return new Vertex(point.x, point.y);
        }

        public Point ConvertPositionToLocal(Vector3 position)
        {
            var point = ProjectPointToViewportPixels(position);
            return new Point((int)global::System.Math.Round(point.X), (int)global::System.Math.Round(point.Y));
        }

        /// <summary>
        /// Ray from the scene camera through a mouse point of the viewport.
        /// </summary>
        public Ray GetCameraToViewportRay(Point mouseLocation)
        {
            var scale = PixelScaleFactor;
            var direction = new Vector3(
                (mouseLocation.X - SizeInPixels.Width / 2.0) / scale,
                (SizeInPixels.Height / 2.0 - mouseLocation.Y) / scale,
                -CameraToViewportDistance);
            var node = Camera.ParentNode;
            return node == null
                ? new Ray(Vector3.Zero, direction)
                : new Ray(node.DerivedPosition, node.DerivedOrientation * direction);
        }

        /// <summary>
        /// Where the line from the scene camera to a position crosses the viewport plane (the plane the camera looks
        /// at, CameraToViewportDistance ahead of it): things put there keep their pixel size.
        /// </summary>
        public Vector3 ProjectToScreenPlane(Vector3 position)
        {
            var node = Camera.ParentNode;
            var cameraPosition = node?.DerivedPosition ?? Vector3.Zero;
            var forward = (node?.DerivedOrientation ?? Quaternion.Identity) * -Vector3.UnitZ;
            var offset = position - cameraPosition;
            var depth = offset.Dot(forward);
            return depth == 0 ? position : cameraPosition + offset * (CameraToViewportDistance / depth);
        }

        #endregion

        #region Zoom and position

        public int MapZoom => MapSurface.Zoom;

        public int MinMapZoom => MapSurface.MinZoom;

        public int MaxMapZoom => MapSurface.MaxZoom;

        public PointF MapPosition => MapSurface.Position;

        public event EventHandler ZoomValueChanged;

        public event EventHandler ZoomPositionChanged;

        public double GetCurrentZoom() => MapSurface.Zoom;

        public void SetMapZoomAndPosition(int zoom, PointF position)
        {
            MapSurface.Zoom = zoom;
            MapSurface.Position = position;
        }

        /// <summary>
        /// Without a mouse location the map surface keeps its own zoom point.
        /// </summary>
        public void ZoomMap(int zoom, Point? mouseLocation = null)
        {
            if (mouseLocation.HasValue)
                MapSurface.SetZoomForLocalPoint(zoom, mouseLocation.Value);
            else
                MapSurface.Zoom = zoom;
        }

        public void StopAutoZoomAnimation() => MapSurface.StopAutoZoomAnimation();

        #endregion

        #region State

        public bool IsEnabled { get; set; } = true;

        private bool _isEditMode;

        /// <summary>
        /// The map's edit mode: the markers on the map are editable (moved by dragging) while it is on.
        /// </summary>
        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                _isEditMode = value;
                foreach (var marker in MarkerEntities)
                    marker.IsEditable = value;
            }
        }

        public bool CanZoomDragMap { get; set; } = true;

        public bool IsSearchingOn { get; set; }

        public bool IsStateTransitionInProgress { get; set; }

        public bool IsImmersionModeFixed { get; set; }

        public bool IsMapViewVisible { get; set; }

        public event EventHandler VisibilityChanged;

        public event EventHandler XkratorProjectionChanged;

        public event EventHandler VideoTransparencyChanged;

        public event EventHandler MapViewModeChanged;

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible == value)
                    return;
                _isVisible = value;
                VisibilityChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The part of the viewport the scene draws over; (0, -1, 1, 1) is none.
        /// </summary>
        public RectangleF XkratorProjection
        {
            get => _xkratorProjection;
            set
            {
                if (_xkratorProjection == value)
                    return;
                _xkratorProjection = value;
                XkratorProjectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double VideoTransparency
        {
            get => _videoTransparency;
            set
            {
                if (_videoTransparency == value)
                    return;
                _videoTransparency = value;
                VideoTransparencyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IMapViewModeState MapViewModeState
        {
            get => _mapViewModeState;
            set
            {
                if (_mapViewModeState == value)
                    return;
                var oldMode = MapViewMode;
                _mapViewModeState = value;
                if (oldMode != MapViewMode)
                    MapViewModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// With no mode state the scene shows no map.
        /// </summary>
        public MapViewMode MapViewMode => _mapViewModeState?.MapViewMode ?? MapViewMode.LayoutOnly;

        #endregion

        /// <summary>
        /// The debug switch of the map's context menu (its unlocalised region and virtual-object items); off.
        /// </summary>
        internal static readonly bool DEBUG_MAPS = false;

        #region Cursor

        /// <summary>
        /// Asks the map's view to show the cursor (the map view controller sets it on the video monitor view).
        /// </summary>
        public event DataEventHandler<Cursor> CursorUpdate;

        public void SetCursor(Cursor cursor) => CursorUpdate?.Invoke(this, new DataEventArgs<Cursor>(cursor));

        #endregion

        #region Mouse capture

        /// <summary>
        /// The entity that gets the mouse events while it holds the capture.
        /// </summary>
        internal SceneEntityBase CapturedEntity { get; private set; }

        internal void SetCapturedEntity(SceneEntityBase entity, bool capture)
        {
            if (capture)
                CapturedEntity = entity;
            else if (CapturedEntity == entity)
                CapturedEntity = null;
        }

        #endregion

        #region Frames

        public event EventHandler<FrameTimeEventArgs> FrameStarted;

        public event EventHandler<FrameTimeEventArgs> FrameEnded;

        public void ProcessFrameStarted(FrameTimeEventArgs frameTimeEventArgs)
        {
            keepMapTopAtChangeBar();
            validateXkratorProjectionConstraints();
            FrameStarted?.Invoke(this, frameTimeEventArgs);
        }

        public void ProcessFrameEnded(FrameTimeEventArgs frameTimeEventArgs) => FrameEnded?.Invoke(this, frameTimeEventArgs);

        #endregion

        /// <summary>
        /// Takes the scene's entities out of the scene manager and disposes the map surface it was given (the engine
        /// disposes the scene with itself).
        /// </summary>
        public void Dispose()
        {
            RemoveAllMarkerEntities();
            MapPlane?.Dispose();
            MapPlane = null;
            SceneManager.RootSceneNode.RemoveChild(MapSceneNode);
            MapSurface.Dispose();
        }
    }
}
