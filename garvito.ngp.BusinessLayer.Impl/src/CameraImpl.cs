using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using CommonNotification;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Mmexport;
using Norvivio.Bl.Security;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// A camera of a host: either one the naming service holds, with its zone and its detectors' events, whose
    /// equipment the server tells none of; or one of an IP device's cameras (a Camera element of the device's
    /// configuration), with the device's equipment bound to it and no zone. What the older root does not read
    /// (archives, settings, access, ...) is not served.
    /// </summary>
    internal partial class CameraImpl : ICamera
    {
        public const string Element = "Camera";

        public CameraImpl(IHost host, DomainImpl domain, string name, garvito.ru.NVRBL.Zone zone)
        {
            Host = host;
            Name = name;
            DisplayName = name;
            Zone = new ZoneImpl(this, domain, zone);
            Equipment = EmptyEquipment.Instance;
        }

        public CameraImpl(IHost host, IpDeviceImpl device, System.Xml.Linq.XElement config)
        {
            Host = host;
            IpDevice = device;
            Name = (string)config.Attribute("Name");
            DisplayName = (string)config.Attribute("DisplayName");
            DeviceEquipment = new CameraEquipment(device, Name);
            Equipment = DeviceEquipment;
        }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public IHost Host { get; private set; }

        public IZone Zone { get; private set; }

        public IEquipmentHolder Equipment { get; private set; }

        /// <summary>The equipment of the device bound to the camera; null for a camera of no device.</summary>
        internal CameraEquipment DeviceEquipment { get; private set; }

        /// <summary>The device the camera belongs to; null for a camera of no device.</summary>
        public IIpDevice IpDevice { get; private set; }

        public event EventHandler<DetectorEventArgs> DetectorEvent;

        /// <summary>An event of one of the camera's detectors came from the server.</summary>
        internal void OnDetectorEvent(garvito.ru.MMSS.DetectorEvent e)
        {
            EventHandler<DetectorEventArgs> handler = DetectorEvent;
            if (handler != null)
                handler(this, new DetectorEventArgs(DTConverter.Describe(e.Id), (DetectorAlertState)e.Alert, DTConverter.Describe(e.TimeStamp),
                    (e.Rectangles ?? new garvito.ru.MMSS.DetectorEventDetails.Rectangle[0])
                        .Select(r => (DetectorEventDetails.Detail)new DetectorEventDetails.Rectangle(r.rectangleIndex, r.left, r.top, r.right, r.bottom)).ToList()));
        }

        /// <summary>
        /// The compressor plays the camera's recordings (hosts/&lt;node&gt;/Cameras/&lt;camera&gt;) with the objects of its
        /// host's first VMDA database; the archive is the server's to choose.
        /// </summary>
        public ITimeCompressorController CreateTimeCompressor(DRAREREX.BusinessLayer.Contracts.MonitorContainer.IMonitorContainer monitor,
            DateTime startingPoint, uint maxObjects, IArchive archive)
        {
            IVmdaDatabase vmda = Host.VmdaDatabases.FirstOrDefault();
            return new TimeCompressorController(monitor, "hosts/" + Host.Name + "/Cameras/" + Name,
                vmda == null ? "" : "hosts/" + Host.Name + "/VmdaDatabases/" + vmda.Name + "/" + Name, startingPoint, maxObjects);
        }

        public override string ToString()
        {
            return Name;
        }

        private static NotSupportedException notServed()
        {
            return new NotSupportedException();
        }

        public DisplayId DisplayId { get { throw notServed(); } }
        public string DisplayIdWithName { get { return Name; } }
        public bool IsActivated { get { return true; } }
        public bool Enabled { get { return true; } }
        public event EventHandler IsActivatedChanged { add { } remove { } }
        public IRootContainer Root { get { throw notServed(); } }
        public string NodeName { get { return Host.Name; } }
        public IComponentIdentity Identity { get { throw notServed(); } }
        public bool IsDisposed { get { return false; } }
        public void Dispose() { }
        public ComponentType Type { get { throw notServed(); } }
        public event EventHandler DisplayNameChanged { add { } remove { } }
        public IEnumerable<string> GroupIds { get { throw notServed(); } }
        public ITypedContainer<IDetector> Detectors { get { throw notServed(); } }
        public ITypedContainer<IVmdaSource> VmdaSources { get { throw notServed(); } }
        public IEnumerable<IDetectorEngine> DetectorEngines { get { throw notServed(); } }
        public bool HasVmdaSourcesOfTypes(params VmdaSourceType[] types) { throw notServed(); }
        public bool IsRecordingObjectsTrackingEnabled() { throw notServed(); }
        public ITelemetry Telemetry { get { return null; } }
        public IEnumerable<Detector> NblDetectors { get { throw notServed(); } }
        public IEnumerable<Norvivio.Bl.Domain.Telemetry> NblPtzs { get { throw notServed(); } }
        public IEnumerable<Speaker> NblSpeakers { get { throw notServed(); } }
        public string GetComponentDisplayName(string accessPoint) { throw notServed(); }
        public string GetComponentTypeName(string accessPoint) { throw notServed(); }
        public EComponentType GetComponentType(string accessPoint) { throw notServed(); }
        public ECameraAccess Access { get { throw notServed(); } }
        public bool IsArmed { get { return Zone.Armed; } set { Zone.Armed = value; } }
        public event EventHandler ArmStateChanged { add { } remove { } }
        public Task SetArmedStateAsync(CameraArmStateEvent.Types.ECameraArmState value, int timeoutMinutes = 0) { throw notServed(); }
        public IImmervisionPanomorphSettings PanomorphSettings { get { throw notServed(); } }
        public IPrivacyMaskSettings PrivacyMaskSettings { get { throw notServed(); } }
        public int VideoBufferSize { get { throw notServed(); } }
        public bool VideoBufferEnabled { get { throw notServed(); } }
        public AlternativeView AlternativeCameras { get { throw notServed(); } }
        public IEnumerable<string> VideoStreamAccessPoints { get { throw notServed(); } }
        public IEnumerable<VideoStreaming> VideoStreams { get { throw notServed(); } }
        public IGrabberChannel DefaultVideoChannel { get { throw notServed(); } }
        public IGrabberChannel GetVideoChannelByStreamAccessPoint(string streamAccessPoint) { throw notServed(); }
        public IGrabberChannel GetBoundToArchiveVideoChannel(IEnumerable<string> channels) { throw notServed(); }
        public float GeoLocationAzimut { get { throw notServed(); } }
        public PointF GeoPosition { get { throw notServed(); } }
        public IEnumerable<IArchive> Archives { get { throw notServed(); } }
        public IArchive DefaultArchive { get { return null; } set { throw notServed(); } }
        public ArchiveState CurrentArchiveState { get { throw notServed(); } }
        public IArchiveBinding GetArchiveBinding(IArchive archive) { throw notServed(); }
        public event EventHandler ArchiveChanged { add { } remove { } }
        public bool HasActivatedArchive { get { return false; } }
        public bool HasArchive { get { return false; } }
        public bool HasArchiveBindings { get { return false; } }
        public bool HasArchivesExceptReplicas() { return false; }
        public IEnumerable<IArchive> GetArchivesExceptReplicas() { throw notServed(); }
        public IEnumerable<IArchiveDataSource> GetAvailableArchiveDataSources(bool excludeStoryBoards = false) { throw notServed(); }
        public IEnumerable<ITextSource> LinkedTextSources { get { throw notServed(); } }
        public bool BreaksUnusedConnections { get { return false; } }
        public IVmdaSource GetSourceFor(IDetector2 detector) { throw notServed(); }
        public event EventHandler<EquipmentEventArgs> EquipmentEvent { add { } remove { } }
        public EEquipmentEventType TypeLastEquipmentEvent { get { throw notServed(); } }
        public IEnumerable<IReplicationArchiveBinding> GetOnDemandReplications(string[] sourceArchives = null) { throw notServed(); }
        public IExportSessionController CreateExportController(Options options, string exportFilePath) { throw notServed(); }
    }

    /// <summary>The equipment of a camera the server tells none of.</summary>
    internal class EmptyEquipment : IEquipmentHolder
    {
        public static readonly EmptyEquipment Instance = new EmptyEquipment();

        public IEnumerable<IGrabberChannel> VideoChannels { get { return new IGrabberChannel[0]; } }
        public IEnumerable<IMicrophone> Microphones { get { return new IMicrophone[0]; } }
        public IEnumerable<ISpeaker> Speakers { get { return new ISpeaker[0]; } }
        public IEnumerable<ITelemetry> PTZs { get { return new ITelemetry[0]; } }
        public IEnumerable<IEmbeddedStorage> EmbeddedStorages { get { return new IEmbeddedStorage[0]; } }
        public IEnumerable<IRay> Rays { get { return new IRay[0]; } }
        public IEnumerable<IRelay> Relays { get { return new IRelay[0]; } }
        public IEnumerable<IIoDeviceChannel> IoDeviceChannels { get { return new IIoDeviceChannel[0]; } }
        public ITypedServiceProvider<T> GetProvider<T>() where T : INamedComponent { return null; }
    }
}
