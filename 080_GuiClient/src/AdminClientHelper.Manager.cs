using System;
using System.Collections.Generic;
using ConfiguratorInterface;
using garvito.ngp.Application;
using garvito.ngp.Common;
using garvito.ngp.Component;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.DictionaryBase_package;
using omg.org.CosNaming;
using omg.org.CosTrading;
using OldConfigRepository = garvito.ru.InfraServer.ConfigRepository;

namespace GuiClient
{
    /// <summary>
    /// The helper as ManagerImpl uses it: connected to the server at host:port, with the server's GUI, shared
    /// database, domain, dictionary, execution and configuration managers, and the object lookups built on them.
    /// </summary>
    public partial class AdminClientHelper
    {
        private readonly ClientEnvironment _environment;
        private Robust<SharedDatabaseManager> _sharedDbManager;
        private Robust<GuiManagerNew> _guiManager;
        private Robust<Domain> _domain;
        private Robust<Dictionary> _dictionary;
        private Robust<ExecutionManager> _execManager;
        private Robust<ConfigManager> _configManager;
        private readonly Dictionary<string, OldConfigRepository> _hostRepositories = new Dictionary<string, OldConfigRepository>();
        private readonly HashSet<string> _connectedHosts = new HashSet<string>();

        /// <summary>
        /// Raised the first time the packages of a host are read, so that its pictures can be collected.
        /// </summary>
        internal event HostEventHandler HostConnected;

        /// <summary>
        /// Connects to the naming service at host:port; the server's own host agent (HostAgent/HostAgent) gives the
        /// node and host names.
        /// </summary>
        public AdminClientHelper(string host, int port, ClientEnvironment env)
            : this(CorbaUtils.InitCorbaClient(host, port), port, env)
        {
        }

        private AdminClientHelper(IContainer rootContainer, int port, ClientEnvironment env)
            : this(rootContainer, new SingleCommitTransaction(rootContainer), null,
                   new Robust<HostAgent>(() => rootContainer.FindExternalObject("HostAgent/HostAgent") as HostAgent))
        {
            _environment = env;
            Port = port;
            _sharedDbManager = new Robust<SharedDatabaseManager>(() => ResolveObject("SharedDatabaseManagement/Manager") as SharedDatabaseManager);
            _guiManager = new Robust<GuiManagerNew>(() => new GuiManagerNew(_rootContainer));
            _domain = new Robust<Domain>(() =>
            {
                Domain result = null;
                _hostAgent.ExecuteMethod(agent => { result = agent.GetDomain(); });
                return result;
            });
            _dictionary = new Robust<Dictionary>(() => ResolveObject("ExecutionManager/Dictionary") as Dictionary);
            _execManager = new Robust<ExecutionManager>(() => ResolveObject("ExecutionManager/ExecutionManager") as ExecutionManager);
            _configManager = new Robust<ConfigManager>(() => ResolveObject("ConfigManagement/Manager") as ConfigManager);
        }

        public int Port { get; private set; }

        /// <summary>Язык, на котором словарь отдаёт имена</summary>
        public string LocalLanguage
        {
            get { return _environment.Language; }
        }

        public Robust<SharedDatabaseManager> SharedDbManager { get { return _sharedDbManager; } }
        public Robust<GuiManagerNew> GuiManager { get { return _guiManager; } }
        public Robust<Domain> Domain { get { return _domain; } }
        public Robust<Dictionary> Dictionary { get { return _dictionary; } }
        public Robust<ExecutionManager> ExecManager { get { return _execManager; } }
        public Robust<ConfigManager> ConfigManager { get { return _configManager; } }
        public Robust<HostAgent> HostAgent { get { return _hostAgent; } }

        /// <summary>Пакеты, установленные на хосте</summary>
        public PackageInfo[] GetPackagesForHost(string host)
        {
            PackageInfo[] result = new PackageInfo[0];
            _dictionary.ExecuteMethod(dictionary => { result = dictionary.GetPackagesForHost(host, LocalLanguage); }, e => { throw e; });
            bool first;
            lock (_connectedHosts)
                first = _connectedHosts.Add(host);
            if (first && HostConnected != null)
                HostConnected(this, new HostEventArgs(host));
            return result;
        }

        /// <summary>Понятное имя типа объекта</summary>
        public string GetHumanReadableName(ObjectName objectName)
        {
            return FindFriendlyName(objectName.ObjectType, objectName.ObjectParent);
        }

        /// <summary>
        /// Понятное имя типа объекта из словаря; the type itself when the dictionary does not know it.
        /// </summary>
        public string FindFriendlyName(string objectType, string host)
        {
            string result = objectType;
            _dictionary.ExecuteMethod(dictionary => { result = dictionary.GetHumanReadableName(objectType, LocalLanguage); },
                e => Utils.Log(e));
            return result;
        }

        /// <summary>
        /// The friendly name of the object: the long format kept in its configuration (which names the owner)
        /// when includeOwner is set, else the short one, expanded by FriendlyNameFormatter; the default formats
        /// where the configuration has none or cannot be read.
        /// </summary>
        public string GetFriendlyName(string uid, bool includeOwner)
        {
            ObjectName objectName = ObjectName.Parse(uid);
            string shortFormat = string.Empty;
            string longFormat = string.Empty;
            try
            {
                RevisionInfo revision;
                MetaConfig meta = GetConfig(uid).GetMetaConfig(out revision);
                shortFormat = meta.name.ShortForm;
                longFormat = meta.name.LongForm;
            }
            catch (Exception e)
            {
                Utils.Log(e);
            }
            FriendlyNameFormatter formatter = new FriendlyNameFormatter();
            formatter.HostName = HostName;
            _domain.ExecuteMethod(domain => { formatter.DomainName = domain.GetName(); }, e => Utils.Log(e));
            formatter.ObjectParent = objectName.ObjectParent;
            formatter.ObjectType = objectName.ObjectType;
            formatter.ObjectId = objectName.ObjectId;
            formatter.AccessPointId = "[can't use]";
            formatter.ObjectHumanReadableName = GetHumanReadableName(objectName);
            formatter.ShortFriendlyName = formatter.Format(string.IsNullOrEmpty(shortFormat) ? formatter.GetDefault(true) : shortFormat);
            if (!includeOwner)
                return formatter.ShortFriendlyName;
            return formatter.Format(string.IsNullOrEmpty(longFormat) ? formatter.GetDefault(false) : longFormat);
        }

        /// <summary>
        /// The repository that keeps the object's configuration: its host's, or its role's for an object of a
        /// role.
        /// </summary>
        public OldConfigRepository GetConfigRepository(string uid)
        {
            ObjectName objectName = ObjectName.Parse(uid);
            if (objectName.NameType == ENameType.NameTypeRole || objectName.NameType == ENameType.NameTypeUser)
            {
                OldConfigRepository result = null;
                _guiManager.ExecuteMethod(manager => { result = manager.GetConfigRepository(objectName.ObjectParent); }, e => { throw e; });
                return result;
            }
            lock (_hostRepositories)
            {
                OldConfigRepository repository;
                if (!_hostRepositories.TryGetValue(objectName.ObjectParent, out repository))
                {
                    repository = new ConfigRepoNew(_rootContainer, objectName.ObjectParent);
                    _hostRepositories.Add(objectName.ObjectParent, repository);
                }
                return repository;
            }
        }

        public Robust<OldConfigRepository> GetConfigRepositoryByHost(string host)
        {
            return new Robust<OldConfigRepository>(() => GetConfigRepository(new ObjectName(ENameType.NameTypeHost, string.Empty, host).ToString()));
        }

        /// <summary>Конфигурация объекта</summary>
        public Configuration GetConfig(string uid)
        {
            return GetConfigRepository(uid).GetConfig(ObjectName.Parse(uid).ToCosName());
        }

        /// <summary>Найти объекты по типу и условию: the objects whose offers (access_point) the trader gives</summary>
        public IObjectInfo[] FindObjects(string type, string condition)
        {
            List<IObjectInfo> result = new List<IObjectInfo>();
            foreach (Offer offer in FindOffers(type, condition))
            {
                string uid = Trading.GetPropertyValue(offer, "access_point", false) as string;
                if (string.IsNullOrEmpty(uid))
                    continue;
                result.Add(new ObjectInfo(GetFriendlyName(uid, true), uid, ObjectName.Parse(uid).ObjectType, type, _trading));
            }
            return result.ToArray();
        }

        /// <summary>Найти объекты по типу и условию (an empty condition takes every offer of the type)</summary>
        public Offer[] FindOffers(string type, string condition)
        {
            return _trading.FindOffers(type, condition ?? string.Empty, true);
        }

        /// <summary>The named properties (all when properties is null) of each offer of the type that meets the condition</summary>
        public IDictionary<string, object>[] FindObjectsProperties(string type, string condition, string[] properties)
        {
            List<IDictionary<string, object>> result = new List<IDictionary<string, object>>();
            foreach (Offer offer in FindOffers(type, condition))
            {
                Dictionary<string, object> all = Trading.ExtractProperties(offer);
                if (properties == null)
                {
                    result.Add(all);
                    continue;
                }
                Dictionary<string, object> selected = new Dictionary<string, object>();
                foreach (string property in properties)
                {
                    object value;
                    if (all.TryGetValue(property, out value))
                        selected[property] = value;
                }
                result.Add(selected);
            }
            return result.ToArray();
        }

        public T GetOffer<T>(string uid) where T : OfferBase, new()
        {
            return ObjectInfo.offer<T>(_trading, uid);
        }

        /// <summary>
        /// A tag is an offer kept with the object's configuration (a meta offer): the one of T's offer type, or a
        /// new T when the object has none.
        /// </summary>
        public T GetTag<T>(string uid) where T : OfferBase, new()
        {
            string offerType = OfferTypeName(typeof(T));
            foreach (OfferInfo tag in GetTags(uid))
            {
                if (tag.offerInterface == offerType)
                    return ObjectInfo.offer<T>(tag.props, uid, string.Empty) ?? new T();
            }
            return new T();
        }

        public void SetTag(string uid, OfferBase tag)
        {
            string offerType = OfferTypeName(tag.GetType());
            List<OfferInfo> tags = GetTags(uid).FindAll(t => t.offerInterface != offerType);
            tags.Add(OfferBase.ConvertToOfferInfo(tag, uid));
            PutTags(uid, tags);
        }

        public void RemoveTag<T>(string uid) where T : OfferBase, new()
        {
            string offerType = OfferTypeName(typeof(T));
            PutTags(uid, GetTags(uid).FindAll(t => t.offerInterface != offerType));
        }

        private List<OfferInfo> GetTags(string uid)
        {
            IEnumerable<OfferInfo> tags = ((ConfigRepoNew)GetConfigRepository(uid)).GetConfigMetaOffers(ObjectName.Parse(uid).ToCosName());
            return tags == null ? new List<OfferInfo>() : new List<OfferInfo>(tags);
        }

        private void PutTags(string uid, List<OfferInfo> tags)
        {
            ((ConfigRepoNew)GetConfigRepository(uid)).SetConfig(ObjectName.Parse(uid), null, null, null, tags);
        }

        private static string OfferTypeName(Type type)
        {
            object[] attributes = type.GetCustomAttributes(typeof(OfferAttribute), false);
            if (attributes.Length == 0 || ((OfferAttribute)attributes[0]).Name == "")
                return type.Name;
            return ((OfferAttribute)attributes[0]).Name;
        }
    }
}
