using System;
using System.Collections.Generic;
using System.Linq;
using CommonNotification;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility;
using garvito.ngp.Application;
using Norvivio.Bl.Events;
using omg.org.CosNaming;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// A host of the domain: its cameras (the contexts under hosts/&lt;node&gt;/Cameras, each with its Zone), its VMDA
    /// databases (the objects under hosts/&lt;node&gt;/VmdaDatabases), and the events of its cameras, received from
    /// hosts/&lt;node&gt;/Cameras/EventSupplier and handed to the camera or zone they name. The cameras of its IP devices
    /// join its cameras once the devices are read (IpDevices); their microphones are bound with AddLink/DeleteLink.
    /// </summary>
    internal partial class HostImpl : IHost, IDisposable
    {
        private readonly Container<ICamera> _cameras;
        private readonly Container<IVmdaDatabase> _vmdaDatabases;
        private readonly IpDeviceProvider _ipDevices;
        private readonly ActiveConsumer _events;

        public HostImpl(IContainer container, DomainImpl domain, string node)
        {
            Name = node;
            DomainName = domain.Name;
            Domain = domain;
            string prefix = "hosts/" + node + "/";
            Binding[] cameras = Naming.List(container, prefix + "Cameras");
            _cameras = new Container<ICamera>(Naming.Names(cameras, BindingType.ncontext)
                .Select(name => new CameraImpl(this, domain, name, (garvito.ru.NVRBL.Zone)container.FindExternalObject(prefix + "Cameras/" + name + "/Zone"))));
            _ipDevices = new IpDeviceProvider(this, () => ((garvito.ru.InfraServer.ConfigManager)container.FindExternalObject(prefix + "ConfigManagement/Manager")).ConfigRepository());
            _vmdaDatabases = new Container<IVmdaDatabase>(Naming.List(container, prefix + "VmdaDatabases", BindingType.nobject)
                .Select(name => new VmdaDatabaseImpl(name)));
            if (Naming.Names(cameras, BindingType.nobject).Contains("EventSupplier"))
            {
                _events = new ActiveConsumer();
                _events.Receive += onReceive;
                _events.Run(container, prefix + "Cameras/EventSupplier");
            }
        }

        private void onReceive(object sender, object[] events)
        {
            foreach (object e in events)
            {
                if (e is garvito.ru.MMSS.DetectorEvent)
                {
                    garvito.ru.MMSS.DetectorEvent detectorEvent = (garvito.ru.MMSS.DetectorEvent)e;
                    CameraImpl camera = (CameraImpl)_cameras.Lookup(detectorEvent.OriginId);
                    if (camera != null)
                        camera.OnDetectorEvent(detectorEvent);
                }
                else if (e is garvito.ru.ORM.AlertFull)
                {
                    garvito.ru.ORM.AlertFull alert = (garvito.ru.ORM.AlertFull)e;
                    CameraImpl camera = (CameraImpl)_cameras.Lookup(alert.Detector.ObjectId);
                    if (camera != null)
                        ((ZoneImpl)camera.Zone).OnAlert(alert);
                }
            }
        }

        public string Name { get; private set; }

        /// <summary>The host agent's hosts are named by their node; they are not renamed.</summary>
        public string DisplayName
        {
            get { return Name; }
            set { throw new NotSupportedException(); }
        }

        public DisplayId DisplayId
        {
            get { throw new NotSupportedException(); }
        }

        public string DisplayIdWithName
        {
            get { return Name; }
        }

        public string DomainName { get; private set; }

        /// <summary>A host keeps its node's name.</summary>
        public event EventHandler DisplayNameChanged { add { } remove { } }

        public ITypedContainer<ICamera> Cameras
        {
            get { return _cameras; }
        }

        public ITypedContainer<IVmdaDatabase> VmdaDatabases
        {
            get { return _vmdaDatabases; }
        }

        public ITypedServiceProvider<IIpDevice> IpDevices
        {
            get { return _ipDevices; }
        }

        /// <summary>The cameras of a device of the host join its cameras once the device is read or created.</summary>
        internal void AddCameras(IEnumerable<CameraImpl> cameras)
        {
            foreach (CameraImpl camera in cameras)
                _cameras.Add(camera);
        }

        internal void RemoveCameras(IEnumerable<CameraImpl> cameras)
        {
            foreach (CameraImpl camera in cameras)
                _cameras.Remove(camera);
        }

        /// <summary>Binds a microphone of one of the host's devices to holder, the device or one of its cameras.</summary>
        public void AddLink(DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent holder, DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent component)
        {
            MicrophoneImpl microphone = (MicrophoneImpl)garvito.ngp.Common.GuardBl.ArgumentNotNull(component, "component");
            microphone.Device.Link(garvito.ngp.Common.GuardBl.ArgumentNotNull(holder, "holder"), microphone);
        }

        public void DeleteLink(DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent holder, DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent component)
        {
            MicrophoneImpl microphone = (MicrophoneImpl)garvito.ngp.Common.GuardBl.ArgumentNotNull(component, "component");
            microphone.Device.Unlink(garvito.ngp.Common.GuardBl.ArgumentNotNull(holder, "holder"), microphone);
        }

        public bool IsComponentOwner(string accessPoint)
        {
            return accessPoint.StartsWith("hosts/" + Name + "/");
        }

        public HostStatus HostStatus
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// This host has no status (see HostStatus), so it never signals a new one.
        /// </summary>
        public IObservable<System.Reactive.Unit> Updated => System.Reactive.Linq.Observable.Never<System.Reactive.Unit>();

        public INodeRemoteFileSystem RemoteFileSystem
        {
            get { throw new NotSupportedException(); }
        }

        public RemoteFolder FileSystem
        {
            get { throw new NotSupportedException(); }
        }

        public PlatformInfo PlatformInfo
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public TimeSpan TimeZone
        {
            get { throw new NotSupportedException(); }
        }

        public ITypedServiceProvider<IArchive> Archives
        {
            get { throw new NotSupportedException(); }
        }

        public Norvivio.Bl.License.LicenseServiceStatus LicenseServiceStatus
        {
            get { throw new NotSupportedException(); }
        }

        public LicenseLimitStatus CheckLicenseForExistingIpDevices()
        {
            throw new NotSupportedException();
        }

        public LicenseLimitStatus CheckLicenseForNewIpDevices(int newIpDeviceCount)
        {
            throw new NotSupportedException();
        }

        public LicenseLimitStatus CheckLicenseForSizeOfExistingArchives()
        {
            throw new NotSupportedException();
        }

        public LicenseLimitStatus CheckLicenseLimit(Norvivio.Bl.License.LicensedFeatureType feature, int count)
        {
            throw new NotSupportedException();
        }

        public ITypedServiceProvider<IExternalFaceRecognizer> ExternalFaceRecognizers
        {
            get { throw new NotSupportedException(); }
        }

        public ITypedServiceProvider<INotifier> MailNotifiers
        {
            get { throw new NotSupportedException(); }
        }

        public ITypedServiceProvider<INotifier> GsmNotifiers
        {
            get { throw new NotSupportedException(); }
        }

        public ITypedServiceProvider<IHostSpeaker> AudioNotifiers
        {
            get { throw new NotSupportedException(); }
        }

        public ITypedServiceProvider<IMMExportAgent> ExportAgents
        {
            get { throw new NotSupportedException(); }
        }

        public void Dispose()
        {
            if (_events != null)
                _events.Dispose();
        }
    }

    internal class VmdaDatabaseImpl : IVmdaDatabase
    {
        public VmdaDatabaseImpl(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public Drarerex.Ngp.BusinessLayer.Configuration.ISettings GetSettings()
        {
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
