namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    /// <summary>
    /// State of the binding of a source to an archive.
    /// </summary>
    public enum ArchiveState
    {
        Disabled,
        Enabled,
        Activating,
        NotFound,
        NoConnection,

        /// <summary>
        /// A camera's archive state while its bindings record (as a binding's Enabled).
        /// </summary>
        Ok = Enabled,
    }
}
