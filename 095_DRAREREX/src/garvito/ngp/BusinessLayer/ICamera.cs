using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Mmexport;
using Norvivio.Bl.Security;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A video camera of the domain: its host and device, its equipment, detectors and VMDA
    /// sources, its arming, and the archives it is bound to.
    /// </summary>
    public partial interface ICamera : IComponent, IBaseComponent, IDeviceComponent
    {
        ComponentType Type { get; }

        IHost Host { get; }

        /// <summary>
        /// The network device the camera belongs to.
        /// </summary>
        IIpDevice IpDevice { get; }

        /// <summary>
        /// Gets the groups to which the camera belongs.
        /// </summary>
        IEnumerable<string> GroupIds { get; }

        /// <summary>
        /// Microphones, speakers, relays, rays, PTZ units and video channels of the camera.
        /// </summary>
        IEquipmentHolder Equipment { get; }

        /// <summary>
        /// The camera's top-level detectors; each may hold nested detectors of its own.
        /// </summary>
        ITypedContainer<IDetector> Detectors { get; }

        ITypedContainer<IVmdaSource> VmdaSources { get; }

        /// <summary>
        /// The camera's detector engines (older business layer), each with the detectors it holds.
        /// </summary>
        IEnumerable<IDetectorEngine> DetectorEngines { get; }

        /// <summary>
        /// True when the camera has VMDA sources of any of the given types.
        /// </summary>
        bool HasVmdaSourcesOfTypes(params VmdaSourceType[] types);

        /// <summary>
        /// Whether object tracking is recorded for any detector of the camera.
        /// </summary>
        bool IsRecordingObjectsTrackingEnabled();

        /// <summary>
        /// The telemetry (PTZ) unit that controls the camera; null when it has none.
        /// </summary>
        ITelemetry Telemetry { get; }

        /// <summary>
        /// The Nbl collections list the camera's detectors, PTZ units and speakers.
        /// </summary>
        IEnumerable<Detector> NblDetectors { get; }

        IEnumerable<Norvivio.Bl.Domain.Telemetry> NblPtzs { get; }

        IEnumerable<Speaker> NblSpeakers { get; }

        /// <summary>
        /// These three resolve a component of the camera by access point: its display name, type
        /// name and type.
        /// </summary>
        string GetComponentDisplayName(string accessPoint);
        string GetComponentTypeName(string accessPoint);
        EComponentType GetComponentType(string accessPoint);

        /// <summary>
        /// Gets the access to the camera.
        /// </summary>
        ECameraAccess Access { get; }

        /// <summary>
        /// Gets or sets whether the camera is armed or not.
        /// </summary>
        bool IsArmed { get; set; }

        event EventHandler ArmStateChanged;

        /// <summary>
        /// Posts the specified command for camera; timeoutMinutes bounds a temporary state, 0 for none.
        /// </summary>
        /// <param name="value">Command.</param>
        Task SetArmedStateAsync(CameraArmStateEvent.Types.ECameraArmState value, int timeoutMinutes = 0);

        /// <summary>
        /// Gets the settings for converting the image from the panomorph lens.
        /// </summary>
        IImmervisionPanomorphSettings PanomorphSettings { get; }

        IPrivacyMaskSettings PrivacyMaskSettings { get; }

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

        IGrabberChannel DefaultVideoChannel { get; }

        /// <summary>
        /// Finds the grabber channel that serves the given stream access point.
        /// </summary>
        IGrabberChannel GetVideoChannelByStreamAccessPoint(string streamAccessPoint);

        /// <summary>
        /// The camera's video channel that one of the given archive channels records; null when none does.
        /// </summary>
        IGrabberChannel GetBoundToArchiveVideoChannel(IEnumerable<string> channels);

        /// <summary>
        /// Azimuth comes from the camera's geo location; GeoPosition gives the position as a point.
        /// </summary>
        float GeoLocationAzimut { get; }

        PointF GeoPosition { get; }

        /// <summary>
        /// The archives the camera is bound to.
        /// </summary>
        IEnumerable<IArchive> Archives { get; }

        /// <summary>
        /// The archive new recordings of the camera go to.
        /// </summary>
        IArchive DefaultArchive { get; set; }

        /// <summary>
        /// Recording state of the camera's archive bindings; Ok while it records.
        /// </summary>
        ArchiveState CurrentArchiveState { get; }

        /// <summary>
        /// The camera's binding in the given archive; null when it has none there.
        /// </summary>
        IArchiveBinding GetArchiveBinding(IArchive archive);

        /// <summary>
        /// Raised when the archives bound to the camera change.
        /// </summary>
        event EventHandler ArchiveChanged;

        /// <summary>
        /// HasActivatedArchive refers to an activated archive only; HasArchive holds for any bound
        /// archive; HasArchiveBindings for any binding at all, activated or not.
        /// </summary>
        bool HasActivatedArchive { get; }
        bool HasArchive { get; }
        bool HasArchiveBindings { get; }

        /// <summary>
        /// Reports whether any archive other than a replica is bound to the camera.
        /// </summary>
        bool HasArchivesExceptReplicas();

        IEnumerable<IArchive> GetArchivesExceptReplicas();

        IEnumerable<IArchiveDataSource> GetAvailableArchiveDataSources(bool excludeStoryBoards = false);

        /// <summary>
        /// Returns the replication bindings that run on demand, of the given source archives only
        /// when sourceArchives is set.
        /// </summary>
        IEnumerable<IReplicationArchiveBinding> GetOnDemandReplications(string[] sourceArchives = null);

        /// <summary>
        /// Creates a controller for one export session that writes to exportFilePath.
        /// </summary>
        IExportSessionController CreateExportController(Options options, string exportFilePath);

        /// <summary>The camera's guarded zone with its alerts (older business-layer root).</summary>
        IZone Zone { get; }

        /// <summary>Raised for each event of the camera's detectors.</summary>
        event EventHandler<Impl.DetectorEventArgs> DetectorEvent;

        /// <summary>
        /// Plays the camera's recordings from startingPoint in the monitor time-compressed: the objects of several
        /// moments shown together, at most maxObjects at once.
        /// </summary>
        ITimeCompressorController CreateTimeCompressor(DRAREREX.BusinessLayer.Contracts.MonitorContainer.IMonitorContainer monitor,
            DateTime startingPoint, uint maxObjects, IArchive archive);

        /// <summary>
        /// The text sources (e.g. POS terminals) linked to the camera, whose text the channel shows over the video.
        /// </summary>
        IEnumerable<ITextSource> LinkedTextSources { get; }

        /// <summary>
        /// Tells that the camera's connections are dropped while no channel shows it (the domain record's flag).
        /// </summary>
        bool BreaksUnusedConnections { get; }

        /// <summary>The camera's VMDA source that the detector feeds.</summary>
        IVmdaSource GetSourceFor(IDetector2 detector);

        /// <summary>Raised when the camera's connection to its device is made or lost.</summary>
        event EventHandler<EquipmentEventArgs> EquipmentEvent;

        /// <summary>The kind of the camera's last equipment event.</summary>
        EEquipmentEventType TypeLastEquipmentEvent { get; }
    }
}
