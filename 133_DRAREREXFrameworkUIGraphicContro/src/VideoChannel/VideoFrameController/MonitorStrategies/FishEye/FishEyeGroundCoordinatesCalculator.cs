/*
 * Converts between pixel positions and camera pan/tilt angles for a fisheye view, both for the raw
 * input image and for the dewarped output image, using the base calculator's sizes, current Pan
 * and Tilt, and mesh center offset. The constructor flips the OY multiplier and marks the input as
 * reversed, which the base class's shared angle and tilt routines read. Pan taken from the input
 * image is offset by 180 degrees and then brought back into the -180..180 range.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye
{
    public class FishEyeGroundCoordinatesCalculator : FishEyeBaseCoordinatesCalculator
    {
        private const float PAN_REVERSE_ADD = 180f;

        public FishEyeGroundCoordinatesCalculator(FishEyeDewarpController dewarpController)
            : base(dewarpController)
        {
            OYCalculationsMultiplier = -1;
            IsInputReversed = true;
        }

        public override void GetPanTiltByInputVideoPoint(Point inputVideoPoint, out float panValue, out float tiltValue)
        {
            // The input center is the image midpoint shifted by MeshCenterOffset, the same shift
            // GetInputPointByCameraPosition adds, so the two methods invert each other.
            Point videoCenter = new Point(InputVideoSize.Width / 2, InputVideoSize.Height / 2) + MeshCenterOffset;
            panValue = PAN_REVERSE_ADD + GetAngleByVectorOY(videoCenter, inputVideoPoint);
            // Each side makes one 360-degree adjustment, enough for any value within one turn: an
            // OY angle of 30 gives 210, which becomes -150.
            if (panValue > 180)
            {
                panValue -= 360;
            }
            if (panValue < -180)
            {
                panValue += 360;
            }

            // Tilt is negated relative to the base calculation because this variant's OY axis is
            // flipped.
            tiltValue = -CalcTiltByInputPointWithFixedOxZeroTiltPoint(inputVideoPoint, panValue);
        }
        
        public override Point GetOutputPointByCameraPosition(float newPointPan, float newPointTilt)
        {
            float angleTetta = ToRadians(newPointPan - Pan - 90f);
            float oglZoom = (float)CalculateOglZoomByValue(OutputVideoSize.Height);
            // The current view's Tilt moves the drawing center upward by a distance that grows
            // with output height and shrinks as the OGL zoom grows.
            int tiltOffsetY = Math.Abs(Convert.ToInt32(OutputVideoSize.Height * Tilt / oglZoom));

            Point center = new Point(OutputVideoSize.Width / 2, OutputVideoSize.Height / 2 - tiltOffsetY);

            // The target tilt sets the distance from that center; Abs gives a negative tilt the
            // same radius as the positive one.
            int R = Math.Abs(Convert.ToInt32(newPointTilt * OutputVideoSize.Height / oglZoom));

            int x = center.X + Convert.ToInt32(R * Math.Cos(angleTetta));
            // Screen Y grows downward, so the sine term is subtracted to keep angles
            // counterclockwise.
            int y = center.Y - Convert.ToInt32(R * Math.Sin(angleTetta));

            return new Point(x, y);
        }

        public override void GetPanTiltByOutVideoPoint(Point outVideoPoint, out float panValue, out float tiltValue)
        {
            Point zeroTiltPoint;
            tiltValue = -CalcTiltByOutPointWithFixedOxZeroTiltPoint(outVideoPoint, out zeroTiltPoint);

            float pointPan = GetAngleByVectorOY(zeroTiltPoint, outVideoPoint);
            panValue = Pan + pointPan;
        }

        public override Point GetInputPointByCameraPosition(float pan, float tilt)
        {
            float angleTetta = ToRadians(pan - 90f + PAN_REVERSE_ADD);
            float angleTiltInRad = ToRadians(tilt);

            // The radius follows the sine of the tilt: tilt 90 reaches H/2, the edge of the image
            // circle, and tilt 30 gives H/4.
            int R = Math.Abs(Convert.ToInt32(Math.Sin(angleTiltInRad) * InputVideoSize.Height / 2));

            int relativeX = InputVideoSize.Width / 2 + Convert.ToInt32(R * Math.Cos(angleTetta));
            int relativeY = InputVideoSize.Height / 2 - Convert.ToInt32(R * Math.Sin(angleTetta));

            return new Point(relativeX, relativeY) + MeshCenterOffset;
        }
    }
}
