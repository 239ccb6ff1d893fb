using global::System;
using global::System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.ImmersionMode
{
    /// <summary>
    /// The base of the immersion mode's states. A state holds the scene camera's target state, the projection it
    /// shows the map through and which of the mode's buttons it offers; it moves the camera there (Transit) and
    /// hands over to the next state through NextState (the controller then talks to that one). The state that
    /// leaves the mode raises ImmersionExit once its transition is over.
    /// </summary>
    internal abstract class AbstractImmersionState : IImmersionState
    {
        protected AbstractImmersionState(IImmersionModeContext context, IImmersionState prevState)
        {
            Context = (ImmersionModeController)context;
            PrevState = prevState;
            SelectedCamera = Context.SelectedCamera;
            Context.EditModeChanged += context_EditModeChanged;
        }

        protected ImmersionModeController Context { get; }

        protected IImmersionState PrevState { get; }

        protected MapScene Scene => Context.Scene;

        protected VideoCameraMarkerEntity SelectedCamera { get; set; }

        protected RectangleF XkratorProjection { get; set; }

        protected bool CanShowImmesionModeExitButton { get; set; }

        protected bool CanShowResetAdjustButton { get; set; }

        protected bool CanShowApplyButton { get; set; }

        protected bool CanEditImmersionLinkPoints { get; set; }

        /// <summary>
        /// The scene camera's target state.
        /// </summary>
        public CameraState CameraState { get; private set; }

        public virtual bool IsImmersionExitInProgress => false;

        public event DataEventHandler<IImmersionState> NextState;

        public event EventHandler ImmersionExit;

        #region Changes of state

        public virtual void AdjustCamera(bool withAnimation, CameraState state) =>
            goTo(new AdjustedImmersionState(Context, state, this), withAnimation);

        public virtual void SetPreliminaryView(bool withAnimation) =>
            goTo(new PreliminaryImmersionState(Context, this), withAnimation);

        public virtual void InactivateImmersionMode(bool withAnimation) =>
            goTo(new InactiveImmersionState(Context, this), withAnimation);

        public virtual void SetPanomorphView(bool withAnimation, PointF sectorMouseHitPoint) =>
            goTo(new PanomorphImmersionState(Context, sectorMouseHitPoint, this), withAnimation);

        public virtual void SetNavigationImmersionMode() =>
            goTo(new NavigationImmersionState(Context, this), true);

        /// <summary>
        /// Hands over to the next state (this one hears the controller and the scene no more), which then works out
        /// its camera and moves there.
        /// </summary>
        private void goTo(AbstractImmersionState next, bool withAnimation)
        {
            detach();
            NextState?.Invoke(this, new DataEventArgs<IImmersionState>(next));
            next.UpdateState();
            next.Transit(withAnimation);
        }

        #endregion

        public void Update()
        {
            UpdateState();
            UpdateByTransition();
        }

        /// <summary>
        /// Works out the state's target camera anew.
        /// </summary>
        protected abstract void UpdateState();

        protected virtual void UpdateByTransition() => Transit(true);

        public void SetTargetSceneCameraParameters(CameraState state) => CameraState = state;

        /// <summary>
        /// Puts the scene camera in the target state at once.
        /// </summary>
        protected void SetSceneCameraState() => Scene.SetCameraState(CameraState, false);

        protected void SetXkratorProjection() => Scene.XkratorProjection = XkratorProjection;

        /// <summary>
        /// Moves the scene camera to the target state; OnTransitionCompleted follows when the scene reports the
        /// transition done. Without a target (a state still waiting for its camera) nothing moves.
        /// </summary>
        protected virtual void Transit(bool withAnimation)
        {
            if (CameraState == null)
                return;
            OnTransitionStarted();
            Scene.StateTransitionCompleted += scene_StateTransitionCompleted;
            Scene.SetCameraState(CameraState, withAnimation);
        }

        /// <summary>
        /// The other cameras' video frames leave the scene while the camera moves into a view of the immersion mode.
        /// </summary>
        protected virtual void OnTransitionStarted() => UpdateDisplayModeOfCameraVideoFrames(false);

        protected virtual void OnTransitionCompleted()
        {
            SetXkratorProjection();
            SetImmersionModeExitButtonVisibility();
            SetResetAdjustButtonVisibility();
            SetEditingStateForImmersionLinkPoints();
        }

        private void scene_StateTransitionCompleted(object sender, EventArgs e)
        {
            Scene.StateTransitionCompleted -= scene_StateTransitionCompleted;
            OnTransitionCompleted();
        }

        #region Buttons, frames and channels

        protected void SetImmersionModeExitButtonVisibility() =>
            Context.ImmersionModeExitButton.IsVisible = CanShowImmesionModeExitButton;

        protected void SetResetAdjustButtonVisibility() =>
            Context.ResetAdjustButton.IsVisible = CanShowResetAdjustButton;

        public void SetApplyButtonVisibility(bool visible = false) =>
            Context.ApplyButton.IsVisible = CanShowApplyButton && visible;

        /// <summary>
        /// The link points are edited in the states that allow it while the map is in edit mode.
        /// </summary>
        protected void SetEditingStateForImmersionLinkPoints()
        {
            if (CanEditImmersionLinkPoints && Context.IsEditMode)
                Context.StartEditingImmersionLinkPoints();
            else
                Context.StopEditingImmersionLinkPoints();
        }

        protected void UpdateDisplayModeOfCameraVideoFrames(bool canShowVideoFrames)
        {
            foreach (var camera in Scene.GetEntities<VideoCameraMarkerEntity>())
                camera.CanShowVideoFrame = canShowVideoFrames;
        }

        protected void SetVideoChannelsVisible() => Context.VideoMonitorView.VideoChannelsVisible = true;

        protected void OnImmersionExit() => ImmersionExit?.Invoke(this, EventArgs.Empty);

        #endregion

        protected virtual void OnSelectedChannelChanging()
        {
        }

        protected virtual void OnSelectedChannelChanged()
        {
        }

        protected virtual void OnEditModeChanged()
        {
            SetResetAdjustButtonVisibility();
            SetApplyButtonVisibility(false);
            SetEditingStateForImmersionLinkPoints();
        }

        private void context_EditModeChanged(object sender, EventArgs e) => OnEditModeChanged();

        private void detach()
        {
            Context.EditModeChanged -= context_EditModeChanged;
            Scene.StateTransitionCompleted -= scene_StateTransitionCompleted;
        }

        public virtual void Dispose() => detach();
    }
}
