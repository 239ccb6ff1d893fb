using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog
{
    /// <summary>
    /// A map provider in the general tab's list (053 MapProviderListView, MapProviderSettingsEditor; 111's
    /// MapProviderTypeDescriptor is one): the default provider cannot be removed.
    /// </summary>
    public interface IMapProviderTypeDescriptor : IBaseObjectDescriptor
    {
        string Id { get; }

        string Name { get; }

        bool CanRemove { get; }
    }
}
