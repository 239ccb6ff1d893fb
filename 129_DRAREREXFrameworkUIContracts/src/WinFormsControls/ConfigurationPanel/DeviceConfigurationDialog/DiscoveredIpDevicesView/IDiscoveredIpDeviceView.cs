using System;
using Norvivio.Bl.Config;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
    /// <summary>
    /// Row of the discovered-device list: shows and edits one device's data, animates its adding
    /// and asks for it to be added, removed or probed.
    /// </summary>
    public interface IDiscoveredIpDeviceView : IWinFormsControl
    {
        event EventHandler ViewDataChanged;

        event EventHandler ViewIpAdressChanged;

        event EventHandler AutoDetectRequested;

        event DataEventHandler<EDeviceCategory> DeviceCategoryChangeRequested;

        event EventHandler AddRequest;

        event EventHandler RemoveRequest;

        IDiscoveredIpDeviceData DeviceData { get; }

        /// <summary>
        /// Height of the header shown above the initial entry; 0 for the other rows.
        /// </summary>
        int HeaderSize { get; }

        bool ProbeInProgress { get; set; }

        void SetDeviceData(IDiscoveredIpDeviceData deviceData, bool isArchiveSelectorAvailable, bool editable = true);

        void SetArchiveSelectorAvailability(bool isAvailable);

        void SetBackground();

        void HighlightId();

        void StopAnimation();

        void ActivateAnimation();

        void UpdateArchiveSelectorView();

        void UpdateIpAddressView();

        void UpdateModelView();
    }
}
