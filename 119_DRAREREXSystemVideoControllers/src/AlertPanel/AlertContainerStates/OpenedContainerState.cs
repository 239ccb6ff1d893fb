namespace DRAREREX.System.Video.Controllers.AlertPanel.AlertContainerStates
{
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.System.Video.Contracts.Controls.Monitor;

    /// <summary>
    /// The alert panel takes the container's MiddlePercent share of the root pane (see AbstractContainerState); the
    /// center button hides it.
    /// </summary>
    public class OpenedContainerState : AbstractContainerState
    {
        public OpenedContainerState(IVideoMonitorView videoMonitor, IAlertPanelContainer container, ISimpleButton center, ISimpleButton min, ISimpleButton max)
            : base(videoMonitor, container, center, min, max)
        {
        }

        public override AlertPanelOpeningState OpeningState => AlertPanelOpeningState.Opened;

        public override void ProcessCenterButtonClick()
        {
            HidePanel();
        }

        protected override int GetWorkingHeight(int rootHeight)
        {
            return (int)(rootHeight * Container.MiddlePercent);
        }
    }
}
