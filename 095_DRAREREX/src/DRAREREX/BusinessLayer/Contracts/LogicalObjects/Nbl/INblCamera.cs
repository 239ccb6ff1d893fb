using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using System;
using System.Collections.Generic;
using System.Drawing;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Mmexport;
using Norvivio.Bl.Security;
using System.Threading.Tasks;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl
{
    /// <summary>
    /// Camera contract that joins the component, display and equality views of a camera.
    /// </summary>
    public interface INblCamera : IBaseComponent, ICamera, IFriendlyNamedObject, IEquatable<INblCamera>, IEquatable<Camera>
    {
        /// <summary>
        /// Gets the name of the node to which the camera belongs.
        /// </summary>
        string NodeName { get; }

        /// <summary>
        /// Gets the name of the built-in device.
        /// </summary>
        string IpDeviceName { get; }

        /// <summary>
        /// Gets or sets whether the camera is armed or not.
        /// </summary>
        bool IsArmed { get; set; }

        /// <summary>
        /// Gets the access to the camera.
        /// </summary>
        ECameraAccess Access { get; }

        /// <summary>
        /// Gets the groups to which the camera belongs.
        /// </summary>
        IEnumerable<string> GroupIds { get; }

        /// <summary>
        /// Gets the settings for converting the image from the panomorph lens.
        /// </summary>
        IImmervisionPanomorphSettings PanomorphSettings { get; }

        /// <summary>
        /// Gets the video buffer size.
        /// </summary>
        int VideoBufferSize { get; }

        /// <summary>
        /// Specifies whether the video buffer is enabled or not.
        /// </summary>
        bool VideoBufferEnabled { get; }

        /// <summary>
        /// Other cameras that can be shown in place of this one.
        /// </summary>
        AlternativeView AlternativeCameras { get; }

        /// <summary>
        /// Gets a collection of video stream access points.
        /// </summary>
        IEnumerable<String> VideoStreamAccessPoints { get; }

        /// <summary>
        /// Gets a collection of video streams.
        /// </summary>
        IEnumerable<VideoStreaming> VideoStreams { get; }

        /// <summary>
        /// Raised when the archives bound to the camera change.
        /// </summary>
        event EventHandler ArchiveChanged;

        /// <summary>
        /// Posts the specified command for camera.
        /// </summary>
        /// <param name="value">Command.</param>
        Task SetArmedStateAsync(CameraArmStateEvent.Types.ECameraArmState value);

        /// <summary>
        /// Sets the recording state of the camera's storage.
        /// </summary>
        void SetStorageRecordState(StorageRecordState state);

        /// <summary>
        /// Reports whether any archive other than a replica is bound to the camera.
        /// </summary>
        bool HasArchivesExceptReplicas();

        /// <summary>
        /// Returns the replication bindings that run on demand.
        /// </summary>
        IEnumerable<IReplicationArchiveBinding> GetOnDemandReplications();

        /// <summary>
        /// Builds archive export sources from the given archives, bounded by the time range.
        /// </summary>
        ArchiveMode.Types.Source[] MakeExportSources(IEnumerable<IArchiveDataSource> archives, SourceSetting sourceSetting, TimeRange timeRange);

        /// <summary>
        /// Builds live export sources, so no archives or time range are needed.
        /// </summary>
        LiveMode.Types.Source[] MakeExportSources(SourceSetting sourceSetting);

        /// <summary>
        /// Creates a controller for one export session that writes to exportFilePath.
        /// </summary>
        IExportSessionController CreateExportController(Options options, string exportFilePath);

        /// <summary>
        /// Finds the grabber channel that serves the given stream access point.
        /// </summary>
        IGrabberChannel GetVideoChannelByStreamAccessPoint(string streamAccessPoint);

        int GetMaxFps();

        /// <summary>
        /// These three resolve a component of the camera by access point: its display name, type
        /// name and type.
        /// </summary>
        string GetComponentDisplayName(string accessPoint);
        string GetComponentTypeName(string accessPoint);
        EComponentType GetComponentType(string accessPoint);

        /// <summary>
        /// True when the camera has VMDA sources of any of the given types.
        /// </summary>
        bool HasVmdaSourcesOfTypes(params VmdaSourceType[] types);

        /// <summary>
        /// HasActivatedArchive refers to an activated archive only; HasArchive holds for any bound
        /// archive.
        /// </summary>
        bool HasActivatedArchive { get; }
        bool HasArchive { get; }

        IEnumerable<IArchiveDataSource> GetAvailableArchiveDataSources();

        /// <summary>
        /// The Nbl collections list the camera's detectors, rays, relays, PTZ units and speakers.
        /// </summary>
        IEnumerable<Detector> NblDetectors { get; }

        IEnumerable<Ray> NblRays { get; }

        IEnumerable<Relay> NblRelays { get; }

        IEnumerable<Telemetry> NblPtzs { get; }

        /// <summary>
        /// Azimuth and coordinates come from the camera's geo location; GeoPosition gives the
        /// position as a point.
        /// </summary>
        float GeoLocationAzimut { get; }

        float GeoLocationLatitude { get; }

        float GeoLocationLongitude { get; }

        PointF GeoPosition { get; }
        IEnumerable<Speaker> NblSpeakers { get; }
    }
}
