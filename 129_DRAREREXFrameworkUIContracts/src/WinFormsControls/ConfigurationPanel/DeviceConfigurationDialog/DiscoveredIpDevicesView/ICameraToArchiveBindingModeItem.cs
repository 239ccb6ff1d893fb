namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
    /// <summary>
    /// A recording mode offered for a new camera, with the text shown for it.
    /// </summary>
    public interface ICameraToArchiveBindingModeItem
    {
        object Mode { get; }

        string DisplayName { get; }

        ICameraToArchiveBindingModeItem Clone();
    }
}
