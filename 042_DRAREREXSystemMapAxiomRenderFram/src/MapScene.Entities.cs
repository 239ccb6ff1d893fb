using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Linq;
using global::System.Windows.Forms;
using Axiom.Math;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The map scene's entities: the map plane with its level image planes, the markers on them, and the mouse input
    /// the planes pass on to the scene.
    /// </summary>
    public partial class MapScene
    {
        private const double UPPER_LEVEL_TRANSPARENCY = 0.5;

        /// <summary>
        /// The plane that holds the map's level image planes; null until the interior is created.
        /// </summary>
        internal MapPlane MapPlane { get; private set; }

        /// <summary>
        /// Every marker entity under the map plane, pinned ones included.
        /// </summary>
        internal IEnumerable<MarkerEntity> MarkerEntities => getDescendants(MapPlane).OfType<MarkerEntity>();

        private static IEnumerable<SceneEntityBase> getDescendants(SceneEntityBase entity)
        {
            if (entity == null)
                yield break;
            foreach (var child in entity.Children.ToArray())
            {
                yield return child;
                foreach (var descendant in getDescendants(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// Shows the marker as far as its own rules allow (inside its image plane, not absorbed by a cluster).
        /// </summary>
        internal void UpdateMarkerVisibility(MarkerEntity marker)
        {
            marker.IsVisible = ShowOfflineCameras || !(marker is IVideoCameraMarkerEntity camera && camera.State.Disconnected);
        }

        private bool _showOfflineCameras = true;

        public event EventHandler ShowOfflineCamerasChanged;

        /// <summary>
        /// Off, the cameras that lost their connection are hidden.
        /// </summary>
        public bool ShowOfflineCameras
        {
            get => _showOfflineCameras;
            set
            {
                if (_showOfflineCameras == value)
                    return;
                _showOfflineCameras = value;
                foreach (var camera in MarkerEntities.Where(entity => entity is IVideoCameraMarkerEntity).ToList())
                    UpdateMarkerVisibility(camera);
                ShowOfflineCamerasChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void ToggleSwitchDisplayOfflineCameras(bool isVisible) => ShowOfflineCameras = isVisible;

        /// <summary>
        /// Deselects every marker but the given one (null deselects all).
        /// </summary>
        internal void RemoveSelectionExcept(MarkerEntity marker)
        {
            foreach (var other in MarkerEntities.Where(entity => entity != marker))
                other.IsSelected = false;
        }

        /// <summary>
        /// With several levels the ones above the lowest are drawn half transparent, so the lower levels show through.
        /// </summary>
        internal void UpdateLevelsTransparency()
        {
            if (MapPlane == null)
                return;
            var hasLevels = MapPlane.MapImages.Values.Any(plane => plane.LevelIndex > 0);
            foreach (var plane in MapPlane.MapImages.Values)
                plane.Transparency.TargetValue = hasLevels && plane.LevelIndex > 0 ? UPPER_LEVEL_TRANSPARENCY : 0;
        }

        /// <summary>
        /// Finds the image plane under a mouse point (the given plane only, or the nearest of the map's visible planes)
        /// and the point's position relative to the plane's children; null when the point is on none (or, considering the
        /// change bar, above it, where the layout is shown).
        /// </summary>
        internal MapImagePlane TryGetMapRelativePositionForMouseLocation(Point location, out Vector3 relativePosition, MapImagePlane plane = null, bool considerChangeBar = false)
        {
            relativePosition = Vector3.Zero;
            if (considerChangeBar && location.Y < ChangeBarYPosition * SizeInPixels.Height)
                return null;
            var ray = GetCameraToViewportRay(location);
            var planes = plane != null
                ? new[] { plane }
                : MapPlane?.MapImages.Values.Where(image => image.IsVisible && !image.IsDisposed) ?? Enumerable.Empty<MapImagePlane>();
            var hit = planes
                .Select(image => new { Plane = image, Result = image.IntersectsWith(ray) })
                .Where(pair => pair.Result.Hit)
                .OrderBy(pair => pair.Result.Distance)
                .FirstOrDefault();
            if (hit == null)
                return null;
            relativePosition = hit.Plane.ChildrenHolder.ToRelativePosition(ray.GetPoint(hit.Result.Distance));
            return hit.Plane;
        }

        /// <summary>
        /// The viewport Y (0 at the top, 1 at the bottom) of the highest top edge of the map's image planes: the part of
        /// the viewport above it is left to the layout.
        /// </summary>
        internal double GetXkratorBottomViewportPosition()
        {
            var topEdges = MapPlane?.MapImages.Values.Select(plane => plane.GetTopEdgeViewportPosition(Camera)).Where(y => !double.IsNaN(y)).ToList();
            return topEdges == null || topEdges.Count == 0 ? 0 : global::System.Math.Min(1, global::System.Math.Max(0, topEdges.Min()));
        }

        #region Mouse

        public bool IsMouseSupported => IsVisible && IsEnabled;

        public event EventHandler MouseLeave;
        public event EventHandler MouseEnter;
        public event EventHandler<ChainedMouseEventArgs> MouseDown;
        public event EventHandler<ChainedMouseEventArgs> MouseUp;
        public event EventHandler<ChainedMouseEventArgs> MouseClick;
        public event EventHandler<ChainedMouseEventArgs> MouseMove;
        public event EventHandler<ChainedMouseEventArgs> MouseWheel;

        /// <summary>
        /// A click on an image plane that the plane did not take.
        /// </summary>
        public event EventHandler<ChainedMouseEventArgs> MapImagePlaneMouseClick;

        public void ProcessMouseDown(ChainedMouseEventArgs e) => MouseDown?.Invoke(this, e);

        public void ProcessMouseUp(ChainedMouseEventArgs e) => MouseUp?.Invoke(this, e);

        public void ProcessMouseMove(ChainedMouseEventArgs e) => MouseMove?.Invoke(this, e);

        public void ProcessMouseClick(ChainedMouseEventArgs e) => MouseClick?.Invoke(this, e);

        public void ProcessMouseWheel(ChainedMouseEventArgs e) => MouseWheel?.Invoke(this, e);

        public void ProcessMouseEnter() => MouseEnter?.Invoke(this, EventArgs.Empty);

        public void ProcessMouseLeave() => MouseLeave?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The entity holding the capture loses it.
        /// </summary>
        public void ProcessLostMouseCapture()
        {
            var entity = CapturedEntity;
            CapturedEntity = null;
            entity?.ProcessLostCapture();
        }

        public bool MouseClickDistanceMet(Point currentMouseLocation, Point mouseDownLocation)
        {
            var dragSize = SystemInformation.DragSize;
            return global::System.Math.Abs(currentMouseLocation.X - mouseDownLocation.X) < dragSize.Width
                   && global::System.Math.Abs(currentMouseLocation.Y - mouseDownLocation.Y) < dragSize.Height;
        }

        /// <summary>
        /// A right click on the map that no marker took asks for the map's context menu.
        /// </summary>
        public event DataEventHandler<Point> RequestToShowContextMenuForMapScene;

        internal void OnMapImagePlaneMouseClick(MapImagePlane plane, ChainedMouseEventArgs e)
        {
            MapImagePlaneMouseClick?.Invoke(plane, e);
            if (e.Button == MouseButtons.Right)
                RequestToShowContextMenuForMapScene?.Invoke(this, new DataEventArgs<Point>(e.Location));
        }

        #endregion
    }
}
