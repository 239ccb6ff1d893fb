using System;
using System.Collections.Generic;
using Norvivio.Bl.Config;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
    /// <summary>
    /// List of discovered IP devices in the device dialog, with the search button, progress and
    /// filter; it passes on the requests of its rows.
    /// </summary>
    public interface IDiscoveredIpDeviceManager
    {
        event DataEventHandler<IDiscoveredIpDeviceData> AddRequest;

        event EventHandler<AddBatchRequestEventArgs> AddBatchRequestToCreateVirtualDevices;

        event DataEventHandler<IDiscoveredIpDeviceData> RemoveRequest;

        event DataEventHandler<IDiscoveredIpDeviceData> ViewIpAddressChanged;

        event DataEventHandler<EDeviceCategory> DeviceCategoryChangeRequested;

        event EventHandler SearchStarted;

        event EventHandler OpenArchiveDialogRequested;

        bool IsSearchStarted { get; set; }

        bool SearchButtonEnabled { get; set; }

        IProgressBarWithText ProgressBar { get; }

        IFoundDeviceFilter DeviceFilter { get; }

        IEnumerable<IDiscoveredIpDeviceData> DeviceData { get; }

        void ShowNoArchiveInfo(bool show);

        void SetArchiveSelectorAvailability(bool isAvailable);

        void UpdateArchives();

        void SetStyle(IDeviceConfigurationDialogStyle style);

        bool Contains(IDiscoveredIpDeviceData data);

        /// <summary>
        /// Replaces the listed devices; the initial entry is shown after the discovered ones.
        /// </summary>
        void SetDevices(List<IDiscoveredIpDeviceData> discoveredDevices, IDiscoveredIpDeviceData initialDeviceData);

        /// <summary>
        /// Ends the adding of a device with its result; the row then leaves the list unless
        /// removeDeviceView is false or the entry is the initial one.
        /// </summary>
        void AddDeviceComplete(IDiscoveredIpDeviceData data, bool success = true, string errorMessage = null,
            bool fatalError = false, bool removeDeviceView = true);

        void AddDeviceStateChanged(IEnumerable<IDiscoveredIpDeviceData> data, bool finish);

        void HighlightDeviceId(IDiscoveredIpDeviceData data);

        void RemoveViewBy(IDiscoveredIpDeviceData data);
    }
}
