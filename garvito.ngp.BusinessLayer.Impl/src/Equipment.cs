using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Archive;
using Norvivio.Bl.Security;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// A microphone of an IP device, as the device's configuration tells it (a Microphone element): bound to one of
    /// the device's cameras (Link, the camera's name) or to the device itself (no Link). The link changes through
    /// IHost.AddLink/DeleteLink and the device's settings' Save. Playing it is not served.
    /// </summary>
    internal class MicrophoneImpl : IMicrophone
    {
        public const string Element = "Microphone";

        public MicrophoneImpl(IpDeviceImpl device, XElement config)
        {
            Device = device;
            Name = (string)config.Attribute("Name");
            DisplayName = (string)config.Attribute("DisplayName");
            DisplayId = (string)config.Attribute("DisplayId");
            Enabled = (bool)config.Attribute("Enabled");
            Link = PendingLink = (string)config.Attribute("Link") ?? "";
        }

        public IpDeviceImpl Device { get; private set; }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public DisplayId DisplayId { get; private set; }

        public string DisplayIdWithName
        {
            get { return DisplayId + DisplayId.SEPARATOR + DisplayName; }
        }

        public bool Enabled { get; private set; }

        public bool IsActivated
        {
            get { return Enabled; }
        }

        /// <summary>The camera the microphone is bound to on the server; empty when it is bound to the device.</summary>
        public string Link { get; set; }

        /// <summary>The camera it is bound to once the device's settings are saved.</summary>
        public string PendingLink { get; set; }

        public XElement ToConfig()
        {
            return new XElement(Element, new XAttribute("Name", Name), new XAttribute("DisplayName", DisplayName ?? ""),
                new XAttribute("DisplayId", (string)DisplayId ?? ""), new XAttribute("Enabled", Enabled), new XAttribute("Link", PendingLink));
        }

        public override string ToString()
        {
            return Name;
        }

        private static NotSupportedException notServed()
        {
            return new NotSupportedException();
        }

        public event EventHandler IsActivatedChanged { add { } remove { } }
        public event EventHandler DisplayNameChanged { add { } remove { } }
        public event EventHandler AudioSourceChanged { add { } remove { } }
        public string ParentComponentName { get { throw notServed(); } }
        public IRootContainer Root { get { throw notServed(); } }
        public string NodeName { get { return Device.Host.Name; } }
        public IComponentIdentity Identity { get { throw notServed(); } }
        public bool IsDisposed { get { return false; } }
        public void Dispose() { }
        public string LiveAddress { get { throw notServed(); } }
        public PlayState PlayState { get { throw notServed(); } }
        public EMicrophoneAccess Access { get { throw notServed(); } }
        public AudioData AudioData { get { throw notServed(); } set { throw notServed(); } }
        public bool IsBusy { get { return false; } }
        public void DisposeAudioSource() { }
        public void SetRolePermissions(Guid roleId, Guid[] permissionIds, string[] parameters) { throw notServed(); }
        public Task<(GetHistory2Response.Types.EResult, IEnumerable<DRAREREX.Framework.Utility.TimeRange>)> QueryArchive2Async(IArchiveDataSource archive, DRAREREX.Framework.Utility.TimeRange range,
            GetHistory2Request.Types.EScanMode mode, int limit, TimeSpan minimalGap, CancellationToken token) { throw notServed(); }
        public Task<DRAREREX.Framework.Utility.TimeRange> QueryArchiveBorderAsync(IArchiveDataSource archive, CancellationToken token, bool forceRefresh = false) { throw notServed(); }
        public Task<IEnumerable<DateTime>> QueryCalendarAsync(IArchiveDataSource archive, DRAREREX.Framework.Utility.TimeRange range, CancellationToken token) { throw notServed(); }
        public bool TryGetStorageSourceQualified(IArchiveDataSource archive, out string storageSource) { throw notServed(); }
    }

    /// <summary>
    /// The equipment of one kind bound to a camera: the device's pieces whose link names the camera. CollectionChanged
    /// tells of each piece bound to it (Add) or unbound from it (Remove) when the device's configuration changes.
    /// </summary>
    internal class EquipmentProvider<T> : ITypedServiceProvider<T> where T : INamedComponent
    {
        private readonly Func<IEnumerable<T>> _items;

        public EquipmentProvider(Func<IEnumerable<T>> items)
        {
            _items = items;
        }

        public event CollectionChangeEventHandler CollectionChanged;

        internal void Raise(CollectionChangeAction action, T item)
        {
            CollectionChangeEventHandler handler = CollectionChanged;
            if (handler != null)
                handler(this, new CollectionChangeEventArgs(action, item));
        }

        public int Count
        {
            get { return _items().Count(); }
        }

        public bool Exists(string name)
        {
            return Lookup(name) != null;
        }

        public T Lookup(string name)
        {
            return _items().FirstOrDefault(i => i.Name == name);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items().ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Equipment comes with its device; it is bound, not created or deleted here.</summary>
        public IConfigurableFactoryMethod CreateFactoryMethod()
        {
            return null;
        }

        public void Create(string name, params object[] createParams)
        {
            throw new NotSupportedException();
        }

        public void Delete(string name)
        {
            throw new NotSupportedException();
        }

        public void Delete(T t)
        {
            throw new NotSupportedException();
        }

        /// <summary>The host agent finds no components on the network for this root.</summary>
        public IDiscoveryProvider<T> DiscoveryProvider
        {
            get { throw new NotSupportedException(); }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A video channel of an IP device, named as the camera it feeds. Playing it is not served.</summary>
    internal class GrabberChannelImpl : IGrabberChannel
    {
        public GrabberChannelImpl(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }

        private static NotSupportedException notServed()
        {
            return new NotSupportedException();
        }

        public string ChannelAccessPoint { get { throw notServed(); } }
        public string LiveAddress { get { throw notServed(); } }
        public void Dispose() { }
        public Task<(GetHistory2Response.Types.EResult, IEnumerable<DRAREREX.Framework.Utility.TimeRange>)> QueryArchive2Async(IArchiveDataSource archive, DRAREREX.Framework.Utility.TimeRange range,
            GetHistory2Request.Types.EScanMode mode, int limit, TimeSpan minimalGap, CancellationToken token) { throw notServed(); }
        public Task<DRAREREX.Framework.Utility.TimeRange> QueryArchiveBorderAsync(IArchiveDataSource archive, CancellationToken token, bool forceRefresh = false) { throw notServed(); }
        public Task<IEnumerable<DateTime>> QueryCalendarAsync(IArchiveDataSource archive, DRAREREX.Framework.Utility.TimeRange range, CancellationToken token) { throw notServed(); }
        public bool TryGetStorageSourceQualified(IArchiveDataSource archive, out string storageSource) { throw notServed(); }
    }

    /// <summary>The equipment of a camera of an IP device: the device's microphones bound to it.</summary>
    internal class CameraEquipment : IEquipmentHolder
    {
        private readonly EquipmentProvider<IMicrophone> _microphones;

        public CameraEquipment(IpDeviceImpl device, string camera)
        {
            _microphones = new EquipmentProvider<IMicrophone>(() => device.Microphones.Where(m => m.Link == camera));
        }

        internal EquipmentProvider<IMicrophone> MicrophoneProvider
        {
            get { return _microphones; }
        }

        public IEnumerable<IMicrophone> Microphones { get { return _microphones; } }
        public IEnumerable<IGrabberChannel> VideoChannels { get { return new IGrabberChannel[0]; } }
        public IEnumerable<ISpeaker> Speakers { get { return new ISpeaker[0]; } }
        public IEnumerable<ITelemetry> PTZs { get { return new ITelemetry[0]; } }
        public IEnumerable<IEmbeddedStorage> EmbeddedStorages { get { return new IEmbeddedStorage[0]; } }
        public IEnumerable<IRay> Rays { get { return new IRay[0]; } }
        public IEnumerable<IRelay> Relays { get { return new IRelay[0]; } }
        public IEnumerable<IIoDeviceChannel> IoDeviceChannels { get { return new IIoDeviceChannel[0]; } }

        public ITypedServiceProvider<T> GetProvider<T>() where T : INamedComponent
        {
            return _microphones as ITypedServiceProvider<T>;
        }
    }
}
