namespace DRAREREX.BusinessLayer.Contracts.Visualization
{
    /// <summary>
    /// Severity of a device state, lowest first: the map orders a device's states by it, and an
    /// Error state shows the device in alarm.
    /// </summary>
    public enum ProcessingTypes
    {
        Default,
        Information,
        Warning,
        Error,
        Critical
    }
}
