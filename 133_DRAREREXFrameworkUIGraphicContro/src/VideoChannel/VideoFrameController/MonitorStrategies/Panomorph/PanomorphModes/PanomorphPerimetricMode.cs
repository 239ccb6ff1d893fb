/*
 * Maps output pixels linearly to pan/tilt around Zoom.ZoomPoint, at RealFov divided by the output
 * height per pixel, with both axes flipped. Setup shrinks the tilt limits by the calculator's
 * perimeter tilt limit and makes the cropped span the maximum field of view. The mesh comes
 * directly from the calculator's perimeter mesh.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye;
using DRAREREX.Framework.Utility.Geometry;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph.PanomorphModes
{
    public class PanomorphPerimetricMode : BaseDewarpMode
    {
        private readonly bool _showFullPerimeter;

        public PanomorphPerimetricMode(FishEyeBaseCoordinatesCalculator fishEyeCalculator, bool showFullPerimeter)
            : base(fishEyeCalculator)
        {
            _showFullPerimeter = showFullPerimeter;
            PanomorphViewType = PanomorphViewType.Perimeter;
        }

        public override void Setup()
        {
            // This runs after base.Setup so that the scaling applies to the limits it leaves.
            // MaxRealFov then follows the cropped span.
            base.Setup();
            // Cropping vertically
            var tiltLimit = FishEyeCalculator.PerimeterTiltLimit;
            PanTiltLimits.First.Y *= tiltLimit;
            PanTiltLimits.Second.Y *= tiltLimit;
            MaxRealFov = (float)PanTiltLimits.Size.Y;
        }

        public override double GetAnglePerPixel(double zoom, Vertex fullSize)
        {
            // The mapping is linear, so every pixel covers the same angle.
            return GetRealFov(zoom) / GetZoomedSize(zoom, fullSize).Y;
        }

        public override Vertex GetLimitOffset(double zoom)
        {
            double fov = GetRealFov(zoom);

            // The horizontal half-extent is the vertical field of view times the output ratio,
            // capped at the full pan span.
            return new Vertex(
                Math.Min(fov * GetZoomedSize(zoom).Ratio, PanTiltLimits.Size.X) / 2,
                fov / 2);
        }

        protected override double FlatAspectRatio
        {
            get
            {
                // Pan span (π, or 2π for the full circle) over the tilt span: 2π over π/2 gives 4.
                return Math.PI * (showFullCircle ? 2 : 1) / PanTiltLimits.Size.Y;
            }
        }

        private bool showFullCircle
        {
            get
            {
                // The full circle requires the option to be on and either more than one sphere or
                // a camera position other than Ceiling.
                return _showFullPerimeter && (FishEyeCalculator.SphereCount > 1 || FishEyeCalculator.CameraPosition != DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphCameraPosition.Ceiling);
            }
        }

        protected override void GetImmersiveData(bool flipY)
        {
            FishEyeCalculator.GetPerimeterMesh(out ImmersiveVerticesArr, out IndexPointerArr, flipY);
        }

        public override Vertex OutputVideoToPanTilt(PointF outVideoPoint)
        {
            var outVideoSize = GetZoomedSize(ZoomValue);
            var p = (Vertex)outVideoPoint - outVideoSize / 2;
            // Step back to horiz-flipped coords
            p = new Vertex(-p.X, -p.Y) * (RealFov / outVideoSize.Y);
            return (Vertex)Zoom.ZoomPoint + p;
        }

        public override PointF PanTiltToOutputVideo(Vertex panTilt)
        {
            var outVideoSize = GetZoomedSize(ZoomValue);
            panTilt -= (Vertex)Zoom.ZoomPoint;
            // The inverse of OutputVideoToPanTilt, with the same flips and pixels per angle.
            return (PointF)(outVideoSize / 2 + new Vertex(-panTilt.X, -panTilt.Y) * (outVideoSize.Y / RealFov));

        }

        public override float GetRequiredFov(Box panTiltArea)
        {
            double areaTilt = panTiltArea.Size.Y;
            // The pan span is divided by the output aspect to get the equivalent vertical field of
            // view, and the larger requirement wins.
            double areaPan = panTiltArea.Size.X / FishEyeCalculator.OutputVideoSize.Ratio();
            return (float)GetRealFov(Math.Max(areaTilt, areaPan));
        }
    }
}
