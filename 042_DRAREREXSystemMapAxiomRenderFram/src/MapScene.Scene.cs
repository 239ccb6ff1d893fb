using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Linq;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts.Entities;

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
        public void RemoveMarker(string name)
        {
            foreach (var entity in MarkerEntities.Where(entity => entity.Name == name).ToList())
            {
                entity.Detach();
                entity.Dispose();
            }
        }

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
