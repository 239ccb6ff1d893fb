namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
    /// <summary>
    /// Представляет режим программной поддержки IP-устройства.
    /// </summary>
    public enum IpDeviceSupportedMode
    {
        /// <summary>
        /// IP-устройство не поддерживается.
        /// </summary>
        Unsupported = 0,

        /// <summary>
        /// Только режим ручной настройки параметров IP-устройства.
        /// </summary>
        Manual = 1,

        /// <summary>
        /// Полная поддержка IP-устройства.
        /// </summary>
        Full = 2,

        /// <summary>
        /// Режим ручной настройки IP-устройства первоначального подключения.
        /// </summary>
        Initial = 3,
    }
}
