namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System;
    using System.Threading.Tasks;
    using DynamicData;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Descriptor of telemetry.
    /// </summary>
    public interface ITelemetryUnitTypeDescriptor : IIpDeviceComponentUnitTypeDescriptor
    {
        /// <summary>
        /// Create tracker for the specified camera.
        /// </summary>
        /// <param name="camera">CameraAdapter.</param>
        /// <returns>TrackerUnitTypeDescriptor.</returns>
        Task<ITrackerUnitTypeDescriptor> CreateTrackerAsync(ICameraAdapter camera);

        /// <summary>
        /// Cameras that are linked to this telemetry
        /// </summary>
        IObservable<ISortedChangeSet<DisplayNameValue<string>, string>> LinkedCameras { get; }

        /// <summary>
        /// Get tracker linked with camera.
        /// </summary>
        /// <param name="cameraName">Camera name.</param>
        /// <returns>ITrackerUnitTypeDescriptor.</returns>
        ITrackerUnitTypeDescriptor GetTrackerByCamera(string cameraName);

        /// <summary>
        /// Shows is TagNTrack calibration completed.
        /// </summary>
        bool IsTagNTrackCalibrationCompleted { get; }

        /// <summary>
        /// Cancels changes in TagNTrack calibration.
        /// </summary>
        void CancelTagNTrackChanges();

        /// <summary>
        /// Saves changes in TagNTrack calibration.
        /// </summary>
        void SaveTagNTrackChanges();
    }
}
