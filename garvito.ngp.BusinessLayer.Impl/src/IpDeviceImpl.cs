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
using garvito.ru.InfraServer._New;
using omg.org.CosNaming;
using NameComponent = omg.org.CosNaming.NameComponent;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// The IP devices of a host: the configurations "DeviceIpint.&lt;n&gt;" of the host's configuration repository
    /// (hosts/&lt;node&gt;/ConfigManagement/Manager). Creating one commits a new configuration (its main part the
    /// device's parameters) and reads it back; deleting one commits its removal. CollectionChanged tells of each.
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
            SConfigPacket packet = Repository.GetConfigPart(name, 1);
            XElement main = XElement.Parse(Encoding.UTF8.GetString(packet.Main.Data));
            return new IpDeviceImpl(_host, uid(name), name, main);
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
            XElement main = new XElement("IpDevice",
                new XAttribute("DisplayName", created.DisplayName ?? ""),
                new XAttribute("Enabled", created.Enabled),
                new XAttribute("Vendor", parameters.Vendor ?? ""),
                new XAttribute("Model", parameters.Model ?? ""),
                new XAttribute("DriverName", parameters.DriverName ?? ""),
                new XAttribute("DriverVersion", parameters.DriverVersion ?? ""),
                new XAttribute("Firmware", parameters.Firmware ?? ""),
                new XAttribute("LANAddress", parameters.LANAddress ?? ""),
                new XAttribute("IPPort", parameters.IPPort));
            SConfigPacket packet = new SConfigPacket(new SPacketVersion("1"), name, 1,
                new SMainConfig("text/xml", "utf-8", Encoding.UTF8.GetBytes(main.ToString())), emptyMeta(), new SOffer[0], new SOffer[0]);
            Repository.Commit(new SChangeSet(new[] { packet }, new SConfigPacket[0], new SConfigPacket[0]), "create " + created.Uid);
            IIpDevice device = read(name);
            Items.Add(device);
            raise(CollectionChangeAction.Add, device);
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
            raise(CollectionChangeAction.Remove, t);
        }

        public void Dispose()
        {
        }

        private class CreationParameters : IComponentCreationParameters
        {
            public CreationParameters(string uid, string displayName)
            {
                Uid = uid;
                DisplayName = displayName;
                Enabled = true;
            }

            public Type Type
            {
                get { return typeof(IIpDevice); }
            }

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

    /// <summary>An IP device of a host, as its configuration tells it.</summary>
    internal class IpDeviceImpl : IIpDevice
    {
        public IpDeviceImpl(IHost host, string name, NameComponent[] configName, XElement main)
        {
            Host = host;
            Name = name;
            ConfigName = configName;
            DisplayName = (string)main.Attribute("DisplayName");
            Enabled = (bool)main.Attribute("Enabled");
            Vendor = (string)main.Attribute("Vendor");
            Model = (string)main.Attribute("Model");
            IPAddress = (string)main.Attribute("LANAddress");
        }

        public IHost Host { get; private set; }

        public string Name { get; private set; }

        /// <summary>The name of the device's configuration in the repository.</summary>
        internal NameComponent[] ConfigName { get; private set; }

        public string DisplayName { get; private set; }

        public DisplayId DisplayId
        {
            get { throw new NotSupportedException(); }
        }

        public string DisplayIdWithName
        {
            get { return DisplayName; }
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

        public event EventHandler DisplayNameChanged { add { } remove { } }

        public override string ToString()
        {
            return Name;
        }
    }
}
