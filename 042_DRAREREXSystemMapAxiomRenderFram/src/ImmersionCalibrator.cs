/*
 * Estimates a virtual camera pose and field of view that make linked map 3D points project onto
 * their matching 2D points on the video monitor. FindBestCalibrationForMouseLocation calibrates
 * the given mouse location. Within a time budget it then calibrates nearby pixels in parallel and
 * keeps the valid result with the lowest deviation, caching every tested pixel. Each calibration
 * runs ImmersionModeHelper.CalibrateCamera. On success it applies the result to the scene camera
 * under a lock, runs geometric checks and measures the mean squared reprojection error, then
 * restores the camera. The per-point virtual Calibrate returns an invalid result here, and derived
 * calibrators override it.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework {
    using Utility = Axiom.Math.Utility;
    internal class ImmersionCalibrator {
        /// <summary>
        /// doCalibrate accepts a field of view only when it lies strictly between 1 and 179
        /// degrees.
        /// </summary>
        private static readonly Real _minFieldOfView = Utility.DegreesToRadians(1);
        private static readonly Real _maxFieldOfView = Utility.DegreesToRadians(179);

        private const float MIN_ANGLE_BETWEEN_CAMERA_DIRECTION_AND_MAP_NORMAP = 0;
        /// <summary>
        /// Bounds on 1 - |dot| of the map normal and camera direction, both exclusive. 0 rejects a
        /// camera looking exactly along the normal; 0.9 rejects near edge-on views where |dot| is
        /// at or below 0.1.
        /// </summary>
        private const float MAX_ANGLE_BETWEEN_CAMERA_DIRECTION_AND_MAP_NORMAP = 0.9f;
        /// <summary>
        /// Compared squared, so two projections closer than 10 px (squared distance below 100)
        /// count as a close pair.
        /// </summary>
        private const int MIN_DISTANCE_BETWEEN_MAP_POINTS_PROJECTION = 10;
        private const int MAX_VALID_POINT_SEARCHING_TIME_IN_MILLISECONDS = 250;
        /// <summary>
        /// Rings at distances 1 through 5 pixels around the mouse location are searched.
        /// </summary>
        private const int VALID_POINT_SEARCHING_DISTANCE = 5;

        /// <summary>
        /// Calibration result per monitor pixel, reused across calls; parallel workers write to it,
        /// so it must be concurrent.
        /// </summary>
        private readonly ConcurrentDictionary<Point, ImmersionCalibration> _testedPoints = new ConcurrentDictionary<Point, ImmersionCalibration>();

        protected readonly ImmersionModeController Context;

        protected List<ImmersionModePointsLink> Links { get; }
        
        public ImmersionCalibrator(IImmersionModeContext context, List<ImmersionModePointsLink> links) {
            // The cast gives null for any other IImmersionModeContext implementation, and the
            // members that use Context need an ImmersionModeController.
            Context = context as ImmersionModeController;
            Links = links;
        }

        public Point PreferredMouseLocation { get; private set; }
        public ImmersionCalibration Calibration { get; private set; }

        /// <summary>
        /// Returns whether a valid calibration was found; Calibration and PreferredMouseLocation
        /// hold the best one, which may belong to a neighbouring pixel rather than the one passed
        /// in.
        /// </summary>
        public bool FindBestCalibrationForMouseLocation(Point currentMouseLocation) {
            var watch = Stopwatch.StartNew();

            if (!_testedPoints.TryGetValue(currentMouseLocation, out var calibration)) {
                calibration = Calibrate(currentMouseLocation);
                _testedPoints[currentMouseLocation] = calibration;
            }

            Calibration = calibration;
            PreferredMouseLocation = currentMouseLocation;

            // Materialised once because every enumeration reshuffles; the parallel pass and the
            // selection loop must see the same points.
            var validSearchingArea = getValidPointSearchingAreaPoints(currentMouseLocation).ToList();
            var searchingAreasToTestCalibration = validSearchingArea.Where(point => !_testedPoints.ContainsKey(point)).ToList();

            if (searchingAreasToTestCalibration.Count > 0) {
                // The 250 ms budget counts from the start of the call, including the first
                // calibration. Points skipped after it stay untested and can be tried on a later
                // call. The random order spreads the tested points over all rings.
                Parallel.ForEach(
                    searchingAreasToTestCalibration,
                    new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount * 2 },
                    point => {
                        if (watch.ElapsedMilliseconds < MAX_VALID_POINT_SEARCHING_TIME_IN_MILLISECONDS) {
                            _testedPoints[point] = Calibrate(point);
                        }
                    });
            }

            // A valid candidate always replaces an invalid current result; otherwise only a
            // strictly lower deviation wins, so on ties the centre point stays preferred.
            foreach (var point in validSearchingArea) {
                if (_testedPoints.TryGetValue(point, out calibration) && calibration.IsValid) {
                    if (!Calibration.IsValid || Calibration.Deviation > calibration.Deviation) {
                        Calibration = calibration;
                        PreferredMouseLocation = point;
                    }
                }
            }

            return Calibration.IsValid;
        }

        public ImmersionCalibration Calibrate() {
            var map3DPoints = GetPoints3D(Links);
            // The empty-Guid id means no link is replaced by a substituted point.
            var video2DPoints = GetPoints2D(Links, Guid.Empty.ToString(), Point.Empty);
            return Calibrate(video2DPoints, map3DPoints);
        }

        /// <summary>
        /// Converts each link's video point with videoBox into pixels and solves against the given
        /// camera's image plane. With the solved pose applied, only the deviation is measured; the
        /// instance path's side, angle and distance checks are skipped.
        /// </summary>
        public static ImmersionCalibration Calibrate(
            IEnumerable<ImmersionModePointsLink> links, VideoCameraMarkerEntity camera, Box videoBox) {
            var points2D = links.Select(link => (PointF)(link.VideoPoint.Value * videoBox));
            var points3D = GetPoints3D(links);
            var result = doCalibrate(points2D, points3D, camera.ImagePlane);

            if (result.IsValid) {
                checkWithNewParams(result, camera, () => {
                    var mapPointProjections = getPointsProjections(points3D, camera);
                    result.Deviation = calcCalibrationDeviation(mapPointProjections, points2D);
                });
            }

            return result;    
        }

        private static ImmersionCalibration doCalibrate(IEnumerable<PointF> videoMonitor2DPoints, IEnumerable<Vector3> map3DPoints, MapImagePlane plane) {
            var result = new ImmersionCalibration();
            var size = plane.Scene.SizeInPixels;

            var status = ImmersionModeHelper.CalibrateCamera(
                videoMonitor2DPoints, map3DPoints, size, plane.Scene.Camera, out result.Orientation, out result.Position,
                out result.FieldOfView);

            // A solver status other than Ok, or an out-of-range field of view, marks the result
            // invalid while keeping its other values.
            result.IsValid = status == CameraCalibrationStatus.Ok &&
                             result.FieldOfView > _minFieldOfView && result.FieldOfView < _maxFieldOfView;

            return result;
        }

        /// <summary>
        /// The base search calls this for every tested pixel; here it always yields an invalid
        /// result.
        /// </summary>
        protected virtual ImmersionCalibration Calibrate(Point mousePoint) {
            return new ImmersionCalibration();
        }

        protected ImmersionCalibration Calibrate(IEnumerable<PointF> videoMonitor2DPoints, IEnumerable<Vector3> map3DPoints) { 
            var result = doCalibrate(videoMonitor2DPoints, map3DPoints, Context.MapImagePlane);

            if (result.IsValid) {
                tryTransformPointOfViewAndValidateCalibration(videoMonitor2DPoints, map3DPoints, result);        
            }

            return result;
        }

        private void tryTransformPointOfViewAndValidateCalibration(
            IEnumerable<PointF> videoMonitor2DPoints, IEnumerable<Vector3> map3DPoints, ImmersionCalibration calibration) {
            var mapImagePlane = Context.MapImagePlane;

            // All three checks run because of &=, but any failure keeps the result invalid. The
            // deviation is stored only when every check passes.
            checkWithNewParams(calibration, Context.SelectedCamera, () => {
                calibration.IsValid &= checkMapPlaneSide(mapImagePlane, Context.Scene.Camera);
                calibration.IsValid &= checkCameraMapNormalsAngle(mapImagePlane, Context.Scene.Camera);
                calibration.IsValid &= checkMapPointsDistanceCriterion(
                    map3DPoints, videoMonitor2DPoints, out var deviation);
                if (calibration.IsValid) {
                    calibration.Deviation = deviation;
                }
            });
        }

        /// <summary>
        /// The check must read the camera through the scene, because the calibrated state exists
        /// only while check runs.
        /// </summary>
        private static void checkWithNewParams(ImmersionCalibration calibration, VideoCameraMarkerEntity videoCamera, Action check) {
            // The lock keeps parallel calibrations from seeing each other's temporary camera state
            // on a shared scene.
            lock (videoCamera.Scene) {
                var camera = videoCamera.Scene.Camera;
                var oldFov = camera.FieldOfView;
                var oldOrientation = camera.ParentNode.Orientation;
                var oldPosition = camera.ParentNode.Position;

                try {
                    camera.FieldOfView = calibration.FieldOfView;
                    camera.ParentNode.Orientation = calibration.Orientation;
                    // The solved position is relative to the video camera marker and must be made
                    // absolute before being applied.
                    camera.ParentNode.Position = videoCamera.ToAbsolutePosition(calibration.Position);

                    check.Invoke();
                }
                finally {
                    camera.FieldOfView = oldFov;
                    camera.ParentNode.Orientation = oldOrientation;
                    camera.ParentNode.Position = oldPosition;
                }
            }
        }
        
        /// <summary>
        /// The camera must sit on the side the map plane's world-space normal points to.
        /// </summary>
        private static bool checkMapPlaneSide(IMapImagePlane mapImagePlane, Camera camera) {
            var mapPlane = new Plane(
                mapImagePlane.Node.DerivedOrientation * mapImagePlane.Normal,
                mapImagePlane.Node.DerivedPosition);
            return mapPlane.GetSide(camera.ParentNode.DerivedPosition) == PlaneSide.Positive;
        }

        private static bool checkCameraMapNormalsAngle(IMapImagePlane mapImagePlane, Camera camera) {
            var mapNormal = mapImagePlane.Node.DerivedOrientation * mapImagePlane.Normal;
            var cameraNormal = camera.ParentNode.DerivedOrientation * camera.Direction;
            // Example: a camera facing the plane head-on gives |dot| = 1 and value 0, which fails
            // the lower bound. A grazing view with |dot| = 0.05 gives 0.95, which fails the upper
            // bound.
            var value = 1 - Math.Abs((float)mapNormal.Dot(cameraNormal));

            return value.FloatCompare(MIN_ANGLE_BETWEEN_CAMERA_DIRECTION_AND_MAP_NORMAP) > 0 &&
                   value.FloatCompare(MAX_ANGLE_BETWEEN_CAMERA_DIRECTION_AND_MAP_NORMAP) < 0;
        }

        private bool checkMapPointsDistanceCriterion(IEnumerable<Vector3> map3DPoints, IEnumerable<PointF> videoMonitorPoints, out float deviation) {
            deviation = float.PositiveInfinity;
            var mapPointsProjections = getPointsProjections(map3DPoints, Context.SelectedCamera);

            // The checks are ordered and short-circuit, so the frame and spacing checks run only
            // when every point is in front of the camera.
            var valid = 
                areAllMapPointsInFrontOfCamera(map3DPoints) &&
                areAllMapPointsLocatingInsideVideoFrame(mapPointsProjections) &&
                areAllMapPointsHavingSufficientDistance(mapPointsProjections);

            if (valid) {
                deviation = calcCalibrationDeviation(mapPointsProjections, videoMonitorPoints);
            }
            return valid;
        }

        /// <summary>
        /// Averages squared pixel errors, pairing points by index, so both sequences must be in
        /// link order. Example: errors of (3,4) and (0,0) give (25 + 0) / 2 = 12.5.
        /// </summary>
        private static float calcCalibrationDeviation(IList<Point> mapPointsProjections, IEnumerable<PointF> videoMonitorPoints) {
            return videoMonitorPoints.Select(
                    (vp, i) => (float)(mapPointsProjections[i].ToVector2() - vp.ToVector2()).LengthSquared)
                .Average();
        }

        /// <summary>
        /// Projects with the video camera's scene camera, which holds the calibrated pose during a
        /// check, and casts each result to an integer Point.
        /// </summary>
        private static List<Point> getPointsProjections(IEnumerable<Vector3> map3dPoints, VideoCameraMarkerEntity camera) {
            return map3dPoints.Select(
                mapPoint => (Point) camera.Scene.ProjectPointToViewportPixels(camera.ToAbsolutePosition(mapPoint))).ToList();
        }

        private bool areAllMapPointsInFrontOfCamera(IEnumerable<Vector3> mapPoints) {
            return mapPoints
                .Select(mapPoint => Context.Scene.Camera.ViewMatrix.TransformAffine(Context.SelectedCamera.ToAbsolutePosition(mapPoint)))
                .All(eyePosition => eyePosition.z < 0);
        }

        /// <summary>
        /// Maps the zoomed video window's position through root coordinates into video monitor
        /// client coordinates. Every projection must then fall inside that rectangle.
        /// </summary>
        private bool areAllMapPointsLocatingInsideVideoFrame(IEnumerable<Point> mapPointsProjections) {
            var frame = Context.SelectedChannel.View.VideoFrame;
            var frameSize = frame.DigitalZoomPresenter.ZoomedVideoSize;
            var framePosition = frame.DigitalZoomPresenter.ZoomedWindowPosition;
            var zoomedFrameLocation = new Point(
                framePosition.X,
                framePosition.Y);
            var zoomedFramePositionInVideoMonitor = frame.ClientPointToRoot(zoomedFrameLocation);
            var frameLocationInVideoMonitor = Context.VideoMonitorView.RootPointToClient(zoomedFramePositionInVideoMonitor);
            var frameRect = new Rectangle(frameLocationInVideoMonitor, frameSize);
            return mapPointsProjections.All(frameRect.Contains);
        }

        private bool areAllMapPointsHavingSufficientDistance(IList<Point> points) {
            // One close pair is tolerated; a second fails the check. For example, three points all
            // within 10 px of each other form three close pairs and fail.
            byte doubledPointsCount = 0;
            for (int i = 0; i < points.Count - 1; i++) {
                for (int j = i + 1; j < points.Count; j++) {
                    var v = new Vector2(points[i].X - points[j].X, points[i].Y - points[j].Y);
                    if (v.LengthSquared < MIN_DISTANCE_BETWEEN_MAP_POINTS_PROJECTION * MIN_DISTANCE_BETWEEN_MAP_POINTS_PROJECTION) {
                        doubledPointsCount++;
                        if (doubledPointsCount > 1) {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Collects the perimeter pixels of squares centred on location with half-sizes 1 to 5
        /// (sides 3, 5, ..., 11), leaving out the centre itself.
        /// </summary>
        private IEnumerable<Point> getValidPointSearchingAreaPoints(Point location) {
            var points = new List<Point>();

            for (var i = 1; i <= VALID_POINT_SEARCHING_DISTANCE; i++) {
                var d = 1 + 2 * i;
                var temp = new Rectangle(location.X - i, location.Y - i, d, d);
                points.AddRange(temp.GetPerimeterPoints());
            }

            // Draws without replacement, so each collected point is yielded once, in a new random
            // order on each enumeration.
            var rnd = new Random();

            while (points.Count > 0) {
                var index = rnd.Next(points.Count);
                yield return points[index];
                points.RemoveAt(index);
            }
        }

        /// <summary>
        /// Converts links to monitor pixels, truncated to whole values. When video content has been
        /// received, links with a video point are mapped through Context; the rest use their
        /// monitor view point scaled by the monitor size. The link matching linkId is dropped, and
        /// point is inserted at its index, so link order is kept.
        /// </summary>
        protected IEnumerable<PointF> GetPoints2D(
            IList<ImmersionModePointsLink> links, string linkId, Point point) {
            var points = Context.SelectedChannel.View.VideoFrame.IsContentReceived
                ? links.Where(link => link.Id != linkId)
                    .Select(link => link.VideoPoint != null
                        ? (PointF) Context.ToVideoMonitorPoint(link.VideoPoint)
                        : new PointF(
                            (int) (link.VideoMonitorViewPoint.X * Context.VideoMonitorView.Width),
                            (int) (link.VideoMonitorViewPoint.Y * Context.VideoMonitorView.Height))).ToList()
                : links.Where(link => link.Id != linkId)
                    .Select(link => new PointF(
                        (int) (link.VideoMonitorViewPoint.X * Context.VideoMonitorView.Width),
                        (int) (link.VideoMonitorViewPoint.Y * Context.VideoMonitorView.Height))).ToList();

            if (linkId != Guid.Empty.ToString()) {
                var index = links.IndexOf(links.FirstOrDefault(link => link.Id == linkId));
                points.Insert(index, point);
            }

            return points;
        }

        protected static IEnumerable<Vector3> GetPoints3D(IEnumerable<ImmersionModePointsLink> links) {
            // Links without a map position contribute the origin.
            return links.Select(link => link.MapRelativePosition ?? Vector3.Zero);
        }
    }
}
