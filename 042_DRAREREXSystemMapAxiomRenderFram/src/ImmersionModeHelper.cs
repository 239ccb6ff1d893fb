/*
 * Wraps native routines for camera calibration, pose estimation and a 3x3 point projection,
 * converting between managed point lists, flat double arrays and Axiom matrices. CalibrateCamera
 * and SolvePnP both seed an intrinsic matrix from the camera's projection matrix and the image
 * centre, call native code, and then turn the returned view matrix into an orientation and a
 * position after negating its Y and Z rows. WarpPerspective gets a 3x3 matrix from native code for
 * video and map point pairs and maps the four video frame corners through it. Native error codes
 * are cast straight onto the status enums.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    using Utility = Axiom.Math.Utility;
    /// <summary>
    /// Values must equal the codes returned by getImmersionView and solvePnpWrapper, because those
    /// codes are cast to this type without checks; an unknown code becomes an unnamed value that
    /// still differs from NoError.
    /// </summary>
    public enum CameraCalibrationStatus
    {
        NoError = 0,
        CalibrateError = 1,
        IncorrectParams = 2
    }

    /// <summary>
    /// The code from getProjectionMatrix is cast to this type in the same way.
    /// </summary>
    public enum ProjectionTransformStatus
    {
        NoError = 0,
        WarpingError = 1,
        IncorrectParams = 2,
    }

    public static class ImmersionModeHelper
    {
        #region external library functions

        /// <summary>
        /// Points go in as flat x, y pairs and x, y, z triples. The intrinsic array is marshalled
        /// both ways, so the seeded guess goes in and the refined values come back, read as a
        /// row-major 3x3 matrix, together with 16 view-matrix values.
        /// </summary>
        [DllImport("immersionMode.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void getImmersionView(double[] inputPoints2D, double[] inputPoints3D,
            int inputNumberOfPoints, int inputImageWidth, int inputImageHeight,
            int inputCalibrateFlags, [Out, In]double[] outputIntristicMatrix,
            [Out]double[] outputViewMatrix, out double outputCalibrateError, out int outputError);

        /// <summary>
        /// Uses the same point layout; the intrinsic matrix only goes in, and the rotation comes
        /// back as nine values read as a row-major 3x3 matrix, plus three translation values.
        /// </summary>
        [DllImport("immersionMode.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void solvePnpWrapper(double[] inputPoints2D, double[] inputPoints3D, int inputNumberOfPoints,
            double[] inputCameraMatrix, [Out] double[] outputRvec,
            [Out] double[] outputTvec, out int outputError);

        /// <summary>
        /// Returns nine values read as a row-major 3x3 matrix for the video and map point pairs; it
        /// takes no point count argument.
        /// </summary>
        [DllImport("2dMapping.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void getProjectionMatrix(double[] inputPoints2DonFrame, double[] inputPoints2DonPlane, [Out]double[] outputProjectionMatrix, out int outputError);

        /// <summary>
        /// Each member is a distinct power of two, so members can be joined with | and passed to
        /// native code as one int.
        /// </summary>
        [Flags]
        enum CalibrateFlags
        {
            UseIntrinsicGuess = 0x00001,
            FixAspectRatio = 0x00002,
            FixPrincipalPoint = 0x00004,
            ZeroTangentDist = 0x00008,
            FixFocalLength = 0x00010
        }
        #endregion

        #region Camera calibration

        internal static CameraCalibrationStatus CalibrateCamera(List<Point> points2D, List<Vector3> points3D, Size imageSize, Camera camera, out Quaternion orientation,
            out Vector3 position, out Radian fieldOfView)
        {
            // Neutral values are set first so that every early return leaves the out parameters
            // assigned: identity rotation, the origin and zero field of view.
            orientation = Quaternion.Identity;
            position = Vector3.Zero;
            fieldOfView = (Radian)0f;

            var points2dArr = packPoints2D(points2D);
            var points3dArr = packPoints3D(points3D);
            
            var status = CameraCalibrationStatus.NoError;
            int errorCode = 0;
            double outputCalibrateError;
            // Row-major 3x3 seed: fx at 0, fy at 4, cx at 2, cy at 5; every other entry stays 0
            // because a new double array is zero-filled.
            var outputIntristicMatrix = new double[9];
            var outputViewMatrix = new double[16];

            // Half the image size serves as the principal point and turns projection scale into
            // pixels: for a 1920 by 1080 image and m00 = 1.5, fx = 1.5 * 960 = 1440.
            var u = (float)imageSize.Width/2f;
            var v = (float)imageSize.Height/2f;
            outputIntristicMatrix[0] = camera.ProjectionMatrix.m00*u;   //fx
            outputIntristicMatrix[4] = camera.ProjectionMatrix.m11*v;   //fy
            outputIntristicMatrix[2] = u;                               //cx
            outputIntristicMatrix[5] = v;                               //cy

            try
            {
                // points2D.Count is passed as the count for both arrays, so both lists must have
                // the same length; the flags evaluate to 0x2 | 0x4 | 0x8 = 14.
                getImmersionView(points2dArr, points3dArr, points2D.Count, imageSize.Width, imageSize.Height,
                    (int)(CalibrateFlags.FixAspectRatio | CalibrateFlags.FixPrincipalPoint | CalibrateFlags.ZeroTangentDist),
                    outputIntristicMatrix, outputViewMatrix, out outputCalibrateError, out errorCode);
                Log.Debug("calibration error: {0}", outputCalibrateError);
                status = (CameraCalibrationStatus)errorCode;
                if (status != CameraCalibrationStatus.NoError)
                {
                    Log.Error("Camera calibration error: {0}", status);
                    return status;
                }
            }
            catch(Exception ex)
            {
                // Returning here leaves the out parameters at the neutral values set at the top.
                Guard.RegisterException(ex, "[ImmersionModeHelper] : CalibrateCamera - An error occurred in attempt to calibrate camera.");
                return CameraCalibrationStatus.CalibrateError;
            }

            // The refined row-major result as a 3x3 array: [0,0] is fx, [1,1] fy, [0,2] cx and
            // [1,2] cy.
            var cameraMatrix = new[,]
            {
                { outputIntristicMatrix[0], outputIntristicMatrix[1], outputIntristicMatrix[2] },
                { outputIntristicMatrix[3], outputIntristicMatrix[4], outputIntristicMatrix[5] },
                { outputIntristicMatrix[6], outputIntristicMatrix[7], outputIntristicMatrix[8] }
            };

            // In the formulas below, l holds the image width, r the height, b the far clip
            // distance and t the near one; x0 and y0 are zero offsets.
            double l = imageSize.Width;
            double r = imageSize.Height;
            double b = (double) camera.Far;
            double t = (double) camera.Near;
            double x0 = 0;
            double y0 = 0;

            Matrix4 customProjection;

            try
            {
                var uglyMatrix = new Matrix4(
                    (Real) (2 * cameraMatrix[0, 0]/l), (Real) (-2 * cameraMatrix[0, 1]/l),
                    (Real) ((l - 2 * cameraMatrix[0, 2] + 2*x0)/l), (Real) 0,
                    (Real) 0, (Real) (-2 * cameraMatrix[1, 1]/r),
                    (Real) ((r - 2 * cameraMatrix[1, 2] + 2*y0)/r), (Real) 0,
                    (Real) 0, (Real) 0,
                    (Real) ((-b - t)/(b - t)), (Real) (-2*b*t/(b - t)),
                    (Real) 0, (Real) 0,
                    (Real) (-1), (Real) 0);

                var projectionMatrix = new Matrix4(
                    (Real) (2 * cameraMatrix[0, 0]/l), (Real) 0,
                    (Real) (2 * (cameraMatrix[0, 2] + 0.5)/l - 1), (Real) 0,
                    (Real) 0, (Real) (2 * cameraMatrix[1, 1]/r),
                    (Real) (2 * (cameraMatrix[1, 2] + 0.5)/r - 1), (Real) 0,
                    (Real) 0, (Real) 0,
                    (Real) ((-b - t)/(b - t)), (Real) (-2*b*t/(b - t)),
                    (Real) 0, (Real) 0,
                    (Real) 1, (Real) 0);

                #region experimental code

                var focalX = cameraMatrix[0, 0];
                var focalY = cameraMatrix[1, 1];
                var principalX = cameraMatrix[0, 2];
                var principalY = cameraMatrix[1, 2];
                var width = l;
                var height = r;

                // Perspective matrix built from the intrinsics. For fx = 1440 and width 1920, m00
                // = 2 * 1440 / 1920 = 1.5, and a centred cx = 960 gives m02 = 2 * 960 / 1920 - 1 =
                // 0. With near 1 and far 101, m22 = -102 / 100 = -1.02 and m23 = -2 * 101 / 100 =
                // -2.02.
                customProjection = new Matrix4((Real)(2 * focalX / width), (Real)0.0, (Real)(2 * principalX / width - 1), (Real)0.0,
                                               (Real)0.0, (Real)(2 * focalY / height), (Real)(2 * principalY / height - 1), (Real)0.0,
                                               (Real)0.0, (Real)0.0, (Real)(-(b + t) / (b - t)), (Real)(-2 * b * t / (b - t)),
                                               (Real)0.0, (Real)0.0, (Real)(-1), (Real)0.0);

                #endregion
            }
            catch(Exception ex)
            {
                Guard.RegisterException(ex, "[ImmersionModeHelper] : CalibrateCamera - an error occurred in attempt to create openGL projection matrix");
                return CameraCalibrationStatus.CalibrateError;
            }

            var modelViewMatrix = new Matrix4(
                (Real)outputViewMatrix[0], (Real)outputViewMatrix[1], (Real)outputViewMatrix[2], (Real)outputViewMatrix[3],
                (Real)outputViewMatrix[4], (Real)outputViewMatrix[5], (Real)outputViewMatrix[6], (Real)outputViewMatrix[7],
                (Real)outputViewMatrix[8], (Real)outputViewMatrix[9], (Real)outputViewMatrix[10], (Real)outputViewMatrix[11],
                (Real)outputViewMatrix[12],(Real)outputViewMatrix[13], (Real)outputViewMatrix[14], (Real)outputViewMatrix[15]);

            var cameraProjectionMatrix = camera.ProjectionMatrix;
            var cameraViewMatrix = camera.ViewMatrix;

            // m11 equals 2 * fy / height, so fovy = 2 * atan(1 / m11); for fy = 540 and height
            // 1080, m11 = 1 and fovy = 2 * atan(1) = π/2.
            var fovy = (Utility.ATan(1 / customProjection.m11)) * (Real)2;
            fieldOfView = fovy;

            // Pre-multiplying by a 180° rotation about X, diag(1, -1, -1, 1), negates the Y and Z
            // rows of the view matrix.
            modelViewMatrix = Matrix4.Compose(
                Vector3.Zero,
                Vector3.UnitScale, 
                Quaternion.FromAngleAxis(Utility.PI, Vector3.UnitX)) * modelViewMatrix;
               
            // The view rotation maps world to camera, so its transpose, which is the inverse of a
            // pure rotation, gives the camera's orientation in the world.
            orientation =
                Quaternion.FromRotationMatrix(modelViewMatrix.ExtractRotation().Transpose());

            // The inverse of the whole view matrix maps camera to world, and its translation is
            // the camera position.
            position = modelViewMatrix.Inverse().Translation;

            return status;
        }

        /// <summary>
        /// Writes x, y, 0 triples, dropping each z so that every point lies on the z = 0 plane; for
        /// example (2, 5, 7) becomes 2, 5, 0.
        /// </summary>
        static double[] packPoints3D(List<Vector3> points3D)
        {
            var result = new double[points3D.Count * 3];

            var cnt = 0;
            foreach (var point in points3D)
            {
                result[cnt++] = point.x;
                result[cnt++] = point.y;
                result[cnt++] = 0;
            }
            return result;
        }

        /// <summary>
        /// Writes x, y pairs in list order; an empty list gives an empty array.
        /// </summary>
        static double[] packPoints2D(List<Point> points2D)
        {
            var result = new double[points2D.Count * 2];

            var cnt = 0;
            foreach (var point in points2D)
            {
                result[cnt++] = point.X;
                result[cnt++] = point.Y;
            }

            return result;
        }

        #endregion

        #region Solve PnP

        public static CameraCalibrationStatus SolvePnP(IEnumerable<Point> points2D, IEnumerable<Vector3> points3D, Size imageSize, Camera camera, out Quaternion orientation,
            out Vector3 position, out Radian fieldOfView)
        {
            // Only the pose is estimated here; the field of view handed back is the camera's
            // current one.
            fieldOfView = camera.FieldOfView;
            // Both arrays are sized from the 2D count, so a points3D longer than points2D makes
            // the packing loop write past its array and throw IndexOutOfRangeException.
            var count = points2D.Count();
            var points2dArr = new double[count * 2];
            var points3dArr = new double[count * 3];
            
            var cnt = 0;
            foreach (var point in points2D)
            {
                points2dArr[cnt++] = point.X;
                points2dArr[cnt++] = point.Y;
            }

            cnt = 0;
            foreach (var point in points3D)
            {
                points3dArr[cnt++] = point.x;
                points3dArr[cnt++] = point.y;
                points3dArr[cnt++] = 0;
            }

            var status = CameraCalibrationStatus.NoError;
            int errorCode = 0;

            var outputIntristicMatrix = new double[9];

            var u = (float)imageSize.Width / 2f;
            var v = (float)imageSize.Height / 2f;
            
            outputIntristicMatrix[0] = camera.ProjectionMatrix.m00 * u; //fx
            outputIntristicMatrix[4] = camera.ProjectionMatrix.m11 * v; //fy
            outputIntristicMatrix[2] = u;                               //cx
            outputIntristicMatrix[5] = v;                               //cy
            
            // Nine rotation entries, read below as a row-major 3x3 matrix, and three translation
            // entries.
            var outputRvec = new double[9];
            var outputTvec = new double[3];

            // The native error code maps straight onto CameraCalibrationStatus.
            solvePnpWrapper(points2dArr, points3dArr, count, outputIntristicMatrix, outputRvec, outputTvec, out errorCode);
            status = (CameraCalibrationStatus)errorCode;
            if (status != CameraCalibrationStatus.NoError)
            {
                Log.Error("Solve PnP error: {0}", status);
                orientation = Quaternion.Identity;
                position = Vector3.Zero;
                return status;
            }
            // The rotation rows, with translation in the last column and a 0 0 0 1 bottom row,
            // form the world-to-camera view matrix.
            var modelViewMatrix = new Matrix4(
                (Real)outputRvec[0], (Real)outputRvec[1], (Real)outputRvec[2], (Real)outputTvec[0], 
                (Real)outputRvec[3], (Real)outputRvec[4], (Real)outputRvec[5], (Real)outputTvec[1],
                (Real)outputRvec[6], (Real)outputRvec[7], (Real)outputRvec[8], (Real)outputTvec[2],
                Real.Zero, Real.Zero, Real.Zero, Real.One);

            // Same row negation and pose extraction as in CalibrateCamera; nothing here catches
            // exceptions from solvePnpWrapper, so they reach the caller.
            modelViewMatrix = Matrix4.Compose(
                Vector3.Zero,
                Vector3.UnitScale,
                Quaternion.FromAngleAxis(Utility.PI, Vector3.UnitX)) * modelViewMatrix;

            orientation = Quaternion.FromRotationMatrix(modelViewMatrix.ExtractRotation().Transpose());
            position = modelViewMatrix.Inverse().Translation;
            
            return status;
        }
        #endregion

        #region projection transform
        /// <summary>
        /// On any error from getProjectionTransform, videoVerticesOnMap stays null and that status
        /// is returned.
        /// </summary>
        public static ProjectionTransformStatus WarpPerspective(List<Point> videoPoints, Size videoSize, List<Point> mapPoints, out List<Point> videoVerticesOnMap)
        {
            Matrix3 projectionMatrix;
            videoVerticesOnMap = null;
            var status = getProjectionTransform(videoPoints, mapPoints, out projectionMatrix);
            if (status != ProjectionTransformStatus.NoError)
                return status;

            // Corners go in the order top-left, top-right, bottom-left, bottom-right, and the
            // mapped points keep that order.
            List<Point> videoVertices = new List<Point>
            {
                new Point(0, 0),
                new Point(videoSize.Width, 0),
                new Point(0, videoSize.Height),
                new Point(videoSize.Width, videoSize.Height),
            };

            videoVerticesOnMap = videoVertices.Select(videoPoint => projectPoint(videoPoint, projectionMatrix)).ToList();
            return status;
        }

        static ProjectionTransformStatus getProjectionTransform(List<Point> videoPoints, List<Point> mapPoints, out Matrix3 projectionMatrix)
        {
            var videoCorners = packPoints2D(videoPoints);
            var mapCorners = packPoints2D(mapPoints);

            var outputProjectionMatrix = new double[9];
            // Callers get this zero matrix whenever the method returns an error.
            projectionMatrix = Matrix3.Zero;
            try
            {
                int errorCode;
                getProjectionMatrix(videoCorners, mapCorners, outputProjectionMatrix, out errorCode);
                var status = (ProjectionTransformStatus)errorCode;
                if (status != ProjectionTransformStatus.NoError)
                {
                    Log.Error("Video projection error: {0}", status);
                    return status;
                }
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[ImmersionModeHelper] : CalibrateCamera - An error occurred in attempt to calibrate camera.");
                // An exception from the native call is registered and reported as WarpingError.
                return ProjectionTransformStatus.WarpingError;
            }

            projectionMatrix = new Matrix3
            (
                (Real)outputProjectionMatrix[0], (Real)outputProjectionMatrix[1], (Real)outputProjectionMatrix[2],
                (Real)outputProjectionMatrix[3], (Real)outputProjectionMatrix[4], (Real)outputProjectionMatrix[5],
                (Real)outputProjectionMatrix[6], (Real)outputProjectionMatrix[7], (Real)outputProjectionMatrix[8]
            );

            return ProjectionTransformStatus.NoError;
        }

        static Point projectPoint(Point videoPoint, Matrix3 projectionMatrix)
        {
            var mapPoint = PointF.Empty;
            // Homogeneous divide: with m00 = m11 = 2, m22 = 1 and the rest 0, (10, 20) maps to
            // (20, 40); setting m20 = 0.01 makes the denominator 0.01 * 10 + 1 = 1.1, giving about
            // (18.18, 36.36) before ToPoint.
            var denominator = projectionMatrix.m20 * videoPoint.X + projectionMatrix.m21 * videoPoint.Y + projectionMatrix.m22;
            mapPoint.X = (float)((projectionMatrix.m00 * videoPoint.X + projectionMatrix.m01 * videoPoint.Y + projectionMatrix.m02) / denominator);
            mapPoint.Y = (float)((projectionMatrix.m10 * videoPoint.X + projectionMatrix.m11 * videoPoint.Y + projectionMatrix.m12) / denominator);
            return mapPoint.ToPoint();
        }

        /// <summary>
        /// Each coordinate goes through MathHelper.Round on its own, turning the float result into
        /// pixel coordinates.
        /// </summary>
        public static Point ToPoint(this PointF point)
        {
            return new Point(
                MathHelper.Round((double)point.X), 
                MathHelper.Round((double)point.Y));
        }
        #endregion
    }
}
