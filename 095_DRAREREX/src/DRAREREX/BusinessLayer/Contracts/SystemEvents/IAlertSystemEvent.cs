namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// A system event about an alert.
    /// </summary>
    public interface IAlertSystemEvent : ISystemEvent
    {
    }
}
