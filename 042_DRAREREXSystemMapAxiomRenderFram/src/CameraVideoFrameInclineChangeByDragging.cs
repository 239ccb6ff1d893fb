/*
 * Drag behaviour that sets a camera video frame's incline from the mouse position. Start records
 * the mouse offset and picks a drag surface: a sphere in Image360 mode or when the view is nearly
 * edge-on to the drag plane, otherwise the plane. Drag then measures the hit point from the frame
 * centre in sector coordinates and turns it into an angle clamped to 0..π/2.
 */
using System;
using System.Drawing;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    using Utility = Axiom.Math.Utility;
	internal class CameraVideoFrameInclineChangeByDragging : InPlaneDragBehavior
    {
        private bool _useSphere;
        private readonly VideoCameraMarkerEntity _videoCamera;
        private Sphere _dragSphere;
        private readonly float _minAngleForPlane = (float)Utility.DegreesToRadians(5);
        
        /// <summary>
        /// Vertical plane through the button's current position. Its normal is the cross product of
        /// the field-of-view direction and the up axis, both rotated by the image plane's derived
        /// orientation.
        /// </summary>
        protected override Plane DragPlane
        {
            get
            {
                var fovDir = _videoCamera.ImagePlane.Node.DerivedOrientation * _videoCamera.CameraSector.FieldOfView.Direction;
                var upDir = _videoCamera.ImagePlane.Node.DerivedOrientation * Vector3.UnitZ;
                return new Plane(fovDir.Cross(upDir).ToNormalized(), Draggable.Node.DerivedPosition);
            }
        }


		public CameraVideoFrameInclineChangeByDragging(CameraVideoFrameInclineChangeButton draggable, VideoCameraMarkerEntity videoCamera)
			: base(draggable)
		{
			_videoCamera = Guard.ArgumentNotNull(videoCamera, $"{nameof(videoCamera)}");
        }

        public override void Start(global::System.Windows.Forms.MouseEventArgs eventData)
		{
            SetMouseOffset(eventData);
            // The surface is chosen once per drag. Drag reads _useSphere without rechecking it.
            _useSphere = Scene.MapViewMode == MapViewMode.Image360 || isNeedUseSphereFor3D();
            if (_useSphere)
            {
                var t = _videoCamera.CameraSector2.ToAbsolutePosition(getCameraVideoFramePosition());
                _dragSphere = new Sphere(t, ((ISprite)_videoCamera.CameraVideoFrame).Size.Height);
            }
            base.Start(eventData);
		}

		/// <summary>
		/// Frame centre in sector-relative coordinates lies on the Y axis at the direction length
		/// times Distance. For example, length 10 and Distance 0.5 give (0, 5, 0).
		/// </summary>
		private Vector3 getCameraVideoFramePosition()
		{
			return Vector3.UnitY * (_videoCamera.CameraSector.FieldOfView.Direction.Length *
							(float)_videoCamera.CameraVideoFrame.Distance);
		}

        protected override bool Drag(Point mouseLocation)
        {
            var newAbsolutePosition = _useSphere ? tryGetNewAbsolutePositionForSphere(mouseLocation) : TryGetNewAbsolutePosition(mouseLocation);
            // Hits below z = 0 are ignored, so Drag returns false and the incline is left as it
            // was.
            if (newAbsolutePosition.HasValue && newAbsolutePosition.Value.z >= 0)
            {
                Vector3 videoCameraImageCenter = getCameraVideoFramePosition();
                // Offset of the hit from the frame centre. Atan2(z, y) gives the tilt: y = 1, z =
                // 1 gives π/4; y < 0 with z > 0 exceeds π/2 and is clamped; negative z is clamped
                // to 0.
                var error = _videoCamera.CameraSector2.ToRelativePosition(newAbsolutePosition.Value) - videoCameraImageCenter;
                // вычисляем угол наклона кадра и преобразуем его во float
                float angle = (float) Math.Atan2(error.z, error.y);
                // в соответствии с логикой получения угла вычисленный угол должен быть в диапазоне 0, HALF_PI
                angle = angle.FitToInterval<float>(0, (float) Utility.HALF_PI);
                _videoCamera.CameraVideoFrame.SetIncline(angle);
                    
                return true;
            }
            
            return false;
        }

        private Vector3? tryGetNewAbsolutePositionForSphere(Point mouseLocation)
        {
            mouseLocation.Offset(MouseOffset);
            var ray = Scene.GetCameraToViewportRay(mouseLocation);
            var intersectResult = ray.Intersects(_dragSphere);
            // A miss yields null, which Drag treats as no change.
            return intersectResult.Hit
                ? ray.GetPoint(intersectResult.Distance)
                : default(Vector3?);
        }

        private bool isNeedUseSphereFor3D()
        {
            // If the angle between the drag plane's normal and the line from the scene camera to
            // the video camera is within 5° of π/2, the line of sight runs almost along the plane.
            var cameraDistance = _videoCamera.Node.DerivedPosition - Scene.Camera.DerivedPosition;
            var anglePlaneCamera = (float)Math.Acos(DragPlane.Normal.Dot(cameraDistance.ToNormalized()));
            return Math.Abs((float)(Utility.HALF_PI - anglePlaneCamera)).FloatCompare(_minAngleForPlane, 4) < 0;
        }
    }
}
