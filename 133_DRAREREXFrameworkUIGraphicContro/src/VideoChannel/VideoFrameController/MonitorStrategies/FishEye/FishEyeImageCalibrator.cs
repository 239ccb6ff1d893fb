/*
 * Locates the fish-eye circle in a raw frame with a native calibration routine and returns it as a
 * box relative to the frame. ExecuteImageCalibration splits a frame that holds several spheres
 * side by side into equal-width slices and passes each one to executeImageCalibration. That method
 * calls DoFisheyeCalibrate, converts the returned center to pixels, optionally shrinks the radius
 * to stay inside the slice, and divides by the slice box. On an error code or an exception it
 * returns a centered default box instead.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye
{
    /// <summary>
    /// Provides functionality for fish-eyes image calibration.
    /// </summary>
    public static class FishEyeImageCalibrator
    {
        private const int COLOR_SCHEME = 16;
        /// <summary>
        /// Frame bytes go in, and center and radius come back through the ref parameters. The
        /// caller accepts the result only when error comes back as zero.
        /// </summary>
        [DllImport(@"FisheyeCalibrate", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DoFisheyeCalibrate(int frameWidth, int frameHeight, int frameStride, int colorScheme, 
            byte[] frameData, ref double centerX, ref double centerY, ref double radius, out int error);

        private static ILogger Log
        {
            // A context-bound logger is requested on every access rather than cached.
            get { return BaseUtils.Logging.Log.WithContext(typeof(FishEyeImageCalibrator)); }
        }

        /// <summary>
        /// Calculates the camera's anchor and radius in the current image.
        /// </summary>
        /// <param name="imageSize">Input image size.</param>
        /// <param name="image">Input image in RGB24 format.</param>
        /// <param name="stride">Unmanaged row size of image.</param>
        /// <param name="fit"><c>true</c> to fit output image to circle, <c>false</c> otherwise.</param>
        /// <param name="sphereCount">1 for non-panomorph image</param>
        /// <returns>The camera's center and radius. Return null if fails.</returns>
        public static Box[] ExecuteImageCalibration(Size imageSize, byte[] image, int stride, bool fit, int sphereCount)
        {
            var result = new Box[sphereCount];
            // Each sphere gets an equal share of the width: 1920x1080 with two spheres gives
            // 960x1080 slices. lineSize assumes 3 bytes per pixel, so 2880 bytes per slice row.
            var size = new Size(imageSize.Width / sphereCount, imageSize.Height);
            var lineSize = size.Width * 3;
            for (int sphereIndex = 0; sphereIndex < sphereCount; sphereIndex++)
            {
                var sphereImage = image;
                var sphereStride = stride;
                // The first slice reuses the caller's buffer and stride, because its pixels
                // already start each row and the native call is told the slice width only.
                if (sphereIndex > 0)
                {
                    sphereImage = new byte[size.Height * lineSize];
                    for (int i = 0; i < size.Height; i++)
                    {
                        // Copies one slice row out of the frame. For slice 1 above, row i starts
                        // at i*stride + 2880 and lands at i*2880, so the packed stride is
                        // lineSize.
                        Array.Copy(image, i * stride + sphereIndex * lineSize, sphereImage, i * lineSize, lineSize);
                    }
                    sphereStride = lineSize;
                }
                var sphere = executeImageCalibration(size, sphereImage, sphereStride, fit);
                // This is the slice's share of the frame: slice 1 of 2 starts at (0.5, 0) with
                // size (0.5, 1).
                var bounds = Box.FromPointAndSize(new Vertex((double) sphereIndex/sphereCount, 0), new Vertex(1.0/sphereCount, 1));
                result[sphereIndex] = sphere * bounds;
            }
            return result;
        }

        private static Box executeImageCalibration(Size imageSize, byte[] image, int stride, bool fit)
        {
            try
            {
                Log.Info("ExecuteImageCalibration. Before calibration start. Source data: image width: {0}, image height: {1}, stride: {2}, color scheme: {3}.",
                    imageSize.Width, imageSize.Height, stride, COLOR_SCHEME);
                double centerX = 0;
                double centerY = 0;
                double radius = 0;
                int errorValue;
                DoFisheyeCalibrate(imageSize.Width, imageSize.Height, stride, COLOR_SCHEME, image, ref centerX, ref centerY, ref radius, out errorValue);
                if (errorValue == 0)
                {
                    Log.Info("ExecuteImageCalibration. Calibration succeeded. Calibration results: centerX: {0}, centerY: {1}, radius: {2}, errorValue: {3}",
                        centerX, centerY, radius, errorValue);

                    // The returned center is scaled by the slice dimensions, so 0.5 of width 960
                    // becomes 480. Radius is kept as returned.
                    centerX = centerX*imageSize.Width;
                    centerY = centerY*imageSize.Height;

                    // Clamps the radius to the distance from the center to the nearest slice edge.
                    // With width 960, center x 400 and radius 500, the radius becomes at most 400.
                    if (fit)
                    {
                        // Fit the image to the circle.
                        radius = new[]
                        {
                            radius, // Middle
                            centerX, // Left is ok
                            imageSize.Width - centerX, // Right is ok
                            centerY, // Bottom is ok
                            imageSize.Height - centerY // Up is ok
                        }.Min();
                    }

                    // A box of side 2*radius around the center, divided by the slice's pixel box.
                    return Box.FromCenterAndSize(new Vertex(centerX, centerY), new Vertex(radius, radius)*2)/
                        Box.FromPointAndSize(Point.Empty, imageSize);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged at debug level and swallowed, so the default below is
                // returned.
                Log.Debug(e, "ExecuteImageCalibration error occured. Calibration source data: image width: {0}, image height: {1}, stride: {2}, color scheme: {3}.",
                    imageSize.Width, imageSize.Height, stride, COLOR_SCHEME);
            }
            // Default: a full-height box centered at (0.5, 0.5) whose width is 1 divided by
            // imageSize.Ratio().
            return Box.FromCenterAndSize(new Vertex(0.5, 0.5), new Vertex(1 / imageSize.Ratio(), 1));
        }
    }
}
