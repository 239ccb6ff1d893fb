/*
 * Immersion state for free navigation that keeps the previous state's camera parameters and uses
 * the (0, -1, 1, 1) projection. It offers only the exit button and forbids editing link points. On
 * entry it clears both the camera selected in the scene and the channel selected in the video
 * monitor view, and it clears the scene selection again on every edit-mode change.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.ImmersionMode
{
    internal class NavigationImmersionState : AbstractImmersionState
    {
        #region Constructor

        public NavigationImmersionState(IImmersionModeContext context, IImmersionState prevState)
            : base(context, prevState)
        {
            SetTargetSceneCameraParameters(PrevState.CameraState);
            XkratorProjection = new RectangleF(0, -1, 1, 1);
            SetXkratorProjection();
            CanShowImmesionModeExitButton = true;
            CanShowResetAdjustButton = false;
            CanShowApplyButton = false;
            CanEditImmersionLinkPoints = false;

            Scene.SetSelectedVideoCamera(null);
            Context.VideoMonitorView.SelectVideoChannel((IVideoChannel) null);
        }

        #endregion

        public override void SetNavigationImmersionMode()
        {
            // Already in navigation mode, so the request does nothing.
            return;
        }

        protected override void UpdateState()
        {
        }

        protected override void OnTransitionStarted()
        {
            // base.OnTransitionStarted is not called here; this override refreshes frame display
            // and button visibility itself and keeps apply hidden.
            UpdateDisplayModeOfCameraVideoFrames(true);
            SetImmersionModeExitButtonVisibility();
            SetResetAdjustButtonVisibility();
            SetApplyButtonVisibility(false);
        }

        protected override void OnEditModeChanged()
        {
            Scene.SetSelectedVideoCamera(null);
            base.OnEditModeChanged();
        }
    }
}
