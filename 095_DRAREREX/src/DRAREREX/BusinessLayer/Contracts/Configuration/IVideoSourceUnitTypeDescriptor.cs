namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System.Collections.Generic;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;

    /// <summary>
    /// Descriptor for type of video source (a camera).
    /// </summary>
    public interface IVideoSourceUnitTypeDescriptor : IIpDeviceComponentUnitTypeDescriptor
    {
        /// <summary>
        /// Gets the source of the video stream.
        /// </summary>
        /// <returns>
        /// One of the VideoStreamingUnitTypeDescriptor, MediaSourceUnitTypeDescriptor or UsbCameraUnitTypeDescriptor.
        /// </returns>
        IUnitTypeDescriptor Node { get; }

        /// <summary>
        /// Gets or sets access point of default archive.
        /// </summary>
        string DefaultArchive { get; set; }

        /// <summary>
        /// Determines whether the camera is bound to a specific archive.
        /// </summary>
        /// <param name="archive">An archive to check whether the camera is bound to.</param>
        bool IsBoundTo(IArchiveUnitTypeDescriptor archive);

        /// <summary>
        /// Determines whether the camera is replicated to a specific archive, as distinct from
        /// being bound to it.
        /// </summary>
        bool IsReplicatedTo(IArchiveUnitTypeDescriptor archive);

        /// <summary>
        /// Gets a value indicating whether the panomorph mode is on or off.
        /// </summary>
        bool IsPanomorphOn { get; }

        /// <summary>
        /// Gets a value indicating whether the wide-perimeter view is fitting into the view frame or not.
        /// </summary>
        bool PanomorphFitToFrame { get; set; }

        /// <summary>
        /// Gets a value indicating whether a camera has fish-eye lens or not.
        /// </summary>
        bool IsFisheyeLens { get; }

        /// <summary>
        /// Gets the number of spheres in a composite lens indicating how many concentric circle are in a fish-eye lens.
        /// </summary>
        int SphereCount { get; }

        /// <summary>
        /// Gets the panomorph camera lens type.
        /// </summary>
        string PanomorphCameraLens { get; }

        /// <summary>
        /// Gets the panomorph view type.
        /// </summary>
        PanomorphViewType PanomorphViewType { get; }

        /// <summary>
        /// Gets the panomorph camera position.
        /// </summary>
        PanomorphCameraPosition PanomorphCameraPosition { get; }

        /// <summary>
        /// Gets or sets the calibration circles of a fish-eye lens; one entry is expected per
        /// sphere counted by SphereCount.
        /// </summary>
        IList<FisheyeCircle> FisheyeCircleCalibration { get; set; }

        /// <summary>
        /// Gets immervision panomorph settings.
        /// </summary>
        IImmervisionPanomorphSettings PanomorphSettings { get; }

        /// <summary>
        /// Adds unit to current camera.
        /// </summary>
        /// <param name="unit">Unit to add.</param>
        void AddVideoStreamingUnit(Norvivio.Bl.Config.Unit unit);

        /// <summary>
        /// Adds privacy mask to the configuration.
        /// </summary>
        /// <param name="privacyMaskDescriptor">The privacy Mask descriptor.</param>
        void AddPrivacyMask(IUnitTypeDescriptor privacyMaskDescriptor);
    }
}
