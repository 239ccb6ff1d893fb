using System;
using System.Collections.Generic;
using Norvivio.Bl.Config;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
    /// <summary>
    /// One IP device found by discovery (or the initial entry for adding a device by hand): its
    /// address, credentials, vendor and model with their choices, and the archive and recording
    /// mode it is to be added with. The views edit it in place.
    /// </summary>
    public interface IDiscoveredIpDeviceData
    {
        /// <summary>
        /// Raised when Duplicate changes, so the address view can show or hide its warning.
        /// </summary>
        event EventHandler SetDuplicate;

        /// <summary>
        /// True for the entry that is always shown first for adding a device by hand; it is never
        /// removed from the list.
        /// </summary>
        bool IsInitial { get; }

        IpDeviceSupportedMode SupportedMode { get; }

        DiscoveredIpDeviceAddingState AddingState { get; }

        bool HighlightId { get; set; }

        /// <summary>
        /// True when another device already has the same address.
        /// </summary>
        bool Duplicate { get; }

        EDeviceCategory Category { get; }

        string IpAddress { get; set; }

        ushort Port { get; set; }

        string MacAddress { get; }

        string User { get; set; }

        string Password { get; set; }

        string Vendor { get; set; }

        IEnumerable<string> VendorValues { get; }

        string Model { get; }

        string Firmware { get; set; }

        /// <summary>
        /// The chosen model; Devices holds the models offered for the vendor.
        /// </summary>
        Device Device { get; set; }

        IEnumerable<Device> Devices { get; }

        bool IsIPAddressReadOnly { get; }

        bool IsCategoryReadOnly { get; }

        bool IsVendorReadOnly { get; }

        bool IsModelReadOnly { get; }

        /// <summary>
        /// Detects the model of the device at the entered address; null when the device cannot.
        /// </summary>
        IAutodetect AutoDetect { get; }

        IArchive Archive { get; set; }

        IEnumerable<IArchive> ArchiveCollection { get; set; }

        ICameraToArchiveBindingModeItem CameraToArchiveBindingModeItem { get; set; }

        IEnumerable<ICameraToArchiveBindingModeItem> CameraToArchiveBindingModeValues { get; set; }

        /// <summary>
        /// The id and name the device is to be added with, and its place, as 053's IdNameView and
        /// GeoLocationView edit them (the device's DisplayId, DisplayName and GeoLocation* parameters).
        /// </summary>
        string DisplayId { get; set; }

        string DisplayName { get; set; }

        double Latitude { get; set; }

        double Longitude { get; set; }

        double Azimuth { get; set; }
    }
}
