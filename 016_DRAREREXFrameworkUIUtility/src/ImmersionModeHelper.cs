/*
 * Wraps three native computer-vision routines: camera pose calibration from matched image and
 * ground points, a planar projection between video frame and map, and prediction of the zone a
 * tracked object will enter. The calibration, projection and prediction methods each flatten their
 * managed point lists into double arrays, call the native export, cast the returned integer status
 * to a status enum and turn the raw output arrays into Axiom math types. The static constructor
 * extends the native library search path before any of these exports is first resolved.
 * ProjectPointRelative then applies a matrix from GetProjectionTransform to single points.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility
{
    public static class ImmersionModeHelper
    {
        /// <summary>
        /// Runs before the first use of any member of this class, so the extra search folder is in
        /// place before the DLL imports below are resolved on their first call.
        /// </summary>
        static ImmersionModeHelper()
        {
            DRAREREX.Framework.Utility.NativeLibraryUtility.ExtendLibrarySearchPath("ComputerVisionLibs");
        }

        /// <summary>
        /// Combined with OR and passed to getImmersionView as a plain int; CalibrateCamera uses
        /// FixAspectRatio | FixPrincipalPoint | ZeroTangentDist, which is 0x2 + 0x4 + 0x8 = 14.
        /// </summary>
        [Flags]
        private enum CalibrateFlags : int
        {
            UseIntrinsicGuess = 0x00001,
            FixAspectRatio = 0x00002,
            FixPrincipalPoint = 0x00004,
            ZeroTangentDist = 0x00008,
            FixFocalLength = 0x00010
        };

        /// <summary>
        /// Takes interleaved points (two doubles per 2D point, three per 3D point) plus their
        /// count; the 9-element intrinsic array is read as an initial guess and written back, and
        /// the 16-element view matrix, calibration error and status code are written out.
        /// </summary>
        [DllImport("ImmersionMode.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void getImmersionView(
            double[] inputPoints2D,
            double[] inputPoints3D,
            int inputNumberOfPoints,
            int inputImageWidth,
            int inputImageHeight,
            int inputCalibrateFlags,
            [In, Out]
            double[] outputIntristicMatrix,
            [Out]
            double[] outputViewMatrix,
            out double outputCalibrateError,
            out int outputError);

        /// <summary>
        /// Receives only the interleaved x,y arrays of frame and plane points, with no count, and
        /// writes a 9-element matrix and a status code.
        /// </summary>
        [DllImport("2dMapping.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void getProjectionMatrix(
            double[] inputPoints2DonFrame,
            double[] inputPoints2DonPlane,
            [Out]
            double[] outputProjectionMatrix,
            out int outputError);

        /// <summary>
        /// Positions and timestamps are parallel arrays of length nPositions; zone vertex
        /// coordinates are parallel arrays packed four vertices per zone.
        /// </summary>
        [DllImport("MultiCamPositionPredictor.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DoMultiCamPrediction(
            int nPositions,
            double[] positionX,
            double[] positionY,
            double[] timestamps,
            int nZones,
            double[] zoneX,
            double[] zoneY,
            out int predictedZone,
            out int outputError);

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext("ImmersionModeHelper");

        /// <summary>
        /// calibrates camera position, orientation and fieldOfView from two sets of points - one on image plane and the other - relatively to ground plane 
        /// </summary>
        /// <param name="points2D">points on image plane. Points are located relative to image centre</param>
        /// <param name="points3D">points in image plane (z coordinates are ignored)</param>
        /// <param name="imageSize">size of original image</param>
        /// <param name="camera">camera where calculated parameters are applied. We use aspect ratio, type and near clip distance</param>
        /// <param name="orientation">calculated orientation of camera</param>
        /// <param name="position">calculated position of camera</param>
        /// <param name="fieldOfView">calculated fiel of view</param>
        /// <returns>error status of calibration</returns>
        public static CameraCalibrationStatus CalibrateCamera(IEnumerable<PointF> points2D, IEnumerable<Vector3> points3D,
            Size imageSize, Camera camera, out Quaternion orientation, out Vector3 position, out double fieldOfView)
        {
            // Neutral defaults mean every error return leaves an identity orientation, origin
            // position and zero field of view.
            orientation = Quaternion.Identity;
            position = Vector3.Zero;
            fieldOfView = 0;

            // Height is taken from the first 3D point only; First throws InvalidOperationException
            // on an empty sequence, and this happens outside the try block so it reaches the
            // caller.
            var cameraFloorDistance = (float)points3D.First().z;
            var points2Dpacked = packPoints2D(points2D);
           // Packing replaces every z with 0, so the native call sees all points on one plane;
           // cameraFloorDistance adds that height back at the end.
           var points3Dpacked = packPoints3D(points3D);

            int status;
            double calibrateError;
            var intrinsicMatrix = new double[9];
            var extrinsicMatrix = new double[16];

            // Principal point guess is the image centre, e.g. 1920x1080 gives cx = 960 and cy =
            // 540.
            var cx = imageSize.Width / 2f;
            var cy = imageSize.Height / 2f;

            // Read as a row-major 3x3 matrix, entries 0 and 4 hold the focal-length guesses
            // (projection scale times half the image size) and entries 2 and 5 the principal
            // point; the rest stay zero.
            intrinsicMatrix[0] = camera.ProjectionMatrix.m00 * cx;
            intrinsicMatrix[4] = camera.ProjectionMatrix.m11 * cy;
            intrinsicMatrix[2] = cx;
            intrinsicMatrix[5] = cy;

            try
            {
                // points2D.Count() enumerates the sequence again, so it has to yield the same
                // points that were packed above.
                getImmersionView(points2Dpacked, points3Dpacked,
                    points2D.Count(), imageSize.Width, imageSize.Height,
                    (int)(CalibrateFlags.FixAspectRatio |
                          CalibrateFlags.FixPrincipalPoint |
                          CalibrateFlags.ZeroTangentDist),
                    intrinsicMatrix, extrinsicMatrix, out calibrateError,
                    out status);
                Log.Debug(string.Format("Calibration error: {0}", calibrateError));

                var error = (CameraCalibrationStatus) status;
                if (error != CameraCalibrationStatus.NoError)
                {
                    Log.Error(string.Format("Camera calibration error: {0}", error));
                    return error;
                }
            }
            catch (Exception ex)
            {
                // Any managed exception from the call, such as a native library that cannot be
                // loaded, is logged and reported as CalibrateError instead of propagating.
                Log.Error(ex, "CalibrateCamera - An error occurred in attempt to calibrate camera.");
                return CameraCalibrationStatus.CalibrateError;
            }

            // After calibration entry 4 holds the refined vertical focal length in pixels.
            var fy = intrinsicMatrix[4];
            // Despite its name this Matrix4 holds the 4x4 view matrix, copied in array order.
            var intrinsicM4 = new Matrix4((Real)extrinsicMatrix[0], (Real)extrinsicMatrix[1], (Real)extrinsicMatrix[2], (Real)extrinsicMatrix[3], (Real)extrinsicMatrix[4], (Real)extrinsicMatrix[5], (Real)extrinsicMatrix[6], (Real)extrinsicMatrix[7], (Real)extrinsicMatrix[8], (Real)extrinsicMatrix[9], (Real)extrinsicMatrix[10], (Real)extrinsicMatrix[11], (Real)extrinsicMatrix[12], (Real)extrinsicMatrix[13], (Real)extrinsicMatrix[14], (Real)extrinsicMatrix[15]);

            // Vertical field of view in radians, 2*atan((H/2)/fy); for H = 1080 and fy = 540 this
            // is 2*atan(1) = π/2.
            fieldOfView = System.Math.Atan(imageSize.Height / 2.0 / fy) * 2;

            // Pre-multiplying by a half turn about X maps (x, y, z) to (x, -y, -z), flipping the Y
            // and Z axes of the camera frame before the pose is extracted.
            intrinsicM4 = Matrix4.Compose(Vector3.Zero,  Vector3.UnitScale, Quaternion.FromAngleAxis(Axiom.Math.Utility.PI, Vector3.UnitX)) * intrinsicM4;
            // A rotation's transpose is its inverse, so the columns of this matrix are the
            // camera's axes in world coordinates, which FromAxes turns into the orientation.
            var intrinsicM3 = intrinsicM4.ExtractRotation().Transpose();
            orientation = Quaternion.FromAxes(
                    zToY(intrinsicM3.GetColumn(0)), 
                    zToY(intrinsicM3.GetColumn(1)),
                    zToY(intrinsicM3.GetColumn(2)));
            // Inverting the view matrix gives the camera-to-world transform, whose translation is
            // the camera centre relative to the flattened point plane.
            position = zToY(intrinsicM4.Inverse().Translation);
            // Adds back the height removed during packing, e.g. points at z = 2 lift the camera
            // position by 2.
            position.z += (Real)cameraFloorDistance;

            return CameraCalibrationStatus.NoError;
        }

        /// <summary>
        /// Returns its argument unchanged, so the orientation axes and position pass through as
        /// computed.
        /// </summary>
        private static Vector3 zToY(Vector3 v)
        {
            return v;
        }

        /// <summary>
        /// Interleaves x, y, 0 per point, e.g. (1,2,5),(3,4,5) becomes [1,2,0,3,4,0]; the sequence
        /// is enumerated twice, once to size the array.
        /// </summary>
        private static double[] packPoints3D(IEnumerable<Vector3> points3D)
        {
            var res = new double[points3D.Count() * 3];
            int currentPoint = 0;
            foreach (var point in points3D)
            {
                res[currentPoint++] = point.x;
                res[currentPoint++] = point.y;
                res[currentPoint++] = 0;
            }
            return res;
        }

        /// <summary>
        /// Interleaves x, y per point into an array twice the point count long, the layout
        /// getImmersionView and getProjectionMatrix receive.
        /// </summary>
        private static double[] packPoints2D(IEnumerable<PointF> points2D)
        {
            var res = new double[points2D.Count() * 2];

            int currentPoint = 0;
            foreach (var point in points2D)
            {
                res[currentPoint++] = point.X;
                res[currentPoint++] = point.Y;
            }

            return res;
        }
        
        /// <summary>
        /// Splits points into two parallel arrays of equal length, the layout DoMultiCamPrediction
        /// takes for track positions.
        /// </summary>
        private static void packPoints2d(List<PointF> points, out double[] pointX, out double[] pointY) 
        {
            pointX = new double[points.Count];
            pointY = new double[points.Count];
            int i = 0;
            foreach (var p in points)
            {
                pointX[i] = p.X;
                pointY[i++] = p.Y;
            }
        }

        /// <summary>
        /// Expects four vertices per zone: both arrays are sized zones.Count * 4 and filled with
        /// every zone's vertices flattened in order.
        /// </summary>
        private static void packZoneVertices(List<PointF[]> zones, out double[] zoneX, out double[] zoneY)
        {
            zoneX = new double[zones.Count * 4];
            zoneY = new double[zones.Count * 4];

            int i = 0;
            foreach (var point in zones.SelectMany(zoneVertices => zoneVertices))
            {
                zoneX[i] = point.X;
                zoneY[i++] = point.Y;
            }
        }

        /// <summary>
        /// Converts timestamps to milliseconds elapsed since the first one, e.g. t0 and t0 + 1.5 s
        /// give [0, 1500]; the list needs at least one entry because index 0 is written
        /// unconditionally.
        /// </summary>
        private static double[] packTimestamps(List<DateTime> timestamps)
        {
            var packedTimestamps = new double[timestamps.Count];
            packedTimestamps[0] = 0;

            for (int i = 1; i < timestamps.Count; i++)
            {
                packedTimestamps[i] = (timestamps[i] - timestamps[0]).TotalMilliseconds;
            }

            return packedTimestamps;
        }

        /// <summary>
        /// Applies a 3x3 projective matrix: rows 0 and 1 give the numerators and row 2 the divisor
        /// w, so with the identity matrix w = 1 and the point comes back unchanged.
        /// </summary>
        public static PointF ProjectPointRelative(PointF videoPoint, Matrix3 projectionMatrix) 
        {
           PointF mapPoint = PointF.Empty;
            Real w = (projectionMatrix.m20 * videoPoint.X +
                    projectionMatrix.m21 * videoPoint.Y + projectionMatrix.m22);
            mapPoint.X = (float)((projectionMatrix.m00 * videoPoint.X +
                    projectionMatrix.m01 * videoPoint.Y + projectionMatrix.m02) / w);
            mapPoint.Y = (float)((projectionMatrix.m10 * videoPoint.X +
                    projectionMatrix.m11 * videoPoint.Y + projectionMatrix.m12) / w);
            return mapPoint;
        }

        /// <summary>
        /// Prediction of zone where object will appear
        /// </summary>
        /// <param name="trackPoints">points where object was detected in past with their timestamps</param>
        /// <param name="zones">points of zone vertices in relative coordinates</param>
        /// <param name="status">output error status</param>
        /// <returns>id of zone where object appears</returns>
        public static int PredictObjectAppearance(List<Pair<DateTime, PointF>> trackPoints, List<PointF[]> zones, out MultiCamPredictionStatus status)
        {
            double[] positionX; 
            double[] positionY;
            // Positions and timestamps are both taken from trackPoints in the same order, which
            // keeps the parallel arrays aligned index by index.
            packPoints2d(trackPoints.Select(pair => new PointF(pair.Second.X, pair.Second.Y)).ToList(), out positionX, out positionY);

            double[] zoneX;
            double[] zoneY;
            packZoneVertices(zones, out zoneX, out zoneY);

            var timestamps = packTimestamps(trackPoints.Select(pair => pair.First).ToList());
            int predictedZone;
            int outputError;
            // No exception handling here, so failures of the native call reach the caller;
            // predictedZone is returned whatever status comes back, and its meaning depends on
            // that status.
            DoMultiCamPrediction(trackPoints.Count, positionX, positionY, timestamps, zones.Count, zoneX, zoneY, out predictedZone, out outputError);
            status = (MultiCamPredictionStatus) outputError;

            return predictedZone;
        }

        /// <summary>
        /// Calls to this method are kept only in builds that define DEBUG; each array is logged one
        /// tab-indented value per line, and the zone count is zoneX.Length / 4 to match
        /// packZoneVertices.
        /// </summary>
        [Conditional("DEBUG")]
        private static void logPredictionParams(double[] positionX, double[] positionY, double[] timestamps, double[] zoneX, double[] zoneY, int predictedZone, int outputError)
        {
            Log.Info("\ntrackPointsCount: {0}", positionX.Length);

            var positionXStr = positionX.Select(value => "\t" + value + "\n").Aggregate("", string.Concat);
            Log.Info("\npositionX:\n{0}", positionXStr);

            var positionYStr = positionY.Select(value => "\t" + value + "\n").Aggregate("", string.Concat);
            Log.Info("\npositionY:\n{0}", positionYStr);

            var timestampsStr = timestamps.Select(value => "\t" + value + "\n").Aggregate("", string.Concat);
            Log.Info("\ntimestamps:\n{0}", timestampsStr);

            Log.Info("\nzoneCount: {0}", zoneX.Length / 4);

            var zoneXStr = zoneX.Select(value => "\t" + value + "\n").Aggregate("", string.Concat);
            Log.Info("\nzoneX:\n{0}", zoneXStr);

            var zoneYStr = zoneY.Select(value => "\t" + value + "\n").Aggregate("", string.Concat);
            Log.Info("\nzoneY:\n{0}", zoneYStr);

            Log.Info("predictedZone: {0}", predictedZone);
            Log.Info("outputError: {0}", outputError);
        }

        /// <summary>
        /// Warping video space into projection space
        /// </summary>
        /// <param name="videoPoints">list of video space points</param>
        /// <param name="mapPoints">list of immersion plane space points</param>
        /// <param name="projectionMatrix">output parameter contains projection transform</param>
        /// <returns>calibrate error</returns>
        public static ProjectionTransformStatus GetProjectionTransform(List<PointF> videoPoints, List<Vector3> mapPoints, out Matrix3 projectionMatrix)
        {
            var points2DonFrame = packPoints2D(videoPoints);
            // Map points lose their z value; only x and y enter the projection.
            var points2DonPlane = packPoints2D(mapPoints.Select(p => new PointF((float)p.x, (float)p.y)));

            var projectionMatrx = new double[9];
            // Stays Matrix3.Zero on every error return.
            projectionMatrix = Matrix3.Zero;

            ProjectionTransformStatus calibrateError;
            try
            {
                int status;

                getProjectionMatrix(points2DonFrame, points2DonPlane, projectionMatrx, out status);
                calibrateError = (ProjectionTransformStatus)status;

                if (calibrateError != ProjectionTransformStatus.NoError)
                {
                    Log.Error(string.Format("Video projection error: {0}", calibrateError));
                    return calibrateError;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the native call are logged and reported as WarpingError.
                Log.Error(ex, "CalibrateCamera - An error occurred in attempt to calibrate camera.");
                return ProjectionTransformStatus.WarpingError;
            }

            // The nine outputs fill m00 to m22 in array order, so entries 6 to 8 form the w row
            // that ProjectPointRelative divides by.
            projectionMatrix = new Matrix3((Real)projectionMatrx[0], (Real)projectionMatrx[1], (Real)projectionMatrx[2], (Real)projectionMatrx[3], (Real)projectionMatrx[4], (Real)projectionMatrx[5], (Real)projectionMatrx[6], (Real)projectionMatrx[7], (Real)projectionMatrx[8]);
            return calibrateError;
        }
    }
}
