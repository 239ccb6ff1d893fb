using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DynamicData.Kernel;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Mmexport;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using ArchiveMode = Norvivio.Bl.Mmexport.ArchiveMode;
using LiveMode = Norvivio.Bl.Mmexport.LiveMode;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// A camera of the domain as the server describes it (a Norvivio.Bl.Domain.Camera record): its equipment, archives,
    /// telemetry and arm state. LegacyComponentsFactory makes one for each record its callers hold.
    /// </summary>
    internal partial class CameraImpl : BaseArchiveBindableComponent, INblCamera
    {
        private readonly Camera _camera;
        private readonly CameraEquipmentHolderImpl _equipment;
        private readonly TypedContainer<IDetector> _detectors = new TypedContainer<IDetector>();
        private readonly TypedContainer<IVmdaSource> _vmdaSources = new TypedContainer<IVmdaSource>();
        private IArchive _defaultArchive;
        private bool _isArmed;

        public CameraImpl(Camera camera, IRootContainer root)
            : base(camera.AccessPoint, root, camera.IsActivated, new CameraIdentity(camera))
        {
            _camera = camera;
            _equipment = new CameraEquipmentHolderImpl(camera, root);
            AddDisposable(_equipment);
            AddDisposable(_detectors);
            AddDisposable(_vmdaSources);
            foreach (var detector in createDetectors(string.Empty))
                _detectors.TryAdd(detector);
            foreach (var detector in _detectors.Traverse())
                foreach (var scene in detector.SceneDescriptions)
                    _vmdaSources.TryAdd(new MediaSource.VmdaSourceImpl(scene, detector, camera, root));
            _isArmed = camera.Armed;
            if (root.CameraArmStateService != null)
                AddDisposable(root.CameraArmStateService.Watch(camera.AccessPoint, camera.Armed).Subscribe(state =>
                {
                    var armed = state != CameraArmStateEvent.Types.ECameraArmState.Disarm;
                    if (armed == _isArmed)
                        return;
                    _isArmed = armed;
                    ArmStateChanged.Call(this);
                }));
        }

        public override ComponentType Type => ComponentType.IpCamera;

        public override bool Enabled => _camera.Enabled;

        protected override IList<ArchiveBinding> Bindings => _camera.ArchiveBindings;

        public IHost Host => Root.DomainComponentCollections?.Nodes.Lookup(NodeName).ValueOrDefault();

        /// <summary>The server sends no separate device record with a camera.</summary>
        public IIpDevice IpDevice => null;

        public string IpDeviceName => NodeName;

        public event EventHandler DisplayNameChanged;

        public IEnumerable<string> GroupIds => _camera.GroupIds;

        public IEquipmentHolder Equipment => _equipment;

        /// <summary>
        /// The camera's top-level detectors (those with no parent detector); each holds the detectors under it.
        /// </summary>
        public ITypedContainer<IDetector> Detectors => _detectors;

        public ITypedContainer<IVmdaSource> VmdaSources => _vmdaSources;

        /// <summary>The server groups no detectors into engines (the older business layer's): its detectors are Detectors.</summary>
        public IEnumerable<IDetectorEngine> DetectorEngines => Enumerable.Empty<IDetectorEngine>();

        public bool HasVmdaSourcesOfTypes(params VmdaSourceType[] types) => _vmdaSources.Any(source => types.Contains(source.Type));

        public bool IsRecordingObjectsTrackingEnabled() => _camera.Detectors.Any(detector => detector.IsRecordingObjectsTrackingEnabled);

        public ITelemetry Telemetry => _equipment.PTZs.FirstOrDefault();

        public IEnumerable<Detector> NblDetectors => _camera.Detectors;

        public IEnumerable<Norvivio.Bl.Domain.Telemetry> NblPtzs => _camera.Ptzs;

        public IEnumerable<Speaker> NblSpeakers => _camera.Speakers;

        public IEnumerable<ITextSource> LinkedTextSources =>
            _camera.TextSources.Select(source => new TextSourceImpl(source, _camera.AccessPoint, _camera.ArchiveBindings, Root));

        public bool BreaksUnusedConnections => _camera.BreaksUnusedConnections;

        public IVmdaSource GetSourceFor(IDetector2 detector) =>
            _vmdaSources.FirstOrDefault(source => source.ParentDetector != null && source.ParentDetector.Name == detector.Name);

        public event EventHandler<EquipmentEventArgs> EquipmentEvent { add { } remove { } }

        public EEquipmentEventType TypeLastEquipmentEvent => throw new NotSupportedException();

        public IEnumerable<Ray> NblRays => _camera.Ray;

        public IEnumerable<Relay> NblRelays => _camera.Relay;

        public string GetComponentDisplayName(string accessPoint) => findDisplayName(accessPoint);

        public string GetComponentTypeName(string accessPoint) =>
            _camera.Detectors.FirstOrDefault(detector => detector.AccessPoint == accessPoint)?.Type ?? GetComponentType(accessPoint).ToString();

        public EComponentType GetComponentType(string accessPoint)
        {
            if (_camera.Detectors.Any(d => d.AccessPoint == accessPoint)) return EComponentType.CtDetector;
            if (_camera.Ray.Any(r => r.AccessPoint == accessPoint)) return EComponentType.CtRay;
            if (_camera.Relay.Any(r => r.AccessPoint == accessPoint)) return EComponentType.CtRelay;
            if (_camera.Speakers.Any(s => s.AccessPoint == accessPoint)) return EComponentType.CtSpeaker;
            if (_camera.Microphones.Any(m => m.AccessPoint == accessPoint)) return EComponentType.CtMicrophone;
            if (_camera.TextSources.Any(t => t.AccessPoint == accessPoint)) return EComponentType.CtTextSource;
            if (_camera.Ptzs.Any(p => p.AccessPoint == accessPoint)) return EComponentType.CtTelemetry;
            if (_camera.VideoStreams.Any(v => v.StreamAcessPoint == accessPoint)) return EComponentType.CtVideoStreaming;
            return EComponentType.CtUnspecified;
        }

        public ECameraAccess Access => _camera.CameraAccess;

        public bool IsArmed
        {
            get => _isArmed;
            set => SetArmedStateAsync(value ? CameraArmStateEvent.Types.ECameraArmState.Arm : CameraArmStateEvent.Types.ECameraArmState.Disarm);
        }

        public event EventHandler ArmStateChanged;

        /// <summary>
        /// 095 describes no call that arms a camera (the arm state only arrives as CameraArmStateEvent).
        /// </summary>
        public Task SetArmedStateAsync(CameraArmStateEvent.Types.ECameraArmState value, int timeoutMinutes = 0) =>
            throw new NotSupportedException("No server call to arm a camera is described in this build.");

        public IImmervisionPanomorphSettings PanomorphSettings => new Configurator.Descriptors.ImmervisionPanomorphSettings(Name, _camera.Panomorph);

        /// <summary>The settings objects live in 028, above this part; the camera record carries them as PrivacyMask.</summary>
        public IPrivacyMaskSettings PrivacyMaskSettings => null;

        public int VideoBufferSize => _camera.VideoBufferSize;

        public bool VideoBufferEnabled => _camera.VideoBufferEnabled;

        public AlternativeView AlternativeCameras => _camera.AlternativeView;

        public IEnumerable<string> VideoStreamAccessPoints => _camera.VideoStreams.Select(stream => stream.StreamAcessPoint);

        public IEnumerable<VideoStreaming> VideoStreams => _camera.VideoStreams;

        public IGrabberChannel DefaultVideoChannel => _equipment.VideoChannels.FirstOrDefault() ?? new EmptyGrabberChannelImpl();

        public IGrabberChannel GetVideoChannelByStreamAccessPoint(string streamAccessPoint) =>
            _equipment.VideoChannels.FirstOrDefault(channel => channel.ChannelAccessPoint == streamAccessPoint);

        public IGrabberChannel GetBoundToArchiveVideoChannel(IEnumerable<string> channels) =>
            _equipment.VideoChannels.FirstOrDefault(channel => channels.Contains(channel.ChannelAccessPoint));

        public float GeoLocationAzimut => parse(_camera.GeoLocationAzimuth);

        public float GeoLocationLatitude => parse(_camera.GeoLocationLatitude);

        public float GeoLocationLongitude => parse(_camera.GeoLocationLongitude);

        public PointF GeoPosition => new PointF(GeoLocationLongitude, GeoLocationLatitude);

        public IArchive DefaultArchive
        {
            get => _defaultArchive ?? Archives.FirstOrDefault(archive => archive.IsDefaultBinding) ?? Archives.FirstOrDefault();
            set => _defaultArchive = value;
        }

        public ArchiveState CurrentArchiveState =>
            Archives.SelectMany(archive => archive.GetAllBindings()).Any(binding => binding.CurrentState == ArchiveState.Enabled)
                ? ArchiveState.Enabled
                : ArchiveState.Disabled;

        public IArchiveBinding GetArchiveBinding(IArchive archive) => archive?.GetBinding<IArchiveBinding>(Name);

        public bool HasActivatedArchive => Archives.Any(archive => archive.IsActivated);

        public bool HasArchive => Archives.Any();

        public bool HasArchiveBindings => _camera.HasArchiveBindings ?? _camera.ArchiveBindings.Count > 0;

        public bool HasArchivesExceptReplicas() => GetArchivesExceptReplicas().Any();

        public IEnumerable<IArchive> GetArchivesExceptReplicas() =>
            Archives.Where(archive => !archive.GetAllBindingsBy<IReplicationArchiveBinding>().Any());

        public IEnumerable<IArchiveDataSource> GetAvailableArchiveDataSources(bool excludeStoryBoards = false) =>
            Archives.Cast<IArchiveDataSource>().Concat(_equipment.EmbeddedStorages);

        public IEnumerable<IReplicationArchiveBinding> GetOnDemandReplications(string[] sourceArchives = null) =>
            Archives.SelectMany(archive => archive.GetAllBindingsBy<IReplicationArchiveBinding>())
                .Where(binding => binding.WriteMode == ArchiveWriteMode.Replication)
                .Where(binding => sourceArchives == null || sourceArchives.Contains(binding.SourceArchiveName));

        /// <summary>An export session on the server's export service; the time-compressor controller of this generation (TimeCompressorController) waits in this part.</summary>
        public IExportSessionController CreateExportController(Options options, string exportFilePath) =>
            new ExportSessionController(Root, options, exportFilePath);

        public ITimeCompressorController CreateTimeCompressor(DRAREREX.BusinessLayer.Contracts.MonitorContainer.IMonitorContainer monitor,
            DateTime startingPoint, uint maxObjects, IArchive archive) =>
            throw new NotSupportedException("Time compressors are not in this build.");

        /// <summary>The guarded zone belongs to the older business-layer root.</summary>
        public IZone Zone => null;

        public event EventHandler<garvito.ngp.BusinessLayer.Impl.DetectorEventArgs> DetectorEvent;

        public void SetStorageRecordState(StorageRecordState state) => throw new NotSupportedException();

        public ArchiveMode.Types.Source[] MakeExportSources(IEnumerable<IArchiveDataSource> archives, SourceSetting sourceSetting, Norvivio.Bl.Primitive.TimeRange timeRange) =>
            throw new NotSupportedException();

        public LiveMode.Types.Source[] MakeExportSources(SourceSetting sourceSetting) => throw new NotSupportedException();

        public int GetMaxFps() => throw new NotSupportedException();

        DisplayId IFriendlyNamedObject.DisplayId { get => DisplayId; set => throw new NotSupportedException(); }

        string IFriendlyNamedObject.DisplayName { get => DisplayName; set => throw new NotSupportedException(); }

        public bool Equals(INblCamera other) => other != null && other.Name == Name;

        public bool Equals(Camera other) => other != null && other.AccessPoint == _camera.AccessPoint;

        public override string ToString() => Name;

        private string findDisplayName(string accessPoint) =>
            _camera.Detectors.Where(d => d.AccessPoint == accessPoint).Select(d => d.DisplayName)
                .Concat(_camera.Ray.Where(r => r.AccessPoint == accessPoint).Select(r => r.DisplayName))
                .Concat(_camera.Relay.Where(r => r.AccessPoint == accessPoint).Select(r => r.DisplayName))
                .Concat(_camera.Speakers.Where(sp => sp.AccessPoint == accessPoint).Select(sp => sp.DisplayName))
                .Concat(_camera.Microphones.Where(m => m.AccessPoint == accessPoint).Select(m => m.DisplayName))
                .Concat(_camera.Ptzs.Where(p => p.AccessPoint == accessPoint).Select(p => p.DisplayName))
                .FirstOrDefault();

        private IEnumerable<IDetector> createDetectors(string parentDetector) =>
            _camera.Detectors.Where(detector => detector.ParentDetector == parentDetector)
                .Select(detector => (IDetector)new DetectorsImpl(detector, createDetectors(detector.AccessPoint), Root)).ToList();

        private static float parse(string value) =>
            float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : 0;
    }
}
