using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using ConfigurationDialogShowMode = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.ConfigurationDialogShowMode;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    /// <summary>
    /// The two tabs under the devices dialog's tree: the devices, or the device folders.
    /// </summary>
    public class DeviceOrFolderSwitcher : TabPanel
    {
        public new event DataEventHandler<ConfigurationDialogShowMode> ItemClicked;

        public DeviceOrFolderSwitcher()
        {
            SetItems(new[] { ConfigurationDialogShowMode.Devices, ConfigurationDialogShowMode.Folders },
                mode => mode == ConfigurationDialogShowMode.Devices
                    ? StringResources.DeviceConfigurationDialog_DeviceCheckBoxText
                    : StringResources.DeviceConfigurationDialog_FolderCheckBoxText,
                mode => mode);
            base.ItemClicked += (sender, e) => CallHelper.Call(ItemClicked, this, (ConfigurationDialogShowMode)e.Data);
        }

        /// <summary>
        /// Gives the tab texts the switcher's own colour, which the skin sets.
        /// </summary>
        public void ResetColors()
        {
            foreach (var label in Labels)
                label.ForeColor = ForeColor;
        }
    }
}
