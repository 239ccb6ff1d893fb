using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    /// <summary>
    /// What the older devices tab's controllers ask of the dialog (IDeviceConfigurationDialog.Older.cs): the discovery
    /// search's button held while a search runs, and the list of similar cameras, made the first time it is asked for.
    /// </summary>
    public partial class DeviceConfigurationDialog
    {
        private SameCameraCollectionDialog _sameCameraCollectionControl;

        /// <summary>
        /// The dialog's tree has no unattached IP-device group: it is never raised.
        /// </summary>
        public event System.EventHandler UnattachedIpDevicesGroupNodeExpanding { add { } remove { } }

        public void DisableControlsForDiscoverySearch()
        {
            _discoveredIpDeviceManager.SearchButtonEnabled = false;
        }

        public void EnableControlsForDiscoverySearch()
        {
            _discoveredIpDeviceManager.SearchButtonEnabled = true;
        }

        public ISameCameraCollectionControl SameCameraCollectionControl
        {
            get
            {
                if (_sameCameraCollectionControl == null)
                    _sameCameraCollectionControl = new SameCameraCollectionDialog();
                return _sameCameraCollectionControl;
            }
        }
    }
}
