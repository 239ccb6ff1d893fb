using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Linq;
using global::System.Windows.Forms;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using IDeviceNodeMarkerEntity = DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment.IDeviceNodeMarkerEntity;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The scene's markers as the marker controllers create them (each on the image plane of its map, at its relative
    /// position, moved by dragging), the events their clicks and drags raise, offline cameras, clusters, the cameras'
    /// neighbours and the prediction of where a tracked object appears next.
    /// </summary>
    public partial class MapScene : IMapScene
    {
        /// <summary>
        /// A camera's neighbour lies on a side when it is within a quarter turn around that side's direction.
        /// </summary>
        private const double SIDE_HALF_ANGLE = global::System.Math.PI / 4;

        private IVideoCameraStyle _videoCameraStyle;

        /// <summary>
        /// Made at the first camera marker: the style's link-line dots load from the theme, which the render engine
        /// sets up (a scene with no camera needs none).
        /// </summary>
        private IVideoCameraStyle videoCameraStyle => _videoCameraStyle ??= new VideoCameraStyle
        {
            // The sector colours follow the link-line dots the style shows for the same states.
            SectorColor =
            {
                [VideoCameraStyle.STATE_NOT_ARMED] = Color.Green,
                [VideoCameraStyle.STATE_ARMED] = Color.Yellow,
                [VideoCameraStyle.STATE_ALERT] = Color.Orange,
            }
        };

        public event DataEventHandler<string> CameraSelected;
        public event DataEventHandler<string> RequestToRemoveMarker;
        public event EventHandler<InactiveCameraClickedEventArgs> InactiveCameraClicked;
        public event DataEventHandler<Guid> TransitionToLinkedMapRequested;
        public event EventHandler<VideoCameraMarkerClickEventArgs> VideoCameraMarkerMouseClick;
        public event DataEventHandler<ISceneEntity> MarkerEntityDragStarted;
        public event KeyValueDataEventHandler<string, DateTime?> TrackedObjectAppearanceExpectedInCamera;

        /// <summary>
        /// Laid down, the map plane (the scene's size) reaches as deep as the scene is high.
        /// </summary>
        public double Depth => Height;

        #region Creating markers

        public IVideoCameraMarkerEntity CreateCameraMarkerEntity(IMap map, IVideoCameraMarker marker, bool onlyViewOnArm)
        {
            var entity = new VideoCameraMarkerEntity(this, marker, FieldOfView.FromFieldOfView(marker.FieldOfView), videoCameraStyle, onlyViewOnArm);
            entity.SelectedChanged += (s, e) =>
            {
                if (entity.IsSelected)
                    CameraSelected?.Invoke(this, new DataEventArgs<string>(entity.Name));
            };
            entity.MouseClick += (s, e) => onVideoCameraMarkerClick(entity, e);
            addMarkerEntity(map, entity);
            UpdateMarkerVisibility(entity);
            return entity;
        }

        public IMarkerEntity CreateEquipmentMarkerEntity(IMap map, IIpDeviceEquipmentMarker marker)
        {
            IpDeviceEquipmentMarkerEntity entity;
            switch (marker)
            {
                case IRelayMarker _:
                    entity = new RelayMarkerEntity(this, marker);
                    break;
                case IMicrophoneMarker _:
                    entity = new MicrophoneMarkerEntity(this, marker);
                    break;
                case ISpeakerMarker _:
                    entity = new SpeakerMarkerEntity(this, marker);
                    break;
                default:
                    entity = new SensorMarkerEntity(this, marker);
                    break;
            }
            return addMarkerEntity(map, entity);
        }

        public IDeviceNodeMarkerEntity CreateDeviceMarkerEntity(IMap map, IDeviceNodeMarker marker, IDevice device) =>
            addMarkerEntity(map, new DeviceNodeMarkerEntity(this, marker, device));

        public ITransitionToLinkedMapMarkerEntity CreateTransitionToLinkedMapMarkerEntity(IMap map, ITransitionToLinkedMapMarker marker)
        {
            var entity = new TransitionToLinkedMapMarkerEntity(this, marker);
            entity.MouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Left && !IsEditMode)
                    TransitionToLinkedMapRequested?.Invoke(this, new DataEventArgs<Guid>(marker.LinkedMap));
            };
            return addMarkerEntity(map, entity);
        }

        internal RegionEntity CreateRegion(IMap map, BusinessLayer.Model.Map.RegionMarker marker) => addMarkerEntity(map, new RegionEntity(this, marker));

        internal ClusterMarkerEntity CreateClusterMarker(IMap map, BusinessLayer.Model.Map.ClusterMarker marker) => addMarkerEntity(map, new ClusterMarkerEntity(this, marker));

        /// <summary>
        /// The marker entity of the named marker; null when the scene has none.
        /// </summary>
        internal MarkerEntity GetMarkerEntity(string name) => MarkerEntities.FirstOrDefault(entity => entity.Name == name);

        /// <summary>
        /// Puts the entity on its map's image plane at its marker's position; a drag moves it, and its requests reach the
        /// scene's listeners.
        /// </summary>
        private T addMarkerEntity<T>(IMap map, T entity) where T : MarkerEntity
        {
            if (MapPlane != null && MapPlane.MapImages.TryGetValue(map.Name, out var plane))
            {
                entity.AttachTo(plane.ChildrenHolder);
                entity.LocalPosition = entity.Marker.RelativePosition;
                plane.UpdateMapPosition(new MarkerEntity[] { entity });
            }
            entity.IsEditable = IsEditMode;
            entity.DragBehavior = entity.DragBehavior ?? (entity is IpDeviceEquipmentMarkerEntity equipment
                ? new IpDeviceEquipmentMarkerReposition(equipment)
                : new MarkerEntityReposition(entity));
            entity.DragBehavior.DragStarted += (s, e) => MarkerEntityDragStarted?.Invoke(this, e);
            entity.RequestToRemove += (s, e) => RequestToRemoveMarker?.Invoke(this, new DataEventArgs<string>(entity.Name));
            entity.RequestToShowContextMenu += (s, e) => RequestToShowContextMenuForMarker?.Invoke(entity, e);
            return entity;
        }

        /// <summary>
        /// A marker's request for its context menu (the sender is the marker entity).
        /// </summary>
        public event DataEventHandler<Point> RequestToShowContextMenuForMarker;

        private void onVideoCameraMarkerClick(VideoCameraMarkerEntity camera, ChainedMouseEventArgs e)
        {
            if (!camera.IsActivated)
            {
                InactiveCameraClicked?.Invoke(this, new InactiveCameraClickedEventArgs(camera.Name));
                return;
            }
            VideoCameraMarkerMouseClick?.Invoke(camera, new VideoCameraMarkerClickEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta)
            {
                CameraName = camera.Name,
                WasSelectedBeforeClick = camera.WasSelectedBeforeClick,
            });
        }

        public VideoCameraFieldOfView GetDefaultFieldOfView() =>
            MapPlane?.MapImage?.GetDefaultFieldOfView() ?? new FieldOfView { Angle = (float)Axiom.Math.Utility.DegreesToRadians(60), Direction = -Vector3.UnitY }.ToFieldOfView();

        /// <summary>
        /// A marker dragged in from outside stands on its point: the mouse holds its billboard's centre, half its height
        /// above the point.
        /// </summary>
        public Point GetVideoCameraNodeOffsetFromCenter() => getNodeOffsetFromCenter<VideoCameraMarkerEntity>();

        public Point GetTransitionToLinkedMapNodeOffsetFromCenter() => getNodeOffsetFromCenter<TransitionToLinkedMapMarkerEntity>();

        private Point getNodeOffsetFromCenter<T>() where T : BillboardMarkerEntity
        {
            var marker = GetEntities<T>().FirstOrDefault();
            return marker == null ? Point.Empty : new Point(0, (int)global::System.Math.Round(marker.Height * PixelScaleFactor / 2));
        }

        #endregion

        #region Clusters, visibility

        public void PinToCluster(string clusterMarker, IMarkerEntity marker) =>
            GetEntities<ClusterMarkerEntity>().FirstOrDefault(cluster => cluster.Name == clusterMarker)?.Pin(marker);

        /// <summary>
        /// Whether a point (relative to the base image plane) shows inside the viewport.
        /// </summary>
        public bool IsPointVisibleOnMap(Vector3 markerRelative)
        {
            var plane = MapPlane?.MapImage;
            if (plane == null)
                return false;
            var point = ConvertPositionToLocal(plane.ChildrenHolder.ToAbsolutePosition(markerRelative));
            return new Rectangle(Point.Empty, SizeInPixels).Contains(point);
        }

        #endregion

        #region Zooming to markers

        /// <summary>
        /// Moves the map so that the named markers stand in the middle of the view, zoomed in as far as they all fit.
        /// </summary>
        public void AdjustZoomAndPositionForMarkers(IEnumerable<string> markers)
        {
            var names = new HashSet<string>(markers);
            var points = MarkerEntities.Where(entity => names.Contains(entity.Name))
                .Select(entity => (PointF)ConvertPositionToLocal(entity.GetMapPosition())).ToList();
            if (points.Count == 0 || SizeInPixels.IsEmpty)
                return;
            var bounds = RectangleF.FromLTRB(points.Min(p => p.X), points.Min(p => p.Y), points.Max(p => p.X), points.Max(p => p.Y));
            var center = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            // Each zoom level doubles the map's scale.
            var scale = global::System.Math.Min(SizeInPixels.Width / global::System.Math.Max(bounds.Width, 1f), SizeInPixels.Height / global::System.Math.Max(bounds.Height, 1f));
            var zoom = global::System.Math.Max(MinMapZoom, global::System.Math.Min(MaxMapZoom, MapZoom + (int)global::System.Math.Floor(global::System.Math.Log(scale, 2))));
            MapSurface.StartAutoZoomAnimation(zoom, MapSurface.FromLocalToMapPoint(center), AnimationSettings?.MapSlideAnimationTime ?? 0);
        }

        #endregion

        #region Neighbours and prediction

        /// <summary>
        /// The nearest camera on the given side of the named one (sides taken from the way its sector looks), on the
        /// same image plane; null when there is none.
        /// </summary>
        public string GetCameraNearestNeighborAt(Side side, string cameraName)
        {
            var cameras = GetEntities<VideoCameraMarkerEntity>().ToList();
            var camera = cameras.FirstOrDefault(entity => entity.Name == cameraName);
            if (camera == null)
                return null;
            var position = camera.Marker.RelativePosition;
            var direction = camera.FieldOfView.Direction;
            var sideAngle = side == Side.Left ? global::System.Math.PI / 2 : side == Side.Right ? -global::System.Math.PI / 2 : side == Side.Back ? global::System.Math.PI : 0;
            return cameras
                .Where(other => other != camera && other.ImagePlane == camera.ImagePlane)
                .Select(other => new { other.Name, Offset = other.Marker.RelativePosition - position })
                .Where(other => other.Offset.Length > 0 && global::System.Math.Abs(normalizeAngle(angleBetween(direction, other.Offset) - sideAngle)) <= SIDE_HALF_ANGLE)
                .OrderBy(other => other.Offset.Length)
                .Select(other => other.Name)
                .FirstOrDefault();
        }

        /// <summary>
        /// The counter-clockwise angle (in the plane) from one direction to the other.
        /// </summary>
        private static double angleBetween(Vector3 from, Vector3 to) =>
            normalizeAngle(global::System.Math.Atan2(to.y, to.x) - global::System.Math.Atan2(from.y, from.x));

        private static double normalizeAngle(double angle)
        {
            while (angle > global::System.Math.PI)
                angle -= 2 * global::System.Math.PI;
            while (angle <= -global::System.Math.PI)
                angle += 2 * global::System.Math.PI;
            return angle;
        }

        /// <summary>
        /// Puts the tracked object's track (in the tracking camera's video) on the map and asks the predictor which of
        /// the other cameras' sectors it enters next; that camera is announced with the archive position given.
        /// </summary>
        public void PredictTrackedObjectAppearanceInCameraView(string trackingCameraName, IEnumerable<IVmdaObjectTrackingHistory> objectTrack, DateTime? archivePosition = null)
        {
            var cameras = GetEntities<VideoCameraMarkerEntity>().ToList();
            var trackingCamera = cameras.FirstOrDefault(camera => camera.Name == trackingCameraName);
            if (trackingCamera == null || !trackingCamera.IsWarpValid)
                return;
            var trackPoints = objectTrack
                .Select(point => new Pair<DateTime, PointF>(point.Timestamp, trackingCamera.ProjectVideoPoint(point.Position)))
                .ToList();
            var others = cameras.Where(camera => camera != trackingCamera && camera.ImagePlane == trackingCamera.ImagePlane).ToList();
            if (trackPoints.Count == 0 || others.Count == 0)
                return;
            var zones = others.Select(getSectorZone).ToList();
            var zone = ImmersionModeHelper.PredictObjectAppearance(trackPoints, zones, out var status);
            if (status != MultiCamPredictionStatus.NoError || zone < 0 || zone >= others.Count)
                return;
            TrackedObjectAppearanceExpectedInCamera?.Invoke(this, new KeyValueDataEventArgs<string, DateTime?>(others[zone].Name, archivePosition));
        }

        /// <summary>
        /// A camera's sector as a triangle on its plane: the camera and the two far corners of its field of view.
        /// </summary>
        private static PointF[] getSectorZone(VideoCameraMarkerEntity camera)
        {
            var position = camera.Marker.RelativePosition;
            var fieldOfView = camera.FieldOfView;
            var halfAngle = new Radian(fieldOfView.Angle / 2);
            var left = Quaternion.FromAngleAxis(halfAngle, Vector3.UnitZ) * fieldOfView.Direction;
            var right = Quaternion.FromAngleAxis(-halfAngle, Vector3.UnitZ) * fieldOfView.Direction;
            return new[] { position, position + left, position + right }.Select(point => new PointF((float)point.x, (float)point.y)).ToArray();
        }

        #endregion
    }
}
