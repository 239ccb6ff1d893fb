/*
 * Holds the immersion state used when immersion is off. Its constructor aims the scene camera at
 * the context's initial state, applies the (0, -1, 1, 1) projection, and hides the exit, reset and
 * apply buttons. Link-point editing is also disabled. When the state replaces an earlier one, a
 * transition switches the camera video frames' display mode at its start and calls OnImmersionExit
 * when it completes. UpdateByTransition always transits without animation.
 */
using System.Drawing;

using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;


namespace DRAREREX.System.Map.AxiomRenderFramework.ImmersionMode
{
    internal class InactiveImmersionState : AbstractImmersionState
    {
        public InactiveImmersionState(ImmersionModeController context, IImmersionState prevState) : base(context, prevState)
        {
            SetTargetSceneCameraParameters(Context.InitialState);
            XkratorProjection = new RectangleF(0, -1, 1, 1);
            SetXkratorProjection();
            CanShowImmesionModeExitButton = false;
            CanShowResetAdjustButton = false;
            CanShowApplyButton = false;
            CanEditImmersionLinkPoints = false;
        }

        /// <summary>
        /// A state created with a null prevState never reports an exit in progress, and it skips
        /// both exit steps in the transition callbacks.
        /// </summary>
        public override bool IsImmersionExitInProgress => PrevState != null;

        protected override void Transit(bool withAnimation)
        {
            // Visibility is refreshed before the base transition runs, so the hidden exit button
            // takes effect as the transition begins.
            SetImmersionModeExitButtonVisibility();

            base.Transit(withAnimation);
        }

        protected override void OnTransitionStarted()
        {
            base.OnTransitionStarted();
            if (PrevState != null)
            {
                UpdateDisplayModeOfCameraVideoFrames(true);
            }

            SetEditingStateForImmersionLinkPoints();
        }

        protected override void OnTransitionCompleted()
        {
            base.OnTransitionCompleted();
            if (PrevState != null)
            {
                OnImmersionExit();
            }
        }

        protected override void UpdateState()
        {
        }

        protected override void OnSelectedChannelChanging()
        {
        }

        protected override void OnSelectedChannelChanged()
        {
        }

        protected override void UpdateByTransition()
        {
            Transit(false);
        }
    }
}
