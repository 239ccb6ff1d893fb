namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// Whether an event of a detector happens once (Occasional) or lasts from a start to an end
    /// (Periodic). SimpleEvent and DurableEvent are the names other callers use.
    /// </summary>
    public enum NotificationPhaseType
    {
        None,
        Occasional,
        Periodic,
        SimpleEvent = Occasional,
        DurableEvent = Periodic,
    }
}
