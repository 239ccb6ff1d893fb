namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// An archive editor whose property grid the archive dialog hooks up to its property-grid site.
    /// </summary>
    public interface IBaseArchiveEditor
    {
        ConfigurationPropertyGrid PropertyGrid { get; }
    }
}
