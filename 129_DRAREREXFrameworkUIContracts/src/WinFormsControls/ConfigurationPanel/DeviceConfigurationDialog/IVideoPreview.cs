using System;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    /// <summary>
    /// Device preview with a selector of the camera's video streams.
    /// </summary>
    public interface IVideoPreview
    {
        /// <summary>
        /// Raised when another stream is chosen; VideoStreamAccessPoint then names it.
        /// </summary>
        event EventHandler VideoStreamTypeChangeRequested;

        IDevicePreview DevicePreview { get; }

        string VideoStreamAccessPoint { get; }

        void SetStreams(IVideoStreamingUnitTypeDescriptor[] streamDescriptors);

        void Clear();
    }
}
