namespace DRAREREX.System.Configuration.Controllers.Archives
{
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;

    /// <summary>
    /// The tab's dialog under the name the older disk-utility launcher (ExternalUtilityLauncher) reads it by.
    /// </summary>
    public partial class ArchiveConfigurationController
    {
        public IArchiveConfigurationDialog ArchiveConfigurationView => View;
    }
}
