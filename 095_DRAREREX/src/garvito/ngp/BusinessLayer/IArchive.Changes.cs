namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The archive's changes made in the client and not yet sent (older business-layer root; 111 HostConfigurableObject
    /// saves the archives of the cameras it removes).
    /// </summary>
    public partial interface IArchive
    {
        bool IsModified { get; }

        void Save();
    }
}
