namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    /// <summary>
    /// Представляет области классификации элементов в диалоге конфигурации устройств.
    /// </summary>
    public enum ConfigurationDialogShowMode
    {
        /// <summary>
        /// Область устройств.
        /// </summary>
        Devices = 0,

        /// <summary>
        /// Область папок устройств.
        /// </summary>
        Folders,

        // The devices dialog's names for the two views (053 DeviceConfigurationDialog)
        DeviceView = Devices,
        MonitoringView = Folders,
        // older contract's names, for their callers (111 IpServerController, AcfaController, AcfaDeviceController,
        // TextEventSourceController): the devices tab's own tree, and the tree the folders view picks devices from
        Normal = Devices,
        Embedded = Folders,
        ChooseDevice = Folders,
    }
}
