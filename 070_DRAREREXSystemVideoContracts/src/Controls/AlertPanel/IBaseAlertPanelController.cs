namespace DRAREREX.System.Video.Contracts.Controls.AlertPanel
{
    /// <summary>
    /// Alert panel controller that also tells whether it collects alerts, i.e. was started and
    /// not yet stopped.
    /// </summary>
    public interface IBaseAlertPanelController : IAlertPanelController
    {
        bool IsStarted { get; }
    }
}
