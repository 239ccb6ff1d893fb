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

        // Another generation's name for the same value, for its callers (111 RootConfigurableObject, BaseUnitConfigurableObject)
        Delete = Removing
    }
}
