namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    /// <summary>
    /// Selects whether the configuration dialog lists devices or folders.
    /// </summary>
    public enum ConfigurationDialogShowMode
    {
        Devices,
        Folders,

        // The permissions tab's name for the folders (groups) view (111 SelectedRoleController)
        Groups = Folders
    }
}
