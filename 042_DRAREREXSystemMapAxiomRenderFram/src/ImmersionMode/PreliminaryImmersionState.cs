/*
 * Sets up the preliminary immersion state, which uses the full projection and shows the exit
 * button. Link points can be edited, the reset and apply buttons follow edit mode, and map zoom
 * tracing is on only outside edit mode. UpdateState recomputes the target camera. Outside edit
 * mode it frames the selected camera's video frame; in edit mode, or when that frame is missing or
 * empty, it looks back at a fixed pitch toward the point offset along the camera's field of view.
 */
#region Using Directives

using System.Drawing;

using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;

using Axiom.Math;

#endregion

namespace DRAREREX.System.Map.AxiomRenderFramework.ImmersionMode
{
    using Utility = Axiom.Math.Utility;
    internal class PreliminaryImmersionState : AbstractImmersionState
    {
        private const float CAMERA_PITCH_ANGLE_IN_DEGREES = 10;
        /// <summary>
        /// Share of the scene height that the video frame should fill.
        /// </summary>
        private const float CHANNEL_HEIGHT_RATIO = 0.66f;

        public PreliminaryImmersionState(IImmersionModeContext context, IImmersionState prevState)
            : base(context, prevState)
        {
            XkratorProjection = new RectangleF(0, 0, 1, 1);
            CanShowImmesionModeExitButton = true;
            CanShowResetAdjustButton = Context.IsEditMode;
            CanShowApplyButton = Context.IsEditMode;
            CanEditImmersionLinkPoints = true;
            Context.TraceMapZoomAndPositionChange = !Context.IsEditMode;
        }

        public override void SetPreliminaryView(bool withAnimation)
        {
            // A repeated request for the camera this state already shows is ignored.
            if (Context.SelectedCamera != SelectedCamera)
            {
                base.SetPreliminaryView(withAnimation);
            }
        }

        protected override void OnTransitionStarted()
        {
            base.OnTransitionStarted();

            Context.AutoCameraAdjustment = true;
        }

        protected override void OnTransitionCompleted()
        {
            base.OnTransitionCompleted();

            SetVideoChannelsVisible();
        }

        protected override void UpdateState()
        {
            calcCameraState();
        }

        protected override void OnEditModeChanged()
        {
            CanShowResetAdjustButton = Context.IsEditMode;
            CanShowApplyButton = Context.IsEditMode;

            base.OnEditModeChanged();
        }

        private void calcCameraState()
        {
            if (Context.IsEditMode)
            {
                calcCameraStateWhenEditModeOn();
            }
            else
            {
                calcCameraStateWhenEditModeOff();
            }
        }

        private void calcCameraStateWhenEditModeOff()
        {
            VideoCameraMarkerEntity camera = Context.SelectedCamera;
            // Falls back to the edit-mode layout when there is no frame or its size is empty.
            if (camera.CameraVideoFrame?.Size.IsEmpty != false)
            {
                calcCameraStateWhenEditModeOn();
                return;
            }

            camera.CameraVideoFrame.CorrectNodePosition();

            double verticalAngle = Scene.DefaultSceneCameraFieldOfView;
            Quaternion orientation = camera.CameraVideoFrame.Node.DerivedOrientation;

            double halfOfSceneHeight = Scene.Height / 2.0;
            double halfOfChannelHeight = halfOfSceneHeight * CHANNEL_HEIGHT_RATIO;
            double halfOfThumbnailHeight = camera.CameraVideoFrame.Size.Height / 2;
            // At (half scene height / tan(half FOV)) the view spans the scene height. Scaling by
            // thumbnail over 0.66 of half the scene height makes the frame fill 66% of the view
            // height.
            double distanceFromCameraToThumbnail =
                halfOfSceneHeight / Utility.Tan(verticalAngle / 2) * halfOfThumbnailHeight / halfOfChannelHeight;

            // The camera is placed along the frame's local Z axis at that distance, keeping the
            // frame's orientation.
            Vector3 position = orientation * Vector3.UnitZ * distanceFromCameraToThumbnail +
                camera.CameraVideoFrame.Node.DerivedPosition;
            SetTargetSceneCameraParameters(Scene.GetCameraState(orientation, position, verticalAngle, Context.MapImagePlane));
        }

        private void calcCameraStateWhenEditModeOn()
        {
            var camera = Context.SelectedCamera;
            var verticalAngle = Scene.DefaultSceneCameraFieldOfView / 2;
            Radian pitch = Utility.DegreesToRadians(CAMERA_PITCH_ANGLE_IN_DEGREES);
            Vector3 absoluteOffset = SelectedCamera.ToAbsoluteOffset(camera.FieldOfView.Direction);
            // The distance is derived from half the default field of view and the 10° pitch.
            Real distanceFromCameraToThumbnail = absoluteOffset.Length / Utility.Sin(verticalAngle) * Utility.Sin(pitch);

            // The heading is that of the offset, with the pitch applied negated.
            Quaternion orientation = new Vector3(absoluteOffset.AngleXY(), -pitch, 0).ToOrientation();
            Vector3 position = camera.Node.DerivedPosition + absoluteOffset +
                orientation * (Vector3.UnitZ * distanceFromCameraToThumbnail);
            // The state uses the full default field of view, although the distance above was
            // computed from half of it.
            SetTargetSceneCameraParameters(Scene.GetCameraState(orientation, position, Scene.DefaultSceneCameraFieldOfView, Context.MapImagePlane));
        }
    }
}
