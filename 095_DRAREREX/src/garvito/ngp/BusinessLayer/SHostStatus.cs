namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// State of a host in the domain as the host information panel shows it: running, or one of
    /// the states in which the host does not serve.
    /// </summary>
    public enum EHostStatus
    {
        running,
        not_running,
        critical,
        alien,
        forbidden
    }

    /// <summary>
    /// Status record of one host of the domain.
    /// </summary>
    public struct SHostStatus
    {
        public EHostStatus Status;
    }
}
