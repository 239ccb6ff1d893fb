namespace DRAREREX.System.Video.Controllers.AlertPanel.AlertContainerStates
{
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.System.Video.Contracts.Controls.Monitor;

    /// <summary>
    /// The alert panel fills the root pane (see AbstractContainerState); the center button hides it.
    /// </summary>
    public class FullScreenContainerState : AbstractContainerState
    {
        public FullScreenContainerState(IVideoMonitorView videoMonitor, IAlertPanelContainer container, ISimpleButton center, ISimpleButton min, ISimpleButton max)
            : base(videoMonitor, container, center, min, max)
        {
        }

        public override AlertPanelOpeningState OpeningState => AlertPanelOpeningState.Fullscreen;

        public override void ProcessCenterButtonClick()
        {
            HidePanel();
        }

        protected override int GetWorkingHeight(int rootHeight)
        {
            return rootHeight;
        }
    }
}
