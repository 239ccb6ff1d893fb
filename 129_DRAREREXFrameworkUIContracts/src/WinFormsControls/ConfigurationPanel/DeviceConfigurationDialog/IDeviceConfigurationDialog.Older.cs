using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    /// <summary>
    /// What the older devices tab's controllers ask of the dialog (111 UnattachedIpDevicesGroupController,
    /// SameCameraController): the unattached IP-device group's expansion, the discovery search's controls held while a
    /// search runs, and the list of similar cameras a change is copied to.
    /// </summary>
    public partial interface IDeviceConfigurationDialog
    {
        event EventHandler UnattachedIpDevicesGroupNodeExpanding;

        void DisableControlsForDiscoverySearch();

        void EnableControlsForDiscoverySearch();

        ISameCameraCollectionControl SameCameraCollectionControl { get; }
    }
}
