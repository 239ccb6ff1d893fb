/*
 * Selects whether the device configuration dialog shows devices or folders.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public enum DeviceConfigurationDialogShowMode
    {
        Devices = 0,
        Folders
    }
}
