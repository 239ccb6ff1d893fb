namespace DRAREREX.System.Video.Controllers.AlertPanel.AlertContainerStates
{
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.System.Video.Contracts.Controls.Monitor;

    /// <summary>
    /// The alert panel is hidden (see AbstractContainerState); the center button opens it.
    /// </summary>
    public class HiddenContainerState : AbstractContainerState
    {
        public HiddenContainerState(IVideoMonitorView videoMonitor, IAlertPanelContainer container, ISimpleButton center, ISimpleButton min, ISimpleButton max)
            : base(videoMonitor, container, center, min, max)
        {
        }

        public override AlertPanelOpeningState OpeningState => AlertPanelOpeningState.Hidden;

        public override void ProcessCenterButtonClick()
        {
            OpenPanel();
        }

        protected override int GetWorkingHeight(int rootHeight)
        {
            return 0;
        }
    }
}
