using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Linq;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using IDeviceNodeMarkerEntity = DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment.IDeviceNodeMarkerEntity;
using IRelayMarkerEntity = DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment.IRelayMarkerEntity;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The scene's entities by type and name, the projection constraints that follow the map planes, and the map
    /// moves the user makes himself.
    /// </summary>
    public partial class MapScene
    {
        private XkratorProjectionConstraints _xkratorProjectionConstraints;

        /// <summary>
        /// The scene's entities of the type: the map plane and everything under it.
        /// </summary>
        public IEnumerable<T> GetEntities<T>() where T : class, ISceneEntity
        {
            if (MapPlane == null)
                return Enumerable.Empty<T>();
            return new SceneEntityBase[] { MapPlane }.Concat(getDescendants(MapPlane)).OfType<T>();
        }

        /// <summary>
        /// The marker entities whose marker is of the type.
        /// </summary>
        internal IEnumerable<MarkerEntity> GetMarkerEntities<T>() where T : class, IMarker =>
            MarkerEntities.Where(entity => entity.Marker is T);

        /// <summary>
        /// Takes the named marker entities out of the scene.
        /// </summary>
        public void RemoveMarker(string name) => removeMarker<MarkerEntity>(name);

        public bool IsInteriorCreated => MapPlane != null;

        /// <summary>
        /// Creates the map plane, the size of the scene, under the scene's node; the map's image planes come with
        /// its UpdateMap.
        /// </summary>
        public void CreateInterior(bool isViewingOnly, IMapView mapView)
        {
            if (IsInteriorCreated)
                return;
            MapPlane = new MapPlane(this, new SizeF((float)Width, (float)Height));
            MapPlane.AttachTo(MapSceneNode);
        }

        /// <summary>
        /// Gives the map plane the scene's size again.
        /// </summary>
        public void ResizeMapPlane() => MapPlane?.Resize(new SizeF((float)Width, (float)Height));

        /// <summary>
        /// The part of the map the camera sees.
        /// </summary>
        public IMapVisibleArea MapVisibleArea => _mapVisibleArea ?? (_mapVisibleArea = new MapVisibleArea(this));

        private IMapVisibleArea _mapVisibleArea;

        /// <summary>
        /// Set when the zoom indicator's control asks for a zoom, so that the map's incline follows the change bar.
        /// </summary>
        public bool SetInclineWithChangeBar { get; set; }

        /// <summary>
        /// Takes the map places (the addresses found) off the map.
        /// </summary>
        public void RemoveAllMapPlace()
        {
            foreach (var entity in GetMarkerEntities<IMapPlaceMarker>().ToList())
                removeEntity(entity);
        }

        public bool ContainsMarker(string markerName) => MarkerEntities.Any(entity => entity.Name == markerName);

        public void RemoveAllMarkerEntities()
        {
            foreach (var entity in MarkerEntities.ToList())
                removeEntity(entity);
        }

        public void RemoveVideoCamera(string name) => removeMarker<IVideoCameraMarkerEntity>(name);

        public void RemoveSensor(string name) => removeMarker<ISensorMarkerEntity>(name);

        public void RemoveRelay(string name) => removeMarker<IRelayMarkerEntity>(name);

        public void RemoveDeviceNode(string name) => removeMarker<IDeviceNodeMarkerEntity>(name);

        private void removeMarker<T>(string name) where T : class
        {
            foreach (var entity in MarkerEntities.Where(entity => entity.Name == name && entity is T).ToList())
                removeEntity(entity);
        }

        private static void removeEntity(SceneEntityBase entity)
        {
            entity.Detach();
            entity.Dispose();
        }

        public void SetMarkerTitleVisibility(bool isVisible)
        {
            foreach (var entity in MarkerEntities)
                entity.IsTitleLabelVisible = isVisible;
        }

        /// <summary>
        /// The cameras' video thumbnails stand inclined over the map (3D) or face the view.
        /// </summary>
        public void SetMarkerThumbnail3d(bool on)
        {
            foreach (var camera in GetEntities<IVideoCameraMarkerEntity>())
                camera.ShouldVideoFrameBeInclined(on);
        }

        /// <summary>
        /// One zoom level a step (a wheel notch, a zoom indicator's tick).
        /// </summary>
        public int MapZoomDelta => 1;

        /// <summary>
        /// Finds the image plane under a mouse point and the point on it (in scene coordinates); null when the point
        /// is on none.
        /// </summary>
        internal MapImagePlane TryGetPointOnMapForMouseLocation(Point location, out Vector3 point)
        {
            var plane = TryGetMapRelativePositionForMouseLocation(location, out var relativePosition);
            point = plane?.ChildrenHolder.ToAbsolutePosition(relativePosition) ?? Vector3.Zero;
            return plane;
        }

        #region The map's top edge and view mode

        private double _mapTopViewportPosition;

        /// <summary>
        /// The viewport Y (0 at the top, 1 at the bottom) of the map's top edge, where the change bar between the layout
        /// and the map stands.
        /// </summary>
        public double MapTopViewportPosition => _mapTopViewportPosition;

        public event EventHandler ChangeBarPositionChanged;

        internal void SetMapTopViewportPosition(double position)
        {
            if (_mapTopViewportPosition == position)
                return;
            _mapTopViewportPosition = position;
            applyInclineForMapTop();
            ChangeBarPositionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The change bar's place as a part of the viewport's height (dragging the bar sets it).
        /// </summary>
        public double ChangeBarYPosition
        {
            get => MapTopViewportPosition;
            set => SetMapTopViewportPosition(value);
        }

        /// <summary>
        /// The bar keeps its part of the viewport when the view's size changes; its listeners place it anew.
        /// </summary>
        public void UpdateChangeBarPositionOnSizeChange()
        {
            applyInclineForMapTop();
            ChangeBarPositionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks the map view controller for a view mode (it changes the scene's mode state).
        /// </summary>
        public event DataEventHandler<MapViewMode> MapViewModeRequired;

        public void SwitchToMapMode(MapViewMode mode) => MapViewModeRequired?.Invoke(this, new DataEventArgs<MapViewMode>(mode));

        #endregion

        #region Projection constraints

        /// <summary>
        /// While the constraints exist, the projection follows the map planes' top edge (checked each frame).
        /// </summary>
        public void CreateXkratorProjectionConstraints()
        {
            if (_xkratorProjectionConstraints == null)
                _xkratorProjectionConstraints = new XkratorProjectionConstraints(this);
            _xkratorProjectionConstraints.Invalidate();
        }

        public void RemoveXkratorProjectionConstraints() => _xkratorProjectionConstraints = null;

        internal void InvalidateXkratorProjectionConstraints() => _xkratorProjectionConstraints?.Invalidate();

        private void validateXkratorProjectionConstraints() => _xkratorProjectionConstraints?.Validate();

        #endregion

        #region Changes by the user

        /// <summary>
        /// The user zoomed the map (the wheel over a geo map).
        /// </summary>
        public event EventHandler MapZoomChangedByUser;

        /// <summary>
        /// The user moved the map (dragging an image plane).
        /// </summary>
        public event EventHandler MapPositionChangedByUser;

        internal void OnMapZoomChangedByUser() => MapZoomChangedByUser?.Invoke(this, EventArgs.Empty);

        internal void OnMapPositionChangedByUser() => MapPositionChangedByUser?.Invoke(this, EventArgs.Empty);

        #endregion
    }
}
