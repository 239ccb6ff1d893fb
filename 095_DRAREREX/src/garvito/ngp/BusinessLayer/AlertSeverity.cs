namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The resolution an operator gives an alert, in the order and numbering of the server's alert
    /// severities. Medium is the name the control-desk command for a false alert uses.
    /// </summary>
    public enum AlertSeverity
    {
        Unclassified,
        False,
        Notice,
        Warning,
        Alarm,
        Medium = False,
        // The older name of the third severity, which the server now keeps unused (ASVR_RESERVED_UNUSED).
        Simultaneous = Notice,
    }
}
