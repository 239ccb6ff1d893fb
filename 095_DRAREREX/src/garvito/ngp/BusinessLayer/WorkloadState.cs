namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Workload of an archive as the host status panel shows it. When several archives are summed
    /// up, WithErrors outweighs Working, and Working outweighs NotWorking.
    /// </summary>
    public enum WorkloadState
    {
        NotWorking,
        Working,
        WithErrors
    }
}
