/*
 * Property-grid descriptor of a volume type with its name and space figures. Free and total space
 * can be set, while used space is read-only.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface IVolumeTypeDescriptor : Framework.UI.Utility.PropertyGridCustomization.IBaseObjectDescriptor, IEditorBindable
    {
        string Name { get; }

        long FreeSpace { get; set; }

        long UsedSpace { get; }
        long TotalSpace { get; set; }
    }
}
