using System;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    /// <summary>
    /// Links a telemetry to the cameras it can point: a picker of the available cameras and the
    /// list of linked ones, named by camera name.
    /// </summary>
    public interface ITelemetryToCameraLink : IWinFormsControl
    {
        event EventHandler CameraSelected;

        event DataEventHandler<string> LinkedCameraAdded;

        event DataEventHandler<string> LinkedCameraRemoved;

        /// <summary>
        /// Name of the camera selected in the linked list.
        /// </summary>
        string SelectedCamera { get; set; }

        void BindAvailableCameras(ICameraDataSource availableCameras);

        /// <summary>
        /// Shows the linked cameras; disposing the result ends the binding.
        /// </summary>
        IDisposable BindLinkedCameras(IObservable<ISortedChangeSet<DisplayNameValue<string>, string>> linkedCameras);
    }
}
