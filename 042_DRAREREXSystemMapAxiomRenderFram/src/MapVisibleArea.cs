/*
 * Decides whether a screen point falls on the part of the map image that the 3D camera actually
 * sees. The camera's far-plane corners are built from its field of view and the scene aspect. Each
 * of the eight segments, from the camera to a corner and between neighbouring corners, is
 * intersected with the map image plane, and the hits are turned into a screen-space polygon.
 * MapSceneStateChecker snapshots the camera, scene size, plane node and surface size, so the
 * polygon is rebuilt only when one of them has changed. Contains first rejects points outside the
 * surface's display bounds, and WorkingAreaContains also clips to the surface size in plan view.
 */
using Axiom.Core;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    using Utility = Axiom.Math.Utility;
    #region MapVisibleArea

    internal class MapVisibleArea : IMapVisibleArea
    {
        private readonly MapScene _scene;
        private readonly MapSceneStateChecker _mapSceneStateChecker;

        private Polygon _mapImagePlaneVisibleArea;

        public MapVisibleArea(MapScene scene)
        {
            _scene = scene;
            _mapSceneStateChecker = new MapSceneStateChecker(scene);
        }

        public bool Contains(global::System.Drawing.Point point)
        {
            if (!_scene.MapSurface.MapDisplayBounds.Contains(point))
                return false;

            return MapImagePlaneVisibleArea.IsPointInPolygon(point);
        }

        private Polygon MapImagePlaneVisibleArea
        {
            get
            {
                // The first read compares against a default-valued snapshot. Because the state is
                // stored before computing, later reads reuse the polygon until the camera, sizes
                // or plane node move.
                if (_mapSceneStateChecker.IsCurrentStateDiffersFromStored())
                {
                    _mapSceneStateChecker.StoreCurrentSate();
                    _mapImagePlaneVisibleArea = GetVisibleArea();
                }

                return _mapImagePlaneVisibleArea;
            }
        }

        public bool WorkingAreaContains(global::System.Drawing.Point point)
        {
            if (_scene.MapViewMode != MapViewMode.Plan)
                return Contains(point);

            return GetWorkingArea().Contains(point) && Contains(point);
        }

        public IEnumerable<Vector3> GetMapImagePlaneVisibleArea(Quaternion sceneCameraOrientation, Radian sceneCameraFieldOfView, Vector3 sceneCameraPosition)
        {
            var farPlaneVertices = GetFarPlaneVertices(sceneCameraOrientation, sceneCameraFieldOfView, sceneCameraPosition);

            // Per corner i, one segment runs to the camera and one to corner i+1, with the last
            // corner wrapping to 0, giving eight segments; hits are kept in that order and become
            // the polygon's vertex order.
            var segments = new List<Pair<Vector3>>();

            for (var i = 0; i < farPlaneVertices.Length; i++)
            {
                var second = (i == farPlaneVertices.Length - 1) ? 0 : i + 1;
                var farPlaneVertex = farPlaneVertices[i];
                segments.Add(new Pair<Vector3>(farPlaneVertex, sceneCameraPosition));
                segments.Add(new Pair<Vector3>(farPlaneVertex, farPlaneVertices[second]));
            }

            var points = new List<Vector3>();

            foreach (var segment in segments)
            {
                Vector3 intersectionPoint;
                if (Intersects(segment, _scene.MapPlane.MapImage.Plane, out intersectionPoint))
                {
                    // Hits are stored relative to the map image, and GetVisibleArea later maps
                    // them to local screen points.
                    var relativeIntersectionPoint = _scene.MapPlane.MapImage.ToRelativePosition(intersectionPoint);
                    points.Add(relativeIntersectionPoint);
                }
            }
            return points;
        }

        private global::System.Drawing.Rectangle GetWorkingArea()
        {
            var leftTopPoint = global::System.Drawing.Point.Empty;
            var rightBottomPoint = new global::System.Drawing.Point(_scene.MapSurface.Size.Width, _scene.MapSurface.Size.Height);
            return global::System.Drawing.Rectangle.FromLTRB(leftTopPoint.X, leftTopPoint.Y, rightBottomPoint.X, rightBottomPoint.Y);
        }

        private Polygon GetVisibleArea()
        {
            return new Polygon(GetMapImagePlaneVisibleArea(_scene.Camera.ParentNode.Orientation, _scene.Camera.FieldOfView, _scene.Camera.ParentNode.Position).Select(
                vertex => (global::System.Drawing.PointF)_scene.ConvertPositionToLocal(vertex)));
        }

        private Vector3[] GetFarPlaneVertices(Quaternion sceneCameraOrientation, Radian sceneCameraFieldOfView, Vector3 sceneCameraPosition)
        {
            var farPlaneVertices = new Vector3[4];

            var faredge = _scene.Camera.Far;

            // h and w are half extents of the far rectangle, with w = h scaled by Width/Height: a
            // 90° field of view and Far 100 give h = tan 45° × 100 = 100.
            var h = Utility.Tan(sceneCameraFieldOfView / 2.0f) * faredge;
            var w = (_scene.Width / _scene.Height) * h;
            var wScale = w * 2.0f;
            var hScale = h * 2.0f;

            var i = 0;

            for (var j = 0; j <= 1; j++)
            {
                for (var k = 0; k <= 1; k++)
                {
                    var v = Vector3.Zero;
                    // The j,k loop yields corners (w,h), (−w,h), (−w,−h), (w,−h) at z = −Far, so
                    // consecutive indices share an edge; each corner is rotated by the camera
                    // orientation and moved to the camera position.
                    v.x = -((j + k) % 2)*wScale + w;
                    v.y = -j*hScale + h;
                    v.z = -faredge;

                    farPlaneVertices[i] = (sceneCameraOrientation*v + sceneCameraPosition);
                    i++;
                }
            }

            return farPlaneVertices;
        }

        private bool Intersects(Pair<Vector3> segment, Plane plane, out Vector3 point)
        {
            // For a plane written as n·p + D = 0, −D·n is a point on it when n is unit length; t =
            // n·(planePoint − First) / n·(Second − First) then gives the hit along the segment.
            var planePoint = plane.Normal * -plane.D;
            var pointToSegmentStart = planePoint - segment.First;
            var distFromSegmentStartToPlane = plane.Normal.Dot(pointToSegmentStart);
            var segmentVector = segment.Second - segment.First;
            var segmentProjectionOnPlaneNormal = plane.Normal.Dot(segmentVector);

            var result = true;
            if (Utility.Abs(segmentProjectionOnPlaneNormal) > Real.Epsilon)
            {
                point = segment.First + segmentVector * (distFromSegmentStartToPlane / segmentProjectionOnPlaneNormal);
            }
            else
            {
                // A segment parallel to the plane counts as a hit at its start only when that
                // start lies in the plane.
                if (Utility.Abs(distFromSegmentStartToPlane) <= Real.Epsilon)
                     point = segment.First;
                else
                {
                    point = Vector3.Zero;
                    result = false;
                }
            }

            if (!result)
                return false;

            // The vectors from the hit to the two endpoints point opposite ways (dot product below
            // epsilon) only when the hit lies between them, so hits on the line beyond the segment
            // are rejected.
            distFromSegmentStartToPlane = (segment.First - point).Dot(segment.Second - point);
            return distFromSegmentStartToPlane < Real.Epsilon;
        }
    }

    #endregion

    #region MapSceneStateChecker

    /// <summary>
    /// Records the scene values the visible polygon depends on; struct equality compares every
    /// field, so a change in any one of them marks the cached polygon stale.
    /// </summary>
    internal class MapSceneStateChecker
    {
        private struct MapSceneState
        {
            public Quaternion _cameraOrientation;
            public Radian _cameraFieldOfView;
            public Vector3 _cameraPosition;
            public Vector2 _size;
            public global::System.Drawing.Size _surfaceSize;
            public Vector3 _planeDerivedPosition;
            public Quaternion _planeDerivedOrientation;
        }

        private MapSceneState _storedSceneState;
        private readonly MapScene _scene;

        public MapSceneStateChecker(MapScene scene)
        {
            _scene = scene;
        }

        public void StoreCurrentSate()
        {
            _storedSceneState = GetCurrentState();
        }

        public bool IsCurrentStateDiffersFromStored()
        {
            return !Equals(GetCurrentState(), _storedSceneState);
        }

        private MapSceneState GetCurrentState()
        {
            return new MapSceneState()
            {
                _cameraOrientation = _scene.Camera.ParentNode.Orientation,
                _cameraFieldOfView = _scene.Camera.FieldOfView,
                _cameraPosition = _scene.Camera.ParentNode.Position,
                _size = new Vector2(_scene.Width, _scene.Height),
                _planeDerivedPosition = _scene.MapPlane.MapImage.Node.DerivedPosition,
                _planeDerivedOrientation = _scene.MapPlane.MapImage.Node.DerivedOrientation,
                _surfaceSize = _scene.MapSurface.Size
            };
        }
    }

    #endregion
}
