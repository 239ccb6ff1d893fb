namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
    /// <summary>
    /// A recording mode offered for a new camera, with the text shown for it.
    /// </summary>
    public interface ICameraToArchiveBindingModeItem
    {
        object Mode { get; }

        string DisplayName { get; }

        /// <summary>
        /// The timetable the camera records by; null records always (older set-up command).
        /// </summary>
        garvito.ngp.BusinessLayer.Global.Timezone Timezone { get; }

        ICameraToArchiveBindingModeItem Clone();
    }
}
