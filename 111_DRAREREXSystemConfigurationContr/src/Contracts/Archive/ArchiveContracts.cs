namespace DRAREREX.System.Configuration.Contracts.Archive
{
    /// <summary>
    /// The archives tab's node of a new archive (Archives/ConfigurableObjects/NewArchiveConfigurableObject).
    /// </summary>
    public interface INewArchiveConfigurableObject
    {
    }
}
