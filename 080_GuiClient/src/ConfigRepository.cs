/*
 * Puts a caching, transaction-aware layer in front of a remote configuration repository.
 * WrappedConfigRepository forwards its read, revision and tag calls to the inner repository and
 * leaves GetConfig, Commit and CommitAsync to subclasses. LocalRepositoryProxy answers GetConfig
 * first from the transaction's pending changes for its node, then from a per-node
 * BatchRepositoryLoader, then from the inner repository. It hands commits to the transaction when
 * the transaction accepts them. BatchRepositoryLoader lists all names once, then fetches packets
 * in batches of up to 1000, each led by the one requested, and keeps them keyed by
 * ObjectTypeDotId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfiguratorInterface;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using ConfigRepository = garvito.ru.InfraServer._New.ConfigRepository;
using omg.org.CosNaming;


namespace GuiClient
{
    public abstract class WrappedConfigRepository : ConfigRepository
    {
        protected readonly ConfigRepository _repository;
        protected readonly IConfiguartionTransaction _transaction;
        protected readonly IBatchLoader _bacthLoader;

        public abstract SConfigPacket GetConfig(NameComponent[] serviceName);

        public abstract SCommitResult Commit(SChangeSet changeset, string comment);

        public abstract string CommitAsync(SChangeSet changeset, string comment);

        public  WrappedConfigRepository(ConfigRepository repository, IConfiguartionTransaction transaction, IBatchLoader batchLoader)
        {
            _repository = repository;
            _transaction = transaction;
            _bacthLoader = batchLoader;
            // The fields are set before this check, but a null transaction still fails
            // construction with NullReferenceException, so subclasses can rely on _transaction.
            if (transaction == null)
            {
                throw new NullReferenceException("Transaction should not be empty");
            }
        }

        public SRevisionInfo[] GetRevisionInfo(SIdSet from, SIdSet to)
        {
            return _repository.GetRevisionInfo(from, to);
        }

        public NameComponent[][] GetAllNames()
        {
            return _repository.GetAllNames();
        }

        public SConfigPacket[] GetAllConfig()
        {
            return _repository.GetAllConfig();
        }

        public SConfigPacket[] GetTypedConfig(string objectType)
        {
            return _repository.GetTypedConfig(objectType);
        }

        public string SuggestObjectId(string objectType)
        {
            return _repository.SuggestObjectId(objectType);
        }

        public STagRevisionPair[] GetTags()
        {
            return _repository.GetTags();
        }

        public void Tag(string name, SIdSet revision, bool replace)
        {
            _repository.Tag(name, revision, replace);
        }

        public void RemoveTag(string name)
        {
            _repository.RemoveTag(name);
        }

        public void Update(SIdSet revision)
        {
            _repository.Update(revision);
        }

        public void Revert(SIdSet revision, string name)
        {
            _repository.Revert(revision, name);
        }

        public SIdSet Head { get { return _repository.Head; } }
        public SIdSet Tail { get { return _repository.Tail; } }
        public SIdSet Current { get { return _repository.Current; } }

        /// <summary>
        /// Virtual so LocalRepositoryProxy can serve it from its batch cache.
        /// </summary>
        public virtual SConfigPacket GetConfigPart(NameComponent[] serviceName, int mask)
        {
            return _repository.GetConfigPart(serviceName, mask);
        }

        public SConfigPacket[] GetSeveralConfigParts(NameComponent[][] servicesNames, int mask)
        {
            return _repository.GetSeveralConfigParts(servicesNames,mask);
        }

        public SConfigPacket[] GetSeveralConfigs(NameComponent[][] servicesNames)
        {
            return _repository.GetSeveralConfigs(servicesNames);
        }

        public SConfigPacket[] GetChangedConfig(SConfigPacketInfo[] packetinfo, int mask)
        {
            return _repository.GetChangedConfig(packetinfo, mask);
        }

        public Boolean IsEmpty()
        {
            return _repository.IsEmpty();
        }

        /// <summary>
        /// Always reports ECAS_Success, with no call to the inner repository, whatever the commit id.
        /// </summary>
        public ECommitAsyncState CommitAsyncIsFinished(string commitId)
        {
            return ECommitAsyncState.ECAS_Success;
        }
    }

    class BatchRepositoryLoader : IDisposable
    {
        /// <summary>
        /// Caps how many names one GetSeveralConfigParts call asks for.
        /// </summary>
        private const int MAX_COUNT_CONFIGS_FOR_ONE_LOAD = 1000;

        private readonly ConfigRepository _repository;
        private readonly object _lockThis;
        private readonly string _host;
        /// <summary>
        /// Cached packets keyed by ObjectTypeDotId; entries are never removed.
        /// </summary>
        private readonly Dictionary<string, SConfigPacket> _packets;
        /// <summary>
        /// Null until the first TryGetConfig; after that it holds the keys not yet cached.
        /// </summary>
        private IList<string> _notLoadedServiceConfigs;

        public BatchRepositoryLoader(ConfigRepository repository, string host)
        {
            _lockThis = new object();
            _repository = repository;
            _host = host;
            _packets = new Dictionary<string, SConfigPacket>();
        }

        public bool TryGetConfig(NameComponent[] serviceName, out SConfigPacket packet)
        {
            packet = new SConfigPacket();

            var objectName = ObjectName.Parse(serviceName).ToString();
            var serviceKey = getPacketNameString(serviceName);

            // The lock covers initialisation, lookup and loading, so concurrent callers never
            // touch the dictionary or list at the same time and only one caller loads a batch at a
            // time.
            lock (_lockThis)
            {
                // The name list is fetched at most once; if that fetch fails, the list stays empty
                // and is not retried, and each later batch holds only the requested name.
                if (_notLoadedServiceConfigs == null)
                {
                    _notLoadedServiceConfigs = initNotLoadedServiceConfigs();
                }

                if (_packets.TryGetValue(serviceKey, out packet))
                {
                    return true;
                }

                var namesForPartLoad = getNamesForPartLoad(serviceKey);
                if (loadConfigs(namesForPartLoad))
                {
                    Log.Debug("Load configs successfull. Not loaded packets count <{0}>.", _notLoadedServiceConfigs.Count);
                    // A successful load may still lack the requested key; then false is returned
                    // here without the warning below.
                    return _packets.TryGetValue(serviceKey, out packet);
                }
            }

            // Reached only when loadConfigs cached nothing.
            Log.Warn("Can't load packet<{0}> for serviceName<{1}>", serviceKey, serviceName);

            return false;
        }

        public void Dispose()
        {
            // it should be empty
        }

        private IEnumerable<NameComponent[]> getNamesForPartLoad(string includePacketName)
        {
            // The requested key goes first so it is always inside the batch; for example, with
            // 2500 uncached names it is joined by the next 999 of them.
            var includeNameAsArray = new[] {includePacketName};
            // ToList fixes the batch before loadConfigs removes loaded keys from the list it was
            // drawn from.
            return includeNameAsArray
                .Concat(_notLoadedServiceConfigs.Except(includeNameAsArray))
                .Take(MAX_COUNT_CONFIGS_FOR_ONE_LOAD)
                .Select(name => ObjectName.Parse(name).ToCosName())
                .ToList();
        }


        private IList<string> initNotLoadedServiceConfigs()
        {
            var notLoadedPackets = new List<string>();
            try
            {
                var allNames = _repository.GetAllNames();
                // Names are kept as ObjectTypeDotId strings and parsed back to names for each
                // batch.
                notLoadedPackets.AddRange(allNames.Select(getPacketNameString));

                Log.Debug("Received <{0}> names components", allNames.Count());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't get all names from repository for node: {0}.", _host);
            }
            return notLoadedPackets;
        }

        private bool loadConfigs(IEnumerable<NameComponent[]> servicesNames)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            var timesPacketsReceived = 0;

            try
            {
                // Mask 11 is MABIT_MAIN|MABIT_META|MABIT_META_OFFERS (1+2+8), so the offers part
                // is not requested.
                var configs = _repository.GetSeveralConfigParts( servicesNames.ToArray(), 11 );
                if (configs == null)
                {
                    Log.Info("Packets is not received");
                    return false;
                }

                foreach (var config in configs)
                {
                    var serviceKey = getPacketNameString(config.ServiceName);

                    // Add throws if a key is already cached; the catch then ends the loop and
                    // keeps the packets already added.
                    _packets.Add(serviceKey, config);
                    _notLoadedServiceConfigs.Remove(serviceKey);

                    timesPacketsReceived++;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occured while get configuration by exeption");
            }
            finally
            {
                sw.Stop();
            }
            Log.Info(
                "Cached {0} configuration packets in {1} milliseconds for host {2}.",
                timesPacketsReceived, sw.ElapsedMilliseconds, _host);

            // Success means at least one packet was cached, even if an exception cut the loop
            // short.
            return timesPacketsReceived > 0;
        }

        private string getPacketNameString(NameComponent[] serviceName)
        {
            return ObjectName.Parse(serviceName).ObjectTypeDotId;
        }
    }

    class LocalRepositoryProxy : WrappedConfigRepository
    {
        private readonly string _nodeName;

        public LocalRepositoryProxy(ConfigRepository repository, string nodeName, IConfiguartionTransaction transaction, IBatchLoader batchLoader)
            :base(repository, transaction, batchLoader)
        {
            _nodeName = nodeName;
        }

        private BatchRepositoryLoader getBatchLoader()
        {
            // Asks the IBatchLoader for the object stored under the node's key, for example
            // "n1.BatchRepositoryLoader", giving a factory for a loader over this node's
            // repository; without an IBatchLoader it returns null and callers skip the cache.
            return _bacthLoader != null ? _bacthLoader.Get(_nodeName + ".BatchRepositoryLoader", () => new BatchRepositoryLoader(_repository, _nodeName)) : null;
        }

        public override SConfigPacket GetConfigPart(NameComponent[] serviceName, int mask)
        {
            SConfigPacket retval;

            var batchLoader = getBatchLoader();
            // A cache hit returns the packet loaded with mask 11, whatever mask was asked for;
            // only a miss passes the caller's mask on.
            if (batchLoader != null && batchLoader.TryGetConfig(serviceName, out retval))
            {
                return retval;
            }
            return base.GetConfigPart(serviceName, mask);
        }

        public override SConfigPacket GetConfig(NameComponent[] serviceName)
        {
            SConfigPacket result;
            // Pending local changes for this node come first, so a caller sees its own pending
            // edits before cached or stored packets.
            if (_transaction != null && _transaction.TryGetLocalChangeSet(_nodeName, serviceName, out result))
            {
                return result;
            }
            var batchLoader = getBatchLoader();
            if (batchLoader != null && batchLoader.TryGetConfig(serviceName, out result))
            {
                return result;
            }
            result = _repository.GetConfig(serviceName);
            return result;
        }

        #region template

        /// <summary>
        /// Replaces null guids and template arrays with empty values, as ConfigPacket.Empty builds
        /// them, and works on the array element in place through ref.
        /// </summary>
        private static void fixTemplate(ref SConfigPacket packet)
        {
            if (packet.Meta.Template.Applied.Guid == null)
            {
                packet.Meta.Template.Applied.Guid = "";
            }
            if (packet.Meta.Template.Applied.Templates == null)
            {
                packet.Meta.Template.Applied.Templates = new SVersionedTemplate[0];
            }
            if (packet.Meta.Template.Assigned.Guid == null)
            {
                packet.Meta.Template.Assigned.Guid = "";
            }
            if (packet.Meta.Template.Assigned.Templates == null)
            {
                packet.Meta.Template.Assigned.Templates = new string[0];
            }
        }

        private static void fixTemplates(ref SChangeSet cs)
        {
            // Created, Modified and Removed are all normalised before the change set goes
            // anywhere.
            for (var i = 0; i != cs.Created.Count(); i++) fixTemplate(ref cs.Created[i]);
            for (var i = 0; i != cs.Modified.Count(); i++) fixTemplate(ref cs.Modified[i]);
            for (var i = 0; i != cs.Removed.Count(); i++) fixTemplate(ref cs.Removed[i]);
        }
            

        #endregion

        public override SCommitResult Commit(SChangeSet changeset, string comment)
        {
            fixTemplates(ref changeset);
            // If the transaction takes the change set, an empty SCommitResult is returned and the
            // inner repository is not called here.
            if (_transaction != null && _transaction.TryAddLocalChangeSet(_nodeName, changeset))
            {
                return new SCommitResult();
            }
            return _repository.Commit(changeset, comment);
        }

        public override string CommitAsync(SChangeSet changeset, string comment)
        {
            // Runs the commit synchronously and returns an empty id, which CommitAsyncIsFinished
            // reports as success like any other id.
            Commit(changeset, comment);
            return "";
        }
    }
}
