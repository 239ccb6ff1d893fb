namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// A system event about an alert.
    /// </summary>
    public interface IAlertSystemEvent : ISystemEvent
    {
        /// <summary>
        /// The alert as the server sent it.
        /// </summary>
        Norvivio.Bl.Events.Alert ConcreteEvent { get; }

        /// <summary>
        /// The camera the alert is raised on.
        /// </summary>
        Norvivio.Bl.Events.ComponentRef CameraId { get; }
    }
}
