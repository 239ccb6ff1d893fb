using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using garvito.ru.InfraServer._New;
using omg.org.CosNaming;
using NameComponent = omg.org.CosNaming.NameComponent;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// The IP devices of a host: the configurations "DeviceIpint.&lt;n&gt;" of the host's configuration repository
    /// (hosts/&lt;node&gt;/ConfigManagement/Manager). Creating one commits a new configuration (its main part the
    /// device's parameters, with a camera for each video source and a microphone for each audio source that the
    /// driver description of its model gives, the microphones bound to the first camera) and reads it back; deleting
    /// one commits its removal. CollectionChanged tells of each; the host's cameras follow its devices' cameras.
    /// </summary>
    internal class IpDeviceProvider : ITypedServiceProvider<IIpDevice>
    {
        internal const string ObjectType = "DeviceIpint";

        private readonly HostImpl _host;
        private readonly Func<ConfigRepository> _connect;
        private ConfigRepository _repository;
        private List<IIpDevice> _items;

        public IpDeviceProvider(HostImpl host, Func<ConfigRepository> connect)
        {
            _host = host;
            _connect = connect;
        }

        public event CollectionChangeEventHandler CollectionChanged;

        private ConfigRepository Repository
        {
            get { return _repository ?? (_repository = _connect()); }
        }

        private List<IIpDevice> Items
        {
            get
            {
                if (_items == null)
                    _items = Repository.GetAllNames().Where(n => n.Length == 1 && n[0].id == ObjectType).Select(read).ToList();
                return _items;
            }
        }

        /// <summary>The device whose configuration is stored under the name, as the server returns it.</summary>
        private IIpDevice read(NameComponent[] name)
        {
            IpDeviceImpl device = new IpDeviceImpl(_host, this, uid(name), name, readMain(name));
            _host.AddCameras(device.Cameras);
            return device;
        }

        private XElement readMain(NameComponent[] name)
        {
            SConfigPacket packet = Repository.GetConfigPart(name, 1);
            return XElement.Parse(Encoding.UTF8.GetString(packet.Main.Data));
        }

        /// <summary>Commits the device's changed configuration and returns it as the server now has it.</summary>
        internal XElement Commit(IpDeviceImpl device, XElement main)
        {
            SConfigPacket packet = new SConfigPacket(new SPacketVersion("1"), device.ConfigName, 1,
                new SMainConfig("text/xml", "utf-8", Encoding.UTF8.GetBytes(main.ToString())), emptyMeta(), new SOffer[0], new SOffer[0]);
            Repository.Commit(new SChangeSet(new SConfigPacket[0], new[] { packet }, new SConfigPacket[0]), "change " + device.Name);
            return readMain(device.ConfigName);
        }

        /// <summary>The device's configuration as the server now has it.</summary>
        internal XElement Read(IpDeviceImpl device)
        {
            return readMain(device.ConfigName);
        }

        /// <summary>The device's name in the domain: hosts/&lt;node&gt;/&lt;id&gt;.&lt;kind&gt; of its configuration name.</summary>
        private string uid(NameComponent[] name)
        {
            return "hosts/" + _host.Name + "/" + name[0].id + "." + name[0].kind;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public bool Exists(string name)
        {
            return Lookup(name) != null;
        }

        public IIpDevice Lookup(string name)
        {
            return Items.FirstOrDefault(i => i.Name == name);
        }

        public IEnumerator<IIpDevice> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IConfigurableFactoryMethod CreateFactoryMethod()
        {
            return new IpDeviceFactoryMethod(this);
        }

        /// <summary>Commits the new device's configuration, reads it back and tells of it.</summary>
        internal void Create(IpDeviceFactoryParams parameters, string displayName, ComponentCreationParameters creationParameters)
        {
            NameComponent[] name = { new NameComponent(ObjectType, Repository.SuggestObjectId(ObjectType)) };
            CreationParameters created = new CreationParameters(uid(name), displayName);
            if (creationParameters != null)
                creationParameters(created);
            DeviceType type = RepositoryManager.Get().UnitTypeRegistry.DeviceTypes
                .FirstOrDefault(d => d.Models.Any(m => m.Vendor == parameters.Vendor && m.Name == parameters.Model));
            List<XElement> cameras = components(type, "videoSource", typeof(ICamera), CameraImpl.Element, created, creationParameters);
            List<XElement> microphones = components(type, "audioSource", typeof(IMicrophone), MicrophoneImpl.Element, created, creationParameters);
            microphones.ForEach(m => m.Add(new XAttribute("Link", cameras.Count > 0 ? (string)cameras[0].Attribute("Name") : "")));
            XElement main = new XElement("IpDevice",
                new XAttribute("DisplayName", created.DisplayName ?? ""),
                new XAttribute("DisplayId", name[0].kind),
                new XAttribute("Enabled", created.Enabled),
                new XAttribute("Vendor", parameters.Vendor ?? ""),
                new XAttribute("Model", parameters.Model ?? ""),
                new XAttribute("DriverName", parameters.DriverName ?? ""),
                new XAttribute("DriverVersion", parameters.DriverVersion ?? ""),
                new XAttribute("Firmware", parameters.Firmware ?? ""),
                new XAttribute("LANAddress", parameters.LANAddress ?? ""),
                new XAttribute("IPPort", parameters.IPPort), cameras, microphones);
            SConfigPacket packet = new SConfigPacket(new SPacketVersion("1"), name, 1,
                new SMainConfig("text/xml", "utf-8", Encoding.UTF8.GetBytes(main.ToString())), emptyMeta(), new SOffer[0], new SOffer[0]);
            Repository.Commit(new SChangeSet(new[] { packet }, new SConfigPacket[0], new SConfigPacket[0]), "create " + created.Uid);
            IIpDevice device = read(name);
            Items.Add(device);
            raise(CollectionChangeAction.Add, device);
        }

        /// <summary>
        /// A component for each unit of the group in the device's description (none when its model is not described),
        /// named after the device, each passed to creationParameters.
        /// </summary>
        private static List<XElement> components(DeviceType type, string group, Type componentType, string element,
            CreationParameters device, ComponentCreationParameters creationParameters)
        {
            int count = type == null ? 0 : type.GetGroup(group).Count;
            return Enumerable.Range(0, count).Select(i =>
            {
                CreationParameters created = new CreationParameters(componentType, device.Uid + "/" + element + "." + i, device.DisplayName);
                if (creationParameters != null)
                    creationParameters(created);
                return new XElement(element, new XAttribute("Name", created.Uid), new XAttribute("DisplayName", created.DisplayName ?? ""),
                    new XAttribute("DisplayId", (i + 1).ToString()), new XAttribute("Enabled", created.Enabled));
            }).ToList();
        }

        private static SMetaConfig emptyMeta()
        {
            return new SMetaConfig(EStartupType.START_MANUAL, "", new SFriendlyName("", ""), new NameComponent[0][], 0, new SLogStream[0],
                new SLicensedFeature[0], new SPermission[0], new string[0], 0,
                new STemplateInfo(new STemplateAssignedInfo(new string[0], ""), new STemplateAppliedInfo(new SVersionedTemplate[0], "")));
        }

        private void raise(CollectionChangeAction action, IIpDevice device)
        {
            CollectionChangeEventHandler handler = CollectionChanged;
            if (handler != null)
                handler(this, new CollectionChangeEventArgs(action, device));
        }

        public void Create(string name, params object[] createParams)
        {
            IConfigurableFactoryMethod factory = CreateFactoryMethod();
            factory.Name = name;
            factory.Create();
        }

        public void Delete(string name)
        {
            IIpDevice device = Lookup(name);
            if (device != null)
                Delete(device);
        }

        /// <summary>Commits the removal of the device's configuration and tells of it.</summary>
        public void Delete(IIpDevice t)
        {
            SConfigPacket packet = new SConfigPacket(new SPacketVersion("1"), ((IpDeviceImpl)t).ConfigName, 0, new SMainConfig("", "", new byte[0]), emptyMeta(), new SOffer[0], new SOffer[0]);
            Repository.Commit(new SChangeSet(new SConfigPacket[0], new SConfigPacket[0], new[] { packet }), "delete " + t.Name);
            Items.Remove(t);
            _host.RemoveCameras(((IpDeviceImpl)t).Cameras);
            raise(CollectionChangeAction.Remove, t);
        }

        /// <summary>The host agent finds no devices on the network for this root.</summary>
        public IDiscoveryProvider<IIpDevice> DiscoveryProvider
        {
            get { throw new NotSupportedException(); }
        }

        public void Dispose()
        {
        }

        private class CreationParameters : IComponentCreationParameters
        {
            public CreationParameters(string uid, string displayName)
                : this(typeof(IIpDevice), uid, displayName)
            {
            }

            public CreationParameters(Type type, string uid, string displayName)
            {
                Type = type;
                Uid = uid;
                DisplayName = displayName;
                Enabled = true;
            }

            public Type Type { get; private set; }

            public string Uid { get; private set; }

            public string DisplayName { get; set; }

            public bool Enabled { get; set; }
        }
    }

    /// <summary>The parameters of a new IP device: its driver, as the repository offers it, and where it answers.</summary>
    public class IpDeviceFactoryParams : DeviceFactoryParams
    {
        public string LANAddress { get; set; }

        public ushort IPPort { get; set; }
    }

    internal class IpDeviceFactoryMethod : IConfigurableFactoryMethod
    {
        private readonly IpDeviceProvider _provider;
        private readonly IpDeviceFactoryParams _parameters = new IpDeviceFactoryParams();

        public IpDeviceFactoryMethod(IpDeviceProvider provider)
        {
            _provider = provider;
            CreateParameters = new Settings(_parameters);
        }

        public ISettings CreateParameters { get; private set; }

        public string Name { get; set; }

        public void Create()
        {
            Create(null);
        }

        public void Create(ComponentCreationParameters creationParameters)
        {
            _provider.Create(_parameters, Name, creationParameters);
        }
    }

    /// <summary>
    /// An IP device of a host, as its configuration tells it: its parameters, cameras and microphones. Its settings'
    /// Save commits the configuration with the microphones' links as IHost.AddLink/DeleteLink left them, and the
    /// cameras' equipment then tells of each microphone that moved.
    /// </summary>
    internal partial class IpDeviceImpl : IIpDevice
    {
        private readonly IpDeviceProvider _provider;
        private XElement _main;
        private readonly ISettings _settings;

        public IpDeviceImpl(IHost host, IpDeviceProvider provider, string name, NameComponent[] configName, XElement main)
        {
            Host = host;
            _provider = provider;
            _main = main;
            Name = name;
            ConfigName = configName;
            DisplayName = (string)main.Attribute("DisplayName");
            DisplayId = (string)main.Attribute("DisplayId") ?? configName[0].kind;
            Enabled = (bool)main.Attribute("Enabled");
            Vendor = (string)main.Attribute("Vendor");
            Model = (string)main.Attribute("Model");
            IPAddress = (string)main.Attribute("LANAddress");
            Cameras = main.Elements(CameraImpl.Element).Select(e => new CameraImpl(host, this, e)).ToList();
            Microphones = main.Elements(MicrophoneImpl.Element).Select(e => new MicrophoneImpl(this, e)).ToList();
            Equipment = new IpDeviceEquipment(this);
            _settings = new Settings(new IpDeviceSettings(this));
        }

        public IHost Host { get; private set; }

        public IIpDeviceEquipment Equipment { get; private set; }

        /// <summary>Whether the device holds device nodes: its equipment has none.</summary>
        public bool IsDeviceNodesSupported { get { return Equipment.DeviceNodes.Any(); } }

        public string Name { get; private set; }

        /// <summary>The name of the device's configuration in the repository.</summary>
        internal NameComponent[] ConfigName { get; private set; }

        internal List<CameraImpl> Cameras { get; private set; }

        internal List<MicrophoneImpl> Microphones { get; private set; }

        public ISettings GetSettings()
        {
            return _settings;
        }

        /// <summary>The display name the device's configuration holds on the server.</summary>
        internal string SavedDisplayName
        {
            get { return (string)_main.Attribute("DisplayName"); }
        }

        /// <summary>The device's settings give it a new display name (saved with the next Save); it tells of it.</summary>
        internal void Rename(string displayName)
        {
            if (displayName == DisplayName)
                return;
            DisplayName = displayName;
            onDisplayNameChanged();
        }

        private void onDisplayNameChanged()
        {
            EventHandler handler = DisplayNameChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Commits the configuration with the display name and the pending links and takes what the server then
        /// holds: the display name and id, told of by DisplayNameChanged, and the links: each microphone that moved
        /// leaves its old camera's equipment and joins the new one's.
        /// </summary>
        internal void Save()
        {
            XElement main = new XElement(_main);
            main.SetAttributeValue("DisplayName", DisplayName ?? "");
            main.Elements(MicrophoneImpl.Element).Remove();
            main.Add(Microphones.Select(m => m.ToConfig()));
            XElement saved = _main = _provider.Commit(this, main);
            DisplayName = (string)saved.Attribute("DisplayName");
            DisplayId = (string)saved.Attribute("DisplayId") ?? ConfigName[0].kind;
            onDisplayNameChanged();
            foreach (XElement e in saved.Elements(MicrophoneImpl.Element))
            {
                MicrophoneImpl microphone = Microphones.First(m => m.Name == (string)e.Attribute("Name"));
                string link = (string)e.Attribute("Link") ?? "";
                if (link == microphone.Link)
                    continue;
                CameraImpl from = Cameras.FirstOrDefault(c => c.Name == microphone.Link);
                CameraImpl to = Cameras.FirstOrDefault(c => c.Name == link);
                microphone.Link = microphone.PendingLink = link;
                if (from != null)
                    from.DeviceEquipment.MicrophoneProvider.Raise(CollectionChangeAction.Remove, microphone);
                if (to != null)
                    to.DeviceEquipment.MicrophoneProvider.Raise(CollectionChangeAction.Add, microphone);
            }
        }

        /// <summary>Takes the display name and id and the on/off state the server now holds; tells of the name.</summary>
        public void UpdateState()
        {
            _main = _provider.Read(this);
            DisplayName = (string)_main.Attribute("DisplayName");
            DisplayId = (string)_main.Attribute("DisplayId") ?? ConfigName[0].kind;
            Enabled = (bool)_main.Attribute("Enabled");
            onDisplayNameChanged();
        }

        public IEnumerable<ICamera> GetCameras()
        {
            return Cameras;
        }

        /// <summary>The vendor and model its configuration tells, with the firmware it tells (none when it tells none).</summary>
        public IIpDeviceConnectionInfo ConnectionInfo
        {
            get { return new IpDeviceConnectionInfo(Vendor, Model, (string)_main.Attribute("Firmware")); }
        }

        /// <summary>The host agent's configuration has no blocking of a device's configuration.</summary>
        public bool BlockingConfiguration
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>The configuration tells no firmware: the request is answered at once as one it cannot serve.</summary>
        public void RequestActualFirmware()
        {
            var handler = RequestActualFirmwareCompleted;
            if (handler != null)
                handler(this, new RequestActualFirmwareEventArgs(ERequestFirmwareOperationState.NotSupported, null));
        }

        public event EventHandler<RequestActualFirmwareEventArgs> RequestActualFirmwareCompleted;

        /// <summary>Binds the device's microphone to holder (one of its cameras, or the device) from the next Save.</summary>
        internal void Link(INamedComponent holder, MicrophoneImpl microphone)
        {
            microphone.PendingLink = holder == this ? "" : Cameras.First(c => c.Name == holder.Name).Name;
        }

        /// <summary>Unbinds the device's microphone from holder, leaving it bound to the device, from the next Save.</summary>
        internal void Unlink(INamedComponent holder, MicrophoneImpl microphone)
        {
            if (microphone.PendingLink == holder.Name)
                microphone.PendingLink = "";
        }

        public string DisplayName { get; private set; }

        public DisplayId DisplayId { get; private set; }

        public string DisplayIdWithName
        {
            get { return DisplayId + DisplayId.SEPARATOR + DisplayName; }
        }

        public bool IsActivated
        {
            get { return Enabled; }
        }

        public bool Enabled { get; private set; }

        public string Vendor { get; private set; }

        public string Model { get; private set; }

        public string IPAddress { get; private set; }

        public event EventHandler IsActivatedChanged { add { } remove { } }

        public event EventHandler DisplayNameChanged;

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The equipment of an IP device: a video channel for each of its cameras (named as the camera), its
    /// microphones, wherever they are bound; it has no IO channels, speakers, PTZ units, storages or device nodes.
    /// </summary>
    internal class IpDeviceEquipment : IIpDeviceEquipment
    {
        private readonly IpDeviceImpl _device;
        private readonly EquipmentProvider<IGrabberChannel> _videoChannels;

        public IpDeviceEquipment(IpDeviceImpl device)
        {
            _device = device;
            List<IGrabberChannel> channels = device.Cameras.Select(c => (IGrabberChannel)new GrabberChannelImpl(c.Name)).ToList();
            _videoChannels = new EquipmentProvider<IGrabberChannel>(() => channels);
        }

        public ITypedContainer<IGrabberChannel> VideoChannels { get { return _videoChannels; } }
        IEnumerable<IGrabberChannel> IEquipmentHolder.VideoChannels { get { return _videoChannels; } }
        public IEnumerable<IMicrophone> Microphones { get { return _device.Microphones; } }
        public IEnumerable<IIoDeviceChannel> IoDeviceChannels { get { return new IIoDeviceChannel[0]; } }
        public IEnumerable<ISpeaker> Speakers { get { return new ISpeaker[0]; } }
        public IEnumerable<ITelemetry> PTZs { get { return new ITelemetry[0]; } }
        public IEnumerable<IEmbeddedStorage> EmbeddedStorages { get { return new IEmbeddedStorage[0]; } }
        public IEnumerable<IRay> Rays { get { return new IRay[0]; } }
        public IEnumerable<IRelay> Relays { get { return new IRelay[0]; } }
        public IEnumerable<IDeviceNode> DeviceNodes { get { return new IDeviceNode[0]; } }

        /// <summary>The device's pieces of one kind: its microphones for IMicrophone, none for the other kinds.</summary>
        public ITypedServiceProvider<T> GetProvider<T>() where T : INamedComponent
        {
            return new EquipmentProvider<T>(() => _device.Microphones.OfType<T>());
        }
    }

    /// <summary>
    /// The settings of an IP device: its display name and id, vendor and model; a new display name is the device's
    /// at once, and saving them commits the device's configuration.
    /// </summary>
    internal class IpDeviceSettings : Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.IPersistent
    {
        private readonly IpDeviceImpl _device;

        public IpDeviceSettings(IpDeviceImpl device)
        {
            _device = device;
        }

        public string DisplayName
        {
            get { return _device.DisplayName; }
            set { _device.Rename(value); }
        }

        public uint DisplayId
        {
            get { return uint.Parse(_device.DisplayId); }
        }

        public string Vendor
        {
            get { return _device.Vendor; }
        }

        public string Model
        {
            get { return _device.Model; }
        }

        public void Save()
        {
            _device.Save();
        }

        public void Load()
        {
        }

        [Browsable(false)]
        public bool IsModified
        {
            get { return _device.DisplayName != _device.SavedDisplayName || _device.Microphones.Any(m => m.PendingLink != m.Link); }
        }

        public event EventHandler IsModifiedChanged { add { } remove { } }
    }

    internal class IpDeviceConnectionInfo : IIpDeviceConnectionInfo
    {
        public IpDeviceConnectionInfo(string vendor, string model, string firmware)
        {
            Vendor = vendor;
            Model = model;
            Firmware = firmware;
        }

        public string Vendor { get; private set; }

        public string Model { get; private set; }

        public string Firmware { get; private set; }
    }
}
