using System;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    /// <summary>
    /// Main device dialog, with one control for each kind of device.
    /// </summary>
    public partial interface IDeviceConfigurationDialog : ICommonConfigurationDialog, IDragDropControl
    {
        event DRAREREX.Framework.Utility.DataEventHandler<object> AddHostToDomainRequest;

        event EventHandler SwitchToDeviceViewRequested;

        event EventHandler SwitchToFolderViewRequested;

        event DRAREREX.Framework.Utility.DataEventHandler<PasteCameraGroupEventArgs> PasteGroupRequested;

        /// <summary>
        /// Spelling kept as declared; callers use this exact name.
        /// </summary>
        IDiscoveredIpDeviceManager DiscoveredIpDevisesManager { get; }

        IVideoPreview VideoPreview { get; }

        IDeviceConfigurationDialogStyle Style { get; }

        /// <summary>
        /// Base style shared by all configuration dialogs; Style adds device-specific items.
        /// </summary>
        IConfigurationDialogStyle BaseStyle { get; }

        IUIControlsFactory ControlsFactory { get; }

        ConfigurationDialogShowMode ShowMode { get; }

        bool MultiSelect { get; set; }

        IMicrophoneControl MicrophoneControl { get; }

        ISpeakerControl SpeakerControl { get; }

        IDeviceNodeControl DeviceNodeControl { get; }

        ITestButtonControl TestButtonControl { get; }

        IIoDeviceChannelControl IoDeviceChannelControl { get; }
        
        ITelemetryControl TelemetryControl { get; }

        INotifierControl NotifierControl { get; }

        ICameraControl CameraControl { get; }

        ISensorControl SensorControl { get; }

        IHostControl HostControl { get; }

        /// <summary>
        /// Typed as object, so callers must cast it before use.
        /// </summary>
        Object DomainControl { get; }

        IUnattachedHostControl UnattachedHostControl { get; }

        ITextEventSourceControl TextEventSourceControl { get; }

        IGridControl GridControl { get; }

        Bitmap HostIcon { get; }

        Bitmap LicenseFeatureTypeIcon { get; }

        Bitmap LicenseFeatureTypeErrorIcon { get; }

        void SetApplyButtonText(String text);

        void SetDeviceFolderSwitcherEnabled(bool enabled);

        /// <summary>
        /// What the shown panel offers (the older devices tab's view tuners, 111 Devices/ViewTuner): its property
        /// grid (shown, enabled, the object it edits) and its preview.
        /// </summary>
        void UpdateControlsAvailability(ControlsAvailabilityParameterObject controlsAvailability);

        // The folders view's "unallocated devices only" switch (053 DeviceConfigurationDialog; 111 GroupConfigurationController)
        bool ShowUnallocatedDevicesOnly { get; set; }

        event EventHandler ShowUnallocatedDevicesOnlyChanged;

        // The older devices tab's requests to add a host to the domain by a typed name and to cancel adding a found one
        // (111 UnattachedHostGroupSelectedController, DomainCandidatesHostController)
        event EventHandler<DRAREREX.Framework.Utility.DataEventArgs<string>> AddUndiscoveryHostToDomainRequest;

        event EventHandler CancelAddingHostToDomainRequested;
    }
}
