namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    public partial interface ILayoutMonitorController
    {
        /// <summary>
        /// Asks the monitor's map to show the map manager's current state again (the older one-window multi-monitor
        /// model, 123 MonitorConfigurationController).
        /// </summary>
        void SendRequestToUpdateMap(bool updateWithoutCallbackErrors);
    }
}
