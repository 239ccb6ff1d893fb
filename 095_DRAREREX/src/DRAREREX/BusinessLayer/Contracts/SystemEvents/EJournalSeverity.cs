namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// Severity of a system event in the journal; the journal shows one entry for each value, named
    /// by the resource "SystemMessageSeverity_" + the value's name.
    /// </summary>
    public enum EJournalSeverity
    {
        Info,
        Error,
        Alert,
        Audit,
        Debug
    }
}
