/*
 * Adapts a configuration store reached over CORBA to two repository interfaces: NameComponent[]
 * CORBA names and ObjectName ids with serialized config objects. Store handles are resolved by
 * host through the naming service and cached per host in _peers. Writes (putConfig, createConfig,
 * RemoveConfig) build a change set of packets and commit it, retrying when the store throws
 * XCurrentStateChanged. Other failures come back as a Failure carrying a reason taken from the
 * exception. Reads ask for a packet by bit mask and unpack only the parts whose bits are set.
 * Configuration wrappers are cached by full name in _configurations under _lockThis.
 */
using System;
using System.Collections.Generic;
using System.IO;
using omg.org.CosNaming;
using garvito.ngp.Application;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using _New = garvito.ru.InfraServer._New;
using BlobIterator = garvito.ru.InfraServer.BlobIterator;
using Configuration = garvito.ru.InfraServer.Configuration;
using Failure = garvito.ru.InfraServer.Failure;
using OfferInfo = garvito.ru.InfraServer.OfferInfo;
using XCurrentStateChanged = garvito.ru.InfraServer._New.ConfigRepository_package.XCurrentStateChanged;


namespace GuiClient
{
    /// <summary>
    /// Bit 1 of a packet's Mask marks the main blob, 2 the meta config, 4 the offers and 8 the meta
    /// offers; makeConfigPacket sets these bits and the extract methods read them.
    /// </summary>
    public class ConfigRepoNew : IJunkRepositoryExpander, garvito.ru.InfraServer.ConfigRepository, Ch.Elca.Iiop.Idl.IIdlEntity
    {
        private readonly IContainer _container;
        private readonly IContainerTrans _containerTrans;

        private readonly object _lockThis = new object();
        /// <summary>
        /// Maps a host name to its store handle; the empty key is the default store that the
        /// constructors always register.
        /// </summary>
        readonly Dictionary<string, Robust<_New.ConfigRepository>> _peers = new Dictionary<string, Robust<_New.ConfigRepository>>();
        /// <summary>
        /// Cache of configuration wrappers keyed by the string form of the CORBA name; it is read
        /// and written only inside lock (_lockThis).
        /// </summary>
        readonly Dictionary<string, ConfigurationNew> _configurations = new Dictionary<string, ConfigurationNew>();

        /// <summary>
        /// Builds a readable reason for a Failure, preferring the text a CORBA user exception
        /// carries over the generic Message.
        /// </summary>
        private static string getReason(Exception e)
        {
            var gue = e as Ch.Elca.Iiop.AbstractUserException;
            if (null != gue)
            {
                var type = gue.GetType();
                // Reflection is used because each user exception type declares its own public
                // string field rather than sharing a base member.
                var reasonInfo = type.GetField("Reason", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                if (null == reasonInfo) // BUG: non-standard situtation which is handled manually
                    reasonInfo = type.GetField("sReason", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                // The field must also be a string; otherwise the code falls through to e.Message.
                if (null != reasonInfo && typeof (string) == reasonInfo.FieldType)
                    return reasonInfo.GetValue(gue) as string;
            }
            // Reached for any non-user exception and for user exceptions that have no usable
            // string reason field.
            return e.Message;
        }

        // -------------------------------------------------------------------
        // --- repository (new) stuff

        private static Robust<_New.ConfigRepository> MakeRepoFor(NamingContextExt namingContext, string host)
        {
            // The delegate resolves the manager each time the Robust wrapper invokes it; here it
            // is only stored, so building a handle does no network call.
            return new Robust<_New.ConfigRepository>(() =>
                                              {
                                                  // For host "srv1" the path is
                                                  // "hosts/srv1/ConfigManagement/Manager"; an empty
                                                  // host uses the root path
                                                  // "ConfigManagement/Manager".
                                                  var path = host.Length > 0
                                                                 ? string.Format("hosts/{0}/ConfigManagement/Manager",
                                                                                 host)
                                                                 : "ConfigManagement/Manager";
                                                  // The as-cast yields null when the resolved object
                                                  // is not a ConfigManager, and the delegate then
                                                  // returns a null repository.
                                                  var manager = namingContext.resolve_str(path) as ConfigManager;
                                                  _New.ConfigRepository rslt = null;
                                                  if (null != manager)
                                                      rslt = manager.ConfigRepository();
                                                  return rslt;
                                              });
        }

        /// <summary>
        /// Chooses the store handle for a name by its host part and creates and caches a handle on
        /// first use of a host.
        /// </summary>
        private Robust<_New.ConfigRepository> LookupRepoFor(NameComponent[] name)
        {
            var key = ObjectName.Parse(name);
            // Relative names and the objects of a role have no host part and always go to the
            // default repository registered under the empty key (a role's wrapper holds that role's
            // repository there).
            if (key.NameType == ENameType.ComponentRelative || key.NameType == ENameType.AccessPointRelative ||
                key.NameType == ENameType.NameTypeUser)
                return _peers[""];
            Robust<_New.ConfigRepository> peer;
            // Host handles are created lazily, so a host gets an entry in _peers the first time
            // one of its names is looked up.
            if (!_peers.TryGetValue(key.ObjectParent, out peer))
            {
                peer = MakeRepoFor(_container.RootNamingContext, key.ObjectParent);
                _peers[key.ObjectParent] = peer;
            }
            return peer;
        }

        // --- прочее

        public ConfigRepoNew(IContainer container, string host)
        {
            // Both constructors create a transient container that makeBlobIterator later uses to
            // host BlobIteratorImpl objects.
            _container = container;
            _containerTrans = _container.CreateContainer();

            var peer = MakeRepoFor(container.RootNamingContext, host);
            // With a non-empty host, the same handle is stored under both the host key and the
            // empty key, so lookups by that host name and by default share it.
            if (host.Length > 0)
                _peers[host] = peer;
            _peers[""] = peer;
        }

        public ConfigRepoNew(IContainer container, _New.ConfigRepository repo)
        {
            _container = container;
            _containerTrans = _container.CreateContainer();

            // The given repository object is wrapped as it is, so every call through this peer
            // reaches that same object and no naming lookup takes place.
            _peers[""] = new Robust<_New.ConfigRepository>(() => repo);
        }

        // --- private wrappers ----

        private void putConfig(
            NameComponent[] name,
            BlobIterator configIterator,
            MetaConfig? metaConfig,
            IEnumerable<OfferInfo> offers,
            IEnumerable<OfferInfo> metaOffers)
        {
            // Packet contents are fixed before the loop, so a retry after XCurrentStateChanged
            // commits the same data again.
            var diff = makeConfigPacket(name, configIterator, metaConfig, offers, metaOffers);
            Robust<_New.ConfigRepository> theRepo;

            // When another client commits first the store throws XCurrentStateChanged and the whole
            // step is retried. The packet is built once, outside the loop.
            while (true) // for XCurrentStateChanged
                try
                {
                    // The lookup sits inside the loop so each attempt goes through the peer table
                    // again.
                    theRepo = LookupRepoFor(name);
                    theRepo.ExecuteMethod(delegate(_New.ConfigRepository repo)
                                          {
                                              var cs = default(SChangeSet);
                                              // putConfig only updates or deletes existing
                                              // configurations, so the Created list is always
                                              // empty.
                                              cs.Created = new SConfigPacket[0]; // создаваться нечему
                                              if (metaConfig != null)
                                              {
                                                  // A deleted (ST_DELETED) startup type sends the packet as a
                                                  // removal rather than a modification.
                                                  if (metaConfig.Value.eStartupType == StartupType.ST_DELETED)
                                                  {
                                                      cs.Modified = new SConfigPacket[0];
                                                      cs.Removed = new[] {diff};
                                                  }
                                                  else
                                                  {
                                                      cs.Modified = new[] {diff};
                                                      cs.Removed = new SConfigPacket[0];
                                                  }
                                              }
                                              // Empty string is passed as Commit's second argument
                                              // on every commit in this class.
                                              repo.Commit(cs, string.Empty);
                                              // The iterator is destroyed and cleared after a
                                              // successful commit so that the failure path below
                                              // does not destroy it again.
                                              if (configIterator != null)
                                              {
                                                  configIterator.Destroy();
                                                  configIterator = null;
                                              }
                                          }, e => { throw e; });
                    break;
                }
                catch (XCurrentStateChanged)
                {
                    // Retries without delay or limit until the commit succeeds or fails with a
                    // different exception.
                    continue;
                }
                catch (Exception e)
                {
                    // On failure the iterator is still released before the exception is turned
                    // into a Failure.
                    if (configIterator != null)
                    {
                        configIterator.Destroy();
                        configIterator = null;
                    }
                    // Every other exception is logged and rethrown as a Failure whose sReason
                    // comes from getReason.
                    var failure = new Failure {sReason = getReason(e)};
                    Utils.Log(e, "putConfig({0}, ...) caught exception. Reason = '{1}'", ObjectName.Parse(name),
                              failure.sReason);
                    throw failure;
                }
        }

        private void createConfig(
            NameComponent[] name,
            BlobIterator configIterator,
            MetaConfig? metaConfig,
            IEnumerable<OfferInfo> offers,
            IEnumerable<OfferInfo> metaOffers)
        {
            // Same retry structure as putConfig, except that the packet is sent in the Created
            // list.
            var diff = makeConfigPacket(name, configIterator, metaConfig, offers, metaOffers);
            Robust<_New.ConfigRepository> theRepo;
            while (true) // for XCurrentStateChanged
                try
                {
                    theRepo = LookupRepoFor(name);
                    theRepo.ExecuteMethod(delegate(_New.ConfigRepository repo)
                                          {
                                              SChangeSet cs;
                                              cs.Created = new[] {diff}; // создаётся!!!
                                              cs.Modified = new SConfigPacket[0];
                                              cs.Removed = new SConfigPacket[0];
                                              repo.Commit(cs, string.Empty);
                                              if (configIterator != null)
                                              {
                                                  configIterator.Destroy();
                                                  configIterator = null;
                                              }
                                          }, e => { throw e; });
                    // After the commit succeeds, a wrapper for the new configuration is cached,
                    // unless GetConfig already added one under that name.
                    var fullName = CorbaHelpers.CosNameToString(name);
                    lock (_lockThis)
                    {
                        if (!_configurations.ContainsKey(fullName))
                            _configurations.Add(fullName, new ConfigurationNew(name, theRepo));
                    }
                    break;
                }
                catch (XCurrentStateChanged)
                {
                    continue;
                }
                catch (omg.org.CORBA.TRANSIENT e)
                {
                    // TRANSIENT errors are rethrown unchanged rather than wrapped in a Failure, so
                    // callers can tell a temporary connection problem from a store rejection.
                    throw e;
                }
                catch (Exception e)
                {
                    var failure = new Failure {sReason = getReason(e)};
                    Utils.Log(e, "createConfig({0}, ...) caught exception. Reason = '{1}'", ObjectName.Parse(name),
                              failure.sReason);
                    throw failure;
                }
        }

        // --- прочее

        public void CreateConfig(
            NameComponent[] name,
            BlobIterator itr,
            MetaConfig meta,
            OfferInfo[] offers)
        {
            // The array-based entry point never supplies meta offers, so bit 8 stays clear in the
            // packet.
            createConfig(name, itr, meta, offers, null);
        }

        /// <summary>
        /// Returns a cached wrapper or creates one bound to the store for the name's host; no store
        /// call is made here.
        /// </summary>
        public Configuration GetConfig(NameComponent[] cosName)
        {
            var fullName = CorbaHelpers.CosNameToString(cosName);
            ConfigurationNew rv;
            lock (_lockThis)
            {
                // The check and the insert run under one lock, so concurrent callers for the same
                // name get the same wrapper.
                if (_configurations.ContainsKey(fullName))
                    rv = _configurations[fullName];
                else
                {
                    rv = new ConfigurationNew(cosName, LookupRepoFor(cosName));
                    _configurations.Add(fullName, rv);
                }
            }
            return rv;
        }

        private NameComponent[][] GetConfigNames(Robust<_New.ConfigRepository> repository)
        {
            // Starts as an empty array, so if the store call fails and only the error is logged,
            // the method returns no names.
            var names = new NameComponent[0][];
            repository.ExecuteMethod(
                repo => { names = repo.GetAllNames(); },
                e => Utils.Log("Could not obtain all config names, an error occurred: {0}", e.Message));

            var list = new List<NameComponent[]>();
            foreach (var name in names)
            {
                var ob = ObjectName.Parse(name);
                // Names whose parsed ObjectType is empty are dropped; only entries with a type
                // count as configurations.
                if (string.Empty != ob.ObjectType)
                    list.Add(name);
            }
            return list.ToArray();
        }


        public NameComponent[][] GetConfigNames()
        {
            // Only lists names from the default store, not from other hosts cached in _peers.
            return GetConfigNames(_peers[""]);
        }

        public NameComponent[][] GetConfigNamesForHost(string remoteHostName)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public string GetGlobalName(string serviceType, string objectId)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public void RemoveConfig(NameComponent[] name)
        {
            Robust<_New.ConfigRepository> theRepo;
            while (true) // for XCurrentStateChanged
                try
                {
                    theRepo = LookupRepoFor(name);
                    theRepo.ExecuteMethod(delegate(_New.ConfigRepository repo)
                                          {
                                              // A removal packet carries only the service name and
                                              // no content.
                                              var diff = ConfigPacket.Empty();
                                              diff.ServiceName = name;
                                              SChangeSet cs;
                                              cs.Created = new SConfigPacket[0]; // создаваться нечему
                                              cs.Modified = new SConfigPacket[0]; // модифицироваться нечему
                                              cs.Removed = new[] {diff};
                                              repo.Commit(cs, string.Empty);
                                          }, e => { throw e; });
                    // The cached wrapper is evicted only after the commit succeeds; a later
                    // GetConfig then builds a fresh one.
                    lock (_lockThis)
                    {
                        var fullName = CorbaHelpers.CosNameToString(name);
                        _configurations.Remove(fullName);
                    }
                    break;
                }
                catch (XCurrentStateChanged)
                {
                    continue;
                }
                catch (Exception e)
                {
                    var failure = new Failure {sReason = getReason(e)};
                    Utils.Log(e, "RemoveConfig({0}, ...) caught exception. Reason = '{1}'", ObjectName.Parse(name),
                              failure.sReason);
                    throw failure;
                }
        }

        public string SuggestObjectId(string objectType)
        {
            // Object ids are always suggested by the default store.
            var configRepo = _peers[string.Empty];
            var rslt = string.Empty;
            configRepo.ExecuteMethod(repo => { rslt = repo.SuggestObjectId(objectType); }, e => { throw e; });
            return rslt;
        }

        public _New.ConfigRepository GetNewConfigRepo()
        {
            var configRepo = _peers[string.Empty];
            _New.ConfigRepository rslt = null;
            // Hands out the store object that the default Robust wrapper supplies, for callers
            // that need the raw interface.
            configRepo.ExecuteMethod(repo => { rslt = repo; }, e => { throw e; });
            return rslt;
        }

        // --- ConfigRepository interface implementation

        public void CreateConfig(ObjectName id, BoostConfig config, MetaConfig metaConfig, IEnumerable<OfferInfo> offers,
                                 IEnumerable<OfferInfo> metaOffers)
        {
            // ArgumentException is thrown here instead of ArgumentNullException, and config is
            // required, unlike in SetConfig.
            if (id == null) throw new ArgumentException(@"id can not be null.", "id");
            if (config == null) throw new ArgumentException(@"config can not be null.", "config");

            // The access point is replaced with an empty string before the id is converted to a
            // CORBA name.
            createConfig(id.ReplaceAccessPoint(string.Empty).ToCosName(), makeBlobIterator(config), metaConfig, offers,
                         metaOffers);
        }

        public void SetConfig(
            ObjectName id,
            BoostConfig config,
            MetaConfig? metaConfig,
            IEnumerable<OfferInfo> offers,
            IEnumerable<OfferInfo> metaOffers)
        {
            if (id == null) throw new ArgumentException(@"id can not be null.", "id");
            // A null config means the main blob is left out of the packet (bit 1 clear), so only
            // the other parts are written.
            var iter = config != null ? makeBlobIterator(config) : null;
            putConfig(id.ReplaceAccessPoint(string.Empty).ToCosName(), iter, metaConfig, offers, metaOffers);
        }

        public void GetConfig(
            ObjectName id,
            Type configType,
            out BoostConfig config,
            out MetaConfig metaconfig,
            out IEnumerable<OfferInfo> offers,
            out IEnumerable<OfferInfo> metaOffers)
        {
            if (id == null) throw new ArgumentException(@"id can not be null.", "id");
            if (configType == null) throw new ArgumentException(@"configType can not be null.", "configType");

            BlobIterator itr = null;
            MetaConfig? metaconfigNullable;
            // Mask 15 sets bits 1, 2, 4 and 8, requesting the main blob, meta config, offers and
            // meta offers together.
            getConfig(id.ReplaceAccessPoint(string.Empty).ToCosName(),
                      15, out itr,
                      out metaconfigNullable, out offers, out metaOffers);
            metaconfig = metaconfigNullable.Value;

            if (itr != null)
            {
                long length = 0;
                string mimeType, charSet;
                // Only the length from GetInfo is used; the whole content is read in one
                // GetContent call from offset 0.
                itr.GetInfo(out length, out mimeType, out charSet);
                // Deserialization needs the concrete configType because the blob does not pick the
                // type here.
                using (var stream = new MemoryStream(itr.GetContent(0, length)))
                    config = (BoostConfig)BoostConfig.Deserialize(stream, configType);

                if (itr != null)
                {
                    itr.Destroy();
                    itr = null;
                }
            }
            else
                config = null;
        }

        public void DeleteConfig(ObjectName id)
        {
            if (id == null) throw new ArgumentException(@"id can not be null.", "id");

            RemoveConfig(id.ReplaceAccessPoint(string.Empty).ToCosName());
        }

        public IEnumerable<OfferInfo> GetConfigMetaOffers(NameComponent[] name)
        {
            // Meta offers are always read from the default store, whatever host the name has.
            var theRepo = _peers[string.Empty];
            SConfigPacket configPacket;
            try
            {
                // Mask 8 requests only the meta offers part.
                configPacket = getConfigPart(name, theRepo, 8);
            }
            catch (Failure)
            {
                // Failure means the configuration could not be read; callers get null, which is
                // the same value returned when the packet has no meta offers.
                return null;
            }
            return extractMetaOffers(configPacket);
        }

        private BlobIterator makeBlobIterator(BoostConfig data)
        {
            // Serializes the config into memory and wraps the bytes as a blob iterator hosted in
            // the transient container, labelled text/xml in utf-8.
            using (var stream = new MemoryStream())
            {
                data.Serialize(stream);
                // MemoryStream.ToArray still returns the buffered bytes after Close, so closing
                // first is harmless.
                stream.Close();
                var dataArray = stream.ToArray();
                return new BlobIteratorImpl(_containerTrans, dataArray, "text/xml", "utf-8");
            }
        }

        private static SConfigPacket makeConfigPacket(
            NameComponent[] name,
            BlobIterator configIterator,
            MetaConfig? metaConfig,
            IEnumerable<OfferInfo> offers,
            IEnumerable<OfferInfo> metaOffers)
        {
            // Builds the packet for every write and sets one Mask bit for each part supplied; a
            // part left null is omitted.
            if (null == name)
                throw new ArgumentException(@"name can not be null.", "name");
            var packet = ConfigPacket.Empty();
            packet.ServiceName = name;
            // For example, a config blob with a meta config and no offers gives Mask 1 | 2 = 3.
            packet.Mask = 0;
            if (null != configIterator)
            {
                packet.Mask |= 1;
                packet.Main = ConfigPacket.ToMain(configIterator);
            }
            if (metaConfig.HasValue)
            {
                packet.Mask |= 2;
                Converter.Convert(metaConfig.Value, ref packet.Meta);
            }
            if (offers != null)
            {
                packet.Mask |= 4;
                Converter.Convert(offers, ref packet.Offers);
            }
            if (metaOffers != null)
            {
                packet.Mask |= 8;
                Converter.Convert(metaOffers, ref packet.MetaOffers);
            }

            return packet;
        }

        private void getConfig(NameComponent[] name, int mask, out BlobIterator configIterator, out MetaConfig? metaConfig, out IEnumerable<OfferInfo> offers, out IEnumerable<OfferInfo> metaOffers)
        {
            var repo = LookupRepoFor(name);
            var packet = getConfigPart(name, repo, mask);
            configIterator = extractMainConfig(packet);
            metaConfig = extractMetaConfig(packet);
            offers = extractOffers(packet);
            metaOffers = extractMetaOffers(packet);
        }

        private BlobIterator extractMainConfig(SConfigPacket packet)
            {
                // Each extract method is the reverse of makeConfigPacket and returns null when its
                // Mask bit is clear, even if the store filled the field.
                var config = (packet.Mask & 1) != 0 ? ConfigPacket.ToBlobIterator(packet.Main) : null;
                return config;
            }

            private MetaConfig? extractMetaConfig(SConfigPacket packet)
            {
                // A MetaConfig is filled only when bit 2 is set; otherwise the caller gets no
                // value.
                MetaConfig? metaConfig = null;
                if ((packet.Mask & 2) != 0)
                {
                    var mc = new MetaConfig();
                    Converter.Convert(packet.Meta, ref mc);
                    metaConfig = mc;
                }
                return metaConfig;
            }

            private IEnumerable<OfferInfo> extractOffers(SConfigPacket packet)
            {
                IEnumerable<OfferInfo> offers = null;
                // Converted offers come back as an array typed as IEnumerable.
                if ((packet.Mask & 4) != 0)
                {
                    OfferInfo[] _offers = null;
                    Converter.Convert(packet.Offers, ref _offers);
                    offers = _offers;
                }
                return offers;
            }

            private IEnumerable<OfferInfo> extractMetaOffers(SConfigPacket packet)
            {
                IEnumerable<OfferInfo> metaOffers = null;
                if ((packet.Mask & 8) != 0)
                {
                    OfferInfo[] _mo = null;
                    Converter.Convert(packet.MetaOffers, ref _mo);
                    metaOffers = _mo;
                }
                return metaOffers;
            }


            /// <summary>
            /// Asks the store for only the parts selected by mask and returns the resulting packet.
            /// </summary>
            private SConfigPacket getConfigPart(NameComponent[] name, Robust<_New.ConfigRepository> theRepo, int mask)
            {
                var packet = new SConfigPacket();
                
                // This overload takes the call, a handler for its result and an error handler;
                // packet stays the default value unless the result handler runs.
                theRepo.ExecuteMethod(
                    repo => repo.GetConfigPart(name, mask),
                    configPacket => { packet = configPacket; },
                    e =>
                    {
                        // Errors are logged and converted to Failure, the exception that
                        // GetConfigMetaOffers catches.
                        var failure = new Failure {sReason = getReason(e)};
                        Utils.Log(e, "getConfigPart({0}, ...) caught exception. Reason = '{1}'",
                                  ObjectName.Parse(name), failure.sReason);
                        throw failure;
                    });

                return packet;
            }
        }
    }
