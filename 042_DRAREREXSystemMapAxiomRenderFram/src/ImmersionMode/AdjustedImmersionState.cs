/*
 * Immersion state in which the user adjusts the scene camera toward a given CameraState. The
 * constructor fixes the projection, targets that state and sets which buttons may show, allowing
 * reset and apply only in edit mode. AdjustCamera takes the context's selected camera, re-targets
 * and transits, animated or not. Context.AutoCameraAdjustment is switched off while the selected
 * channel is changing, and back on once it has changed or a transition starts.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.ImmersionMode
{
    internal class AdjustedImmersionState : AbstractImmersionState
    {
        #region constructor

        public AdjustedImmersionState(IImmersionModeContext context, CameraState state, IImmersionState prevState)
            : base(context, prevState)
        {
            // Full unit rectangle, unlike the (0, -1, 1, 1) used by the navigation and map-only
            // modes; it is assigned before SetXkratorProjection is called.
            XkratorProjection = new RectangleF(0, 0, 1, 1);
            SetXkratorProjection();
            SetTargetSceneCameraParameters(state);
            CanShowImmesionModeExitButton = true;
            CanShowResetAdjustButton = Context.IsEditMode;
            CanShowApplyButton = Context.IsEditMode;
            CanEditImmersionLinkPoints = true;
            // Zoom and position changes are traced only outside edit mode; OnEditModeChanged keeps
            // this and both edit-mode buttons in step.
            Context.TraceMapZoomAndPositionChange = !Context.IsEditMode;
        }

        #endregion

        public override void AdjustCamera(bool withAnimation, CameraState state)
        {
            SelectedCamera = Context.SelectedCamera;
            SetTargetSceneCameraParameters(state);
            Transit(withAnimation);
        }

        protected override void UpdateState()
        {
            Context.UpdateCalibration();
        }

        protected override void OnSelectedChannelChanging()
        {
            base.OnSelectedChannelChanging();
            Context.AutoCameraAdjustment = false;
        }

        protected override void OnSelectedChannelChanged()
        {
            base.OnSelectedChannelChanged();
            Context.AutoCameraAdjustment = true;
        }

        protected override void OnTransitionStarted()
        {
            base.OnTransitionStarted();
            Context.AutoCameraAdjustment = true;
        }

        protected override void OnTransitionCompleted()
        {
            base.OnTransitionCompleted();
            // Once the camera has arrived, video channels are shown again and the apply button is
            // hidden.
            SetVideoChannelsVisible();
            SetApplyButtonVisibility(false);
        }

        protected override void OnEditModeChanged()
        {
            Context.TraceMapZoomAndPositionChange = !Context.IsEditMode;
            CanShowResetAdjustButton = Context.IsEditMode;
            CanShowApplyButton = Context.IsEditMode;
            base.OnEditModeChanged();
        }
    }
}
