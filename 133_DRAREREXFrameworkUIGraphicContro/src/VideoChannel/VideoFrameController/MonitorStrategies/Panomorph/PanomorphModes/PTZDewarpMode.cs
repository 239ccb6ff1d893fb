/*
 * Dewarps a fish-eye image into a pan-tilt-zoom view and converts points between output pixels and
 * pan/tilt through unit-sphere points. GetImmersiveData fetches the immersive mesh from the
 * calculator, derives flat vertices from it and blends the two. GetVertexArray serves the
 * immersive mesh when IsImmersiveView(ZoomValue) holds and the blended mesh otherwise. In
 * immersive view, conversions use a perspective camera rotated toward Zoom.ZoomPoint. Otherwise
 * the spheres lie flat side by side, scaled to half the output height.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye;
using DRAREREX.Framework.Utility.Geometry;
using System.Drawing;
using Axiom.Math;
using DRAREREX.Framework.Utility;

// ReSharper disable TooManyArguments

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph.PanomorphModes
{
    public class PTZDewarpMode : BaseDewarpMode
    {
        public PTZDewarpMode(FishEyeBaseCoordinatesCalculator fishEyeCalculator)
            : base(fishEyeCalculator)
        {
            PanomorphViewType = PanomorphViewType.PTZ;
            // GetViewportAngle(2, 1) is 2*atan2(1, 1) = π/2, so the widest real field of view is
            // 90 degrees.
            MaxRealFov = (float)GetViewportAngle(2, 1);
        }

        public override Vertex3D[] GetVertexArray()
        {
            if (!IsImmersiveView(ZoomValue))
                return IntermediateVerticesArr;
            return ImmersiveVerticesArr;
        }

        public override double GetAnglePerPixel(double zoom, Vertex fullSize)
        {
            // First finds the distance at which the zoomed height spans the real field of view.
            // Then it returns the angle one pixel subtends at that distance.
            return GetViewportAngle(1, GetViewportDistance(GetZoomedSize(zoom, fullSize).Y, GetRealFov(zoom)));
        }

        static private double GetViewportDistance(double size, double angle)
        {
            // This is the inverse of GetViewportAngle. Size 2 and angle π/2 give 1/tan(π/4) = 1.
            return size / 2 / Math.Tan(angle / 2);
        }

        static private double GetViewportAngle(double size, double viewportDistance)
        {
            // The full angle that a centered segment of this size subtends at the given distance.
            return Math.Atan2(size / 2, viewportDistance) * 2;
        }

        public override Vertex GetLimitOffset(double zoom)
        {
            // The X limit is half the horizontal view angle, capped at π/2. It is found from the
            // distance at which the zoomed height spans an angle equal to zoom. The Y limit is
            // half of zoom.
            var zoomedSize = GetZoomedSize(zoom);
            return new Vertex(
                Math.Min(GetViewportAngle(zoomedSize.X, GetViewportDistance(zoomedSize.Y, zoom)) / 2, Math.PI / 2),
                zoom / 2);
        }

        protected override double FlatAspectRatio
        {
            // Spheres are laid side by side, so two spheres give a 2:1 aspect.
            get { return FishEyeCalculator.SphereCount; }
        }

        protected override bool CalculateIntermediateMesh()
        {
            // There is nothing to blend before the immersive mesh exists. In immersive view the
            // immersive mesh is used directly.
            if ((ImmersiveVerticesArr == null) || IsImmersiveView(ZoomValue))
                return false;

            // The array is reallocated only when it is null or a different size; otherwise it is
            // overwritten in place. FlatEllipseVerticesArr must have at least as many entries.
            if (IntermediateVerticesArr?.Length != ImmersiveVerticesArr.Length)
                IntermediateVerticesArr = new Vertex3D[ImmersiveVerticesArr.Length];

            // Blends positions linearly from flat (factor 0) to immersive (factor 1). A flat x of
            // 0, an immersive x of 1 and a factor of 0.25 give 0.25. Texture coordinates come
            // unchanged from the immersive mesh.
            var ptzFactor = (float)GetPtzFactor(ZoomValue);
            for (var i = 0; i < ImmersiveVerticesArr.Length; i++)
            {
                IntermediateVerticesArr[i].x = FlatEllipseVerticesArr[i].x + (ImmersiveVerticesArr[i].x - FlatEllipseVerticesArr[i].x) * ptzFactor;
                IntermediateVerticesArr[i].y = FlatEllipseVerticesArr[i].y + (ImmersiveVerticesArr[i].y - FlatEllipseVerticesArr[i].y) * ptzFactor;
                IntermediateVerticesArr[i].z = FlatEllipseVerticesArr[i].z + (ImmersiveVerticesArr[i].z - FlatEllipseVerticesArr[i].z) * ptzFactor;
                IntermediateVerticesArr[i].u = ImmersiveVerticesArr[i].u;
                IntermediateVerticesArr[i].v = ImmersiveVerticesArr[i].v;
            }

            return true;
        }

        protected override void GetImmersiveData(bool flipY)
        {
            // The order matters: flat vertices are derived from the fresh immersive mesh, and the
            // blend needs both.
            FishEyeCalculator.GetPtzMesh(out ImmersiveVerticesArr, out IndexPointerArr, flipY);
            FlatEllipseVerticesArr = FishEyeCalculator.GetFlatVertices(ImmersiveVerticesArr);
            CalculateIntermediateMesh();
        }

        public override Vertex OutputVideoToPanTilt(PointF outVideoPoint)
        {
            return FishEyeCalculator.SpherePointToPanTilt(outputVideoToSpherePoint(outVideoPoint));
        }

        private Vector3 outputVideoToSpherePoint(PointF outVideoPoint)
        {
            var outVideoSize = GetZoomedSize(ZoomValue);
            // Moves the origin to the view center and flips Y so that positive means up.
            var p = (Vertex) outVideoPoint - outVideoSize/2;
            p = new Vertex(p.X, -p.Y);
            if (IsImmersiveView())
            {
                // After rotating toward the zoom point, the camera looks along -Z. The pixel
                // offset is added along right and up at the viewport distance, and the ray is
                // normalized onto the unit sphere.
                var rotation = FishEyeCalculator.PanTiltToSphereRotation(Zoom.ZoomPoint);
                var cameraDirection = rotation * Vector3.NegativeUnitZ;
                var up = rotation * Vector3.UnitY;
                var right = cameraDirection.Cross(up);
                return (cameraDirection*(Real)GetViewportDistance(outVideoSize.Y, RealFov) +
                        right*(Real)p.X + up*(Real)p.Y).ToNormalized();
            }
            var distance = outVideoSize.Y / 2;
            // Dividing by half the height makes each sphere span -1..1 vertically.
            p /= distance;
            var sphereIndex = 0;
            if (FishEyeCalculator.SphereCount > 1)
            {
                // The right half maps to sphere 1 and the left half to sphere 0. A p.X of 0.5
                // becomes -0.5 and a p.X of -0.5 becomes 0.5, before the sphere's direction sign
                // is applied.
                sphereIndex = p.X > 0 ? 1 : 0;
                p.X = (p.X + 1 - sphereIndex * 2) * FishEyeBaseCoordinatesCalculator.SphereIndexDirection(sphereIndex);
            }
            return FishEyeBaseCoordinatesCalculator.AddSphereZ(FishEyeBaseCoordinatesCalculator.Clipped(p), sphereIndex);
        }

        private Vertex spherePointToOutputVideo(Vector3 spherePoint)
        {
            var outVideoSize = GetZoomedSize(ZoomValue);
            if (IsImmersiveView())
            {
                var p = FishEyeCalculator.PanTiltToSphereRotation(Zoom.ZoomPoint).Inverse() * spherePoint;
                // Only points in front of the camera (z below -0.1) are projected, by dividing by
                // |z|. Other points return Vertex.ZERO.
                if (p.z < -0.1)
                {
                    var distanceMultiplier = GetViewportDistance(outVideoSize.Y, RealFov) / Math.Abs(p.z);
                    return outVideoSize / 2 + new Vertex(p.x, -p.y) * distanceMultiplier;
                }
                return Vertex.ZERO;
            }
            var distance = outVideoSize.Y / 2;
            // Scales unit-sphere coordinates by half the output height and flips Y back to screen
            // orientation.
            var p2 = new Vertex(spherePoint.x, -spherePoint.y) * distance;
            if (FishEyeCalculator.SphereCount > 1)
            {
                // The sign of z picks the sphere, with positive meaning sphere 1. X is then
                // shifted by half the height and multiplied by the direction sign.
                int sphereIndex = Convert.ToInt32(spherePoint.z > 0);
                p2.X = (p2.X - distance) * FishEyeBaseCoordinatesCalculator.SphereIndexDirection(sphereIndex);
            }
            return p2 + outVideoSize/2;
        }

        public override PointF PanTiltToOutputVideo(Vertex panTilt)
        {
            var spherePoint = FishEyeCalculator.PanTiltToSpherePoint(panTilt);
            return (PointF)spherePointToOutputVideo(spherePoint);
        }

        public override float GetRequiredFov(Box panTiltArea)
        {
            double areaTilt = panTiltArea.Size.Y;
            // Both pan angles use the smaller absolute tilt of the two corners.
            var ptzLeft = Math.Min(Math.Abs(panTiltArea.First.Y), Math.Abs(panTiltArea.Second.Y));
            var rotLeft = FishEyeBaseCoordinatesCalculator.GetOrientation(new Vertex(panTiltArea.First.X, ptzLeft));
            var rotRight = FishEyeBaseCoordinatesCalculator.GetOrientation(new Vertex(panTiltArea.Second.X, ptzLeft));
            Real angle = 0;
            Vector3 axis = Vector3.Zero;
            (rotLeft.Inverse()*rotRight).ToAngleAxis(ref angle, ref axis);
            // Converts that span into the vertical angle the output height subtends when the width
            // spans it. The larger of that and the area's tilt span wins.
            double distance = GetViewportDistance(FishEyeCalculator.OutputVideoSize.Width, angle);
            double viewX = GetViewportAngle(FishEyeCalculator.OutputVideoSize.Height, distance);
            return (float)GetRealFov(Math.Max(areaTilt, viewX));
        }
    }
}
