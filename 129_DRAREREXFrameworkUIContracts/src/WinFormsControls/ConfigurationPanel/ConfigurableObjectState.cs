namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    /// <summary>
    /// How the tree shows an object while edits are pending. Adding and Removing mark changes that
    /// have not been applied yet.
    /// </summary>
    public enum ConfigurableObjectState
    {
        Removing,
        Adding,
        Normal,

        // Another generation's names for the same value, for their callers (111 RootConfigurableObject, BaseUnitConfigurableObject,
        // ArchiveColorValidator and the other nodes that skip siblings marked for removal)
        Delete = Removing,
        Removed = Removing
    }
}
