/*
 * Collects configuration changes and service stop, start and restart requests between Begin and
 * Commit, then applies them in one pass. While a transaction is active, callers record change sets
 * per host (local) or per role (shared), queue service operations, and can read back the pending
 * state of an object; with no active transaction the Try methods return false, or for custom data
 * the input list. Commit runs the queued stops, commits each host's changes in parallel, commits
 * shared changes role by role, then runs restarts and starts, and finally clears all state whether
 * it succeeded or threw. Before sending, each repository's changes are consolidated so the latest
 * change per object wins, split into chunks of at most 500 packets, and each chunk is committed
 * asynchronously and polled, with up to five attempts. One lock guards all state.
 */
namespace GuiClient
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using ConfiguratorInterface;

    using omg.org.CORBA;

    using garvito.ngp.Common;

    using garvito.ngp.Application;
    using garvito.ngp.Common.Logging;
    using DRAREREX.Framework.Utility;
    using garvito.ru.InfraServer;
    using garvito.ru.InfraServer._New;
    using ConfigRepository = garvito.ru.InfraServer._New.ConfigRepository;

    /// <summary>
    /// A single instance holds at most one active transaction at a time; Commit and Rollback both
    /// end it, so Begin must be called again before new changes are accepted.
    /// </summary>
    public sealed class SingleCommitTransaction : IConfiguartionTransaction
    {
        /// <summary>
        /// The container is used only to look up the remote ExecutionManager, ConfigManager and
        /// SharedDatabaseManager objects by name at commit time.
        /// </summary>
        public SingleCommitTransaction(IContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Shared retry cap: the number of submissions per chunk in commitChanges and the number of
        /// failed calls tolerated in executeDelegate.
        /// </summary>
        private const int MAX_ATTEMPTS_TO_EXECUTE = 5;

        /// <summary>
        /// Read without taking _stateGuard, so the value may already be stale when a caller acts on
        /// it.
        /// </summary>
        public bool IsSingleCommitTransactionActivated
        {
            get
            {
                return _isTransactionActive;
            }
        }

        public void Begin()
        {
            lock (_stateGuard)
            {
                // A second Begin without an intervening Commit or Rollback throws instead of
                // merging into the running transaction.
                if (_isTransactionActive)
                {
                    throw new InvalidOperationException("Transaction is already started !");
                }

                _isTransactionActive = true;
            }
        }

        /// <summary>
        /// Holds _stateGuard for the entire commit, including every network wait, so all other
        /// calls on this object block until it ends.
        /// </summary>
        public void Commit()
        {
            lock (_stateGuard)
            {
                try
                {
                    Log.Info("[SingleCommitTransaction] Start applying deferred changes...");

                    if (!_isTransactionActive)
                    {
                        // Thrown inside the try, so the finally still runs clearState; a stray
                        // Commit leaves the object inactive and empty.
                        throw new InvalidOperationException("Transaction is not started !");
                    }

                    Stopwatch timmer = Stopwatch.StartNew();

                    // One wrapper is shared by the stop, restart and start steps below.
                    Robust<ExecutionManager> execManager = new Robust<ExecutionManager>
                        (() => _container.FindExternalObject("ExecutionManager/ExecutionManager") as ExecutionManager);

                    // fill all operations that need to be executed during the commit.
                    // e.g. start, stop and restart of the services
                    var allOperations = _execMgrOperations.GetOperations();

                    // Stops run before any repository commit, and their failures are only logged
                    // as warnings, so the commit carries on.
                    executeStopOperations(execManager, allOperations.StopOperations);

                    // Set from worker threads; every host is still attempted, and any single
                    // failure marks the whole local phase as failed.
                    bool actionIsFailed = false;

                    // here we need to execute operation in parallel mode
                    // every thread commits different hosts
                    // last step is to commit shared changes
                    Parallel.ForEach(_localChanges, (entry) =>
                        {
                            try
                            {
                                // This runs on pool threads while the Commit thread holds
                                // _stateGuard and waits for them, so nothing reached from here may
                                // take that lock, or a worker would wait forever.
                                commitLocalChanges(entry.Key, entry.Value);
                            }
                            catch (Exception)
                            {
                                actionIsFailed = true;
                            }
                        });

                    if (actionIsFailed)
                    {
                        // Thrown before shared changes, restarts and starts run; stops already
                        // sent stay in effect, and the finally discards every pending change, so
                        // nothing is retried later.
                        throw new ApplicationException("Local repository changes commit Failed!");
                    }

                    // Roles are committed one at a time in dictionary order; the first failing
                    // role propagates and skips the remaining roles, restarts and starts.
                    foreach (var changesetEntry in _sharedChanges)
                    {
                        commitSharedChanges(changesetEntry.Key, changesetEntry.Value);
                    }

                    // Restarts run before starts; like stops, their failures are only logged.
                    executeRestartOperations(execManager, allOperations.RestartOperations);

                    executeStartOperations(execManager, allOperations.StartOperations);

                    // Clears on success before the log line; the finally repeats it, which does no
                    // harm because clearState only resets and empties.
                    clearState();

                    timmer.Stop(); Log.Info("[SingleCommitTransaction] Applying changes is finished! Elapsed {0}", timmer.Elapsed);
                }
                finally
                {
                    clearState();
                }

                // Raised only when the try block finished; an exception above leaves Commit before
                // reaching this line. Handlers run while _stateGuard is still held.
                this.SingleTransactionCommited.Call(this);
            }
        }

        public event EventHandler SingleTransactionCommited;

        /// <summary>
        /// Discards everything recorded and ends the transaction. Nothing has been sent to any
        /// repository before Commit, so no remote state is touched; calling it with no active
        /// transaction is allowed.
        /// </summary>
        public void Rollback()
        {
            lock (_stateGuard)
            {
                this.clearState();
            }
        }

        public bool TryAddLocalChangeSet(string hostName, SChangeSet changeset)
        {
            lock (_stateGuard)
            {
                // Additional logging for changes that arrive with a null revision
                if (changeset.Modified.Any(p => string.IsNullOrEmpty(p.Version.Id)))
                {
                    Log.Info("Detected change with null revision");
                }

                // This check comes after the logging above, so the null-revision message is also
                // written for changesets that are then refused.
                if (!_isTransactionActive)
                {
                    return false;
                }

                // Null and empty host names share the empty key, which commitLocalChanges maps to
                // the root ConfigManagement/Manager path instead of a hosts/<name> path.
                string realHostName = string.IsNullOrEmpty(hostName) ? string.Empty : hostName;

                if (!_localChanges.ContainsKey(realHostName))
                {
                    _localChanges[realHostName] = new List<SChangeSet>();
                }

                // Changesets are kept in arrival order; consolidation later lets the last one win
                // per object.
                _localChanges[realHostName].Add(changeset);

                return true;
            }
        }

        public bool TryGetLocalChangeSet(string hostName, omg.org.CosNaming.NameComponent[] serviceName, out SConfigPacket packet)
        {
            // Assigned before the lock so the out value is defined on every return path, including
            // the false ones.
            packet = ConfigPacket.Empty();

            lock (_stateGuard)
            {
                if (!_isTransactionActive)
                {
                    return false;
                }

                string realHostName = string.IsNullOrEmpty(hostName) ? string.Empty : hostName;

                if (!_localChanges.ContainsKey(realHostName))
                {
                    return false;
                }

                // Rebuilds the consolidated view of all this host's changesets on every call, so
                // the cost grows with the number of recorded changesets.
                return getChangeSet(serviceName, _localChanges[realHostName], ref packet);
            }
        }

        public bool TryGetSharedChangeSet(string roleName, omg.org.CosNaming.NameComponent[] serviceName, out SConfigPacket packet)
        {
            packet = ConfigPacket.Empty();

            lock (_stateGuard)
            {
                if (!_isTransactionActive)
                {
                    return false;
                }

                // Role names are used as given, with no null-to-empty mapping as for host names.
                if (!_sharedChanges.ContainsKey(roleName))
                {
                    return false;
                }

                return getChangeSet(serviceName, _sharedChanges[roleName], ref packet);
            }
        }

        public bool TryAddSharedChangeSet(string roleName, SChangeSet changeset)
        {
            lock (_stateGuard)
            {
                if (!_isTransactionActive)
                {
                    return false;
                }

                if (!_sharedChanges.ContainsKey(roleName))
                {
                    _sharedChanges[roleName] = new List<SChangeSet>();
                }

                _sharedChanges[roleName].Add(changeset);

                return true;
            }
        }

        public bool TryAddStopOperation(omg.org.CosNaming.NameComponent[] theName, bool withDependencies)
        {
            lock (_stateGuard)
            {
                if (!_isTransactionActive)
                {
                    return false;
                }

                // The operation is stored under the object name in string form, the same form
                // convert later parses back into CosNaming names for the ExecutionManager calls.
                _execMgrOperations.AddOperation(ObjectName.Parse(theName).ToString(), ExecManagerOperation.Stop);

                return true;
            }
        }

        public bool TryAddStartOperation(omg.org.CosNaming.NameComponent[] theName, bool withDependencies)
        {
            lock (_stateGuard)
            {
                if (!_isTransactionActive)
                {
                    return false;
                }

                _execMgrOperations.AddOperation(ObjectName.Parse(theName).ToString(), ExecManagerOperation.Start);

                return true;
            }
        }

        public bool TryAddRestartOperation(omg.org.CosNaming.NameComponent[] theName)
        {
            lock (_stateGuard)
            {
                if (!_isTransactionActive)
                {
                    return false;
                }

                _execMgrOperations.AddOperation(ObjectName.Parse(theName).ToString(), ExecManagerOperation.Restart);

                return true;
            }
        }

        /// <summary>
        /// Returns the input list unchanged when no transaction is active; otherwise appends the
        /// items under uniqueId and returns a new list of everything gathered under that id so far.
        /// Example: adding [a, b] then [c] under one id returns [a, b], then [a, b, c].
        /// </summary>
        public List<T> TryAddCustomData<T>(string uniqueId, List<T> customData) where T : class
        {
            lock (_stateGuard)
            {
                if (!_isTransactionActive)
                {
                    return customData;
                }

                if (!_customDataHolder.ContainsKey(uniqueId))
                {
                    _customDataHolder.Add(uniqueId, new List<object>());
                }

                foreach (T item in customData)
                {
                    _customDataHolder[uniqueId].Add(item);
                }

                List<T> result = new List<T>();
                foreach (object item in _customDataHolder[uniqueId])
                {
                    // Items are stored as object; an item stored under the same id with a
                    // different T comes back as null from this cast rather than throwing.
                    result.Add(item as T);
                }

                return result;
            }
        }

        public bool TryGetServiceStatus(string name, out ServiceStatus status)
        {
            // SS_UNKNOWN is the out value when no transaction is active.
            status = ServiceStatus.SS_UNKNOWN;

            lock (_stateGuard)
            {
                if (!_isTransactionActive)
                {
                    return false;
                }

                return _execMgrOperations.TryGetServiceStatus(name, out status);
            }
        }

        /// <summary>
        /// For each packet, builds a fresh changeset holding only that packet in the one array the
        /// maker fills, and stores it under the object's name, replacing any earlier entry. This
        /// replacement is what makes the latest change per object win.
        /// </summary>
        private static void addChangesToObjectMap(Dictionary<string, SChangeSet> objectMap, IEnumerable<SConfigPacket> configPackets, CreateChangeSet changeSetMaker)
        {
            foreach (SConfigPacket configPacket in configPackets)
            {
                string theName = ObjectName.Parse(configPacket.ServiceName).ToString();
                SChangeSet changeSet = new SChangeSet(new SConfigPacket[0], new SConfigPacket[0], new SConfigPacket[0]);
                // The ref parameter lets the maker set an array on this local changeSet variable.
                changeSetMaker(ref changeSet, configPacket);

                if (objectMap.ContainsKey(theName))
                {
                    objectMap[theName] = changeSet;
                }
                else
                {
                    objectMap.Add(theName, changeSet);
                }
            }
        }

        /// <summary>
        /// Each consolidated entry has exactly one of its three arrays holding one packet, so only
        /// one branch below applies. A removed object throws instead of returning false, so callers
        /// must be ready for an exception.
        /// </summary>
        private static bool getChangeSet(omg.org.CosNaming.NameComponent[] serviceName, List<SChangeSet> changesetList, ref SConfigPacket packet)
        {
            Dictionary<string, SChangeSet> consolidated = consolidateChanges(changesetList);

            SChangeSet changeset;
            string name = ObjectName.Parse(serviceName).ToString();
            if (!consolidated.TryGetValue(name, out changeset))
            {
                return false;
            }
            // item still present in base
            if (changeset.Created.Length != 0)
            {
                packet = changeset.Created[0];
                return true;
            }
            // item was modified, but not commited
            if (changeset.Modified.Length != 0)
            {
                packet = changeset.Modified[0];
                return true;
            }
            // item was deleted
            if (changeset.Removed.Length != 0)
            {
                throw new InvalidOperationException("This object is already deleted!");
            }

            // Not reached for entries built by consolidateChanges, since each has one non-empty
            // array.
            return false;
        }

        /// <summary>
        /// Within one changeset, created packets are applied first, then modified, then removed, so
        /// for the same object removal beats modification beats creation; a later changeset in the
        /// list overrides an earlier one. Example: Created X in the first set and Modified X in the
        /// second leaves X with only the Modified packet.
        /// </summary>
        private static Dictionary<string, SChangeSet> consolidateChanges(IEnumerable<SChangeSet> changesetList)
        {
            // combine all changes for objects, and overwrites changes done to object by previous owner
            Dictionary<string, SChangeSet> consolidated = new Dictionary<string, SChangeSet>();
            foreach (SChangeSet changeset in changesetList)
            {
                addChangesToObjectMap(consolidated, changeset.Created, (ref SChangeSet changeset1, SConfigPacket configPacket) => { changeset1.Created = new SConfigPacket[] { configPacket }; });

                addChangesToObjectMap(consolidated, changeset.Modified, (ref SChangeSet changeset1, SConfigPacket configPacket) => { changeset1.Modified = new SConfigPacket[] { configPacket }; });

                addChangesToObjectMap(consolidated, changeset.Removed, (ref SChangeSet changeset1, SConfigPacket configPacket) => { changeset1.Removed = new SConfigPacket[] { configPacket }; });
            }

            return consolidated;
        }

        /// <summary>
        /// Cuts changesets into chunks that each carry at most TRANSACTION_LIMIT packets in total,
        /// counting created, modified and removed together.
        /// </summary>
        private static class SChangeSetSplitter
        {
            private const int TRANSACTION_LIMIT = 500;
            private delegate void OnIncrementDelegate(SConfigPacket packet);

            /// <summary>
            /// Packets keep their input order, each input changeset contributing its created, then
            /// modified, then removed packets. Example: 1200 packets give chunks of 500, 500 and
            /// 200; an empty input gives an empty list.
            /// </summary>
            public static List<SChangeSet> ProcessChanges(IEnumerable<SChangeSet> changes)
            {
                int count = 0;
                List<SChangeSet> result = new List<SChangeSet>();
                List<SConfigPacket> created = new List<SConfigPacket>();
                List<SConfigPacket> modified = new List<SConfigPacket>();
                List<SConfigPacket> removed = new List<SConfigPacket>();
                foreach (var item in changes)
                {
                    doProcessPacket(item.Created, ref count, ref created, ref modified, ref removed, ref result, (c) => { created.Add(c); });
                    doProcessPacket(item.Modified, ref count, ref created, ref modified, ref removed, ref result, (m) => { modified.Add(m); });
                    doProcessPacket(item.Removed, ref count, ref created, ref modified, ref removed, ref result, (r) => { removed.Add(r); });
                }

                // Adds the last chunk. A full chunk is flushed only when a further packet arrives,
                // so this final chunk may hold exactly 500 packets; with no packets at all nothing
                // is added.
                if (created.Any() || modified.Any() || removed.Any())
                {
                    result.Add(new SChangeSet(created.ToArray(), modified.ToArray(), removed.ToArray()));
                }

                return result;
            }

            /// <summary>
            /// c, m and r are the same lists that onInc appends to, so clearing them here also
            /// empties what the lambdas add to next.
            /// </summary>
            private static void doProcessPacket(SConfigPacket[] src, ref int count, ref List<SConfigPacket> c, ref List<SConfigPacket> m,
                ref List<SConfigPacket> r, ref List<SChangeSet> dst, OnIncrementDelegate onInc)
            {
                foreach (var item in src)
                {
                    // The flush happens just before the 501st packet is added, so a chunk is
                    // written only when another packet needs room.
                    if ((count + 1) > TRANSACTION_LIMIT)
                    {
                        dst.Add(new SChangeSet(c.ToArray(), m.ToArray(), r.ToArray()));
                        c.Clear();
                        m.Clear();
                        r.Clear();
                        count = 0;
                    }

                    onInc(item);
                    ++count;
                }
            }
        }

        /// <summary>
        /// Consolidates and chunks the changesets, then commits the chunks in order; a failure
        /// stops the remaining chunks while earlier chunks stay committed.
        /// </summary>
        private static void commitChanges(Robust<ConfigRepository> repository, IEnumerable<SChangeSet> changesetList, string repositoryName)
        {
            Dictionary<string, SChangeSet> consolidated = consolidateChanges(changesetList);

            List<SChangeSet> changesets = SChangeSetSplitter.ProcessChanges(consolidated.Values);

            bool isComplete = false;

            for (int i = 0; i < changesets.Count; ++i)
            {
                for (int attempt = 0; attempt < MAX_ATTEMPTS_TO_EXECUTE; ++attempt)
                {
                    // A new identifier per attempt, passed with the changeset to CommitAsync and
                    // used in the log lines to tell attempts apart.
                    string guid = Guid.NewGuid().ToString();
                    repository.ExecuteMethod(
                        (repo) =>
                        {
                            Log.Info(string.Format("Try to commit changes {0} attempt {1}/{2}, changeset {3}/{4}", guid, attempt + 1, MAX_ATTEMPTS_TO_EXECUTE, i + 1, changesets.Count));
                            // CommitAsync returns a handle that the polling loop below passes to
                            // CommitAsyncIsFinished.
                            string commitHandle = repo.CommitAsync(changesets[i], guid);

                            string message = string.Empty;

                            ECommitAsyncState commitFinished = ECommitAsyncState.ECAS_Processing;

                            // The first poll waits 1.5 s and every later poll waits 3 s. This loop
                            // has no overall deadline and ends only when the repository reports a
                            // state other than ECAS_Processing.
                            int sleepTime = 1500;
                            while (commitFinished == ECommitAsyncState.ECAS_Processing)
                            {
                                commitFinished = repo.CommitAsyncIsFinished(commitHandle);
                                switch (commitFinished)
                                {
                                    case ECommitAsyncState.ECAS_Processing:
                                        Thread.Sleep(sleepTime);
                                        sleepTime = 3000;
                                        break;

                                    case ECommitAsyncState.ECAS_Success:
                                        // Inside a switch within a while loop, continue goes back
                                        // to the while condition. The new state is no longer
                                        // ECAS_Processing, so polling ends.
                                        continue;
                                    case ECommitAsyncState.ECAS_Retry:
                                        continue;

                                    default:
                                        message = string.Format("Could not commit new configuration for {0}, an error occured: {1}", repositoryName,
                                        commitFinished.ToString());
                                        Log.Error(message);

                                        // ECAS_InconsistentChangeSet raises ApplicationException and every
                                        // other failure state raises InvalidOperationException.
                                        // Either one leaves the retry loop, so only the timeout
                                        // state gets another attempt.
                                        if (commitFinished == ECommitAsyncState.ECAS_InconsistentChangeSet)
                                        {
                                            throw new ApplicationException(message);
                                        }

                                        throw new InvalidOperationException(message);
                                }
                            }

                            // Only ECAS_Success completes the chunk. ECAS_Retry
                            // leaves the loop with isComplete false, so the outer loop submits the
                            // same chunk again.
                            isComplete = commitFinished == ECommitAsyncState.ECAS_Success;
                        },
                        (e) =>
                        {
                            // Logs with this attempt's identifier and rethrows as
                            // InvalidOperationException rather than returning, so no further
                            // attempt is arranged here.
                            Log.Error(e, "Could not commit [{0}] to repository an error occurred.", guid);
                            throw new InvalidOperationException(e.Message, e);
                        });

                    // Only a success moves on to the next chunk; an ECAS_Retry result falls
                    // through to the next attempt.
                    if (isComplete)
                    {
                        break;
                    }
                }

                // isComplete keeps its value from the previous chunk. The flag is not reset at the
                // start of each chunk, so after one success a later chunk whose attempts all end
                // in ECAS_Retry does not reach this throw.
                if (!isComplete)
                {
                    throw new InvalidOperationException("Max attempt count reached! Can't commit changes.");
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread from Commit. Any failure is logged with its cause and replaced
        /// by an ApplicationException naming the host, which Commit turns into its failure flag.
        /// </summary>
        private void commitLocalChanges(string hostname, List<SChangeSet> changesetList)
        {
            Log.Info("[SingleCommitTransaction] Commiting local changes for host {0} number of changes {1}", hostname, changesetList.Count);
            try
            {
                Robust<ConfigRepository> repository = new Robust<ConfigRepository>(
                    () =>
                    {
                        // A non-empty host name selects that host's manager; the empty key used
                        // for null host names selects the manager at the root path.
                        string domInfraServerUrl = !string.IsNullOrEmpty(hostname) ? string.Format("hosts/{0}/ConfigManagement/Manager", hostname)
                            : "ConfigManagement/Manager";

                        ConfigManager managementPtr = _container.FindExternalObject(domInfraServerUrl) as ConfigManager;
                        ConfigRepository config = null;
                        // If the lookup yields no ConfigManager, the factory returns null rather
                        // than throwing.
                        if (managementPtr != null)
                        {
                            config = managementPtr.ConfigRepository();
                        }

                        return config;
                    });

                commitChanges(repository, changesetList, hostname);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[SingleCommitTransaction] Committing local changes for host '{0}' failed", hostname);
                throw new ApplicationException(string.Format("Failed commit changes for host {0}!", hostname));
            }
        }

        /// <summary>
        /// Runs on the Commit thread only after every local commit succeeded; the original
        /// exception is logged and replaced by an ApplicationException that does not carry the role
        /// name.
        /// </summary>
        private void commitSharedChanges(string roleName, List<SChangeSet> changesetList)
        {
            Log.Info("[SingleCommitTransaction] Committing shared changes for role '{0}' number of changes {1}", roleName, changesetList.Count);
            try
            {
                Robust<ConfigRepository> repository = new Robust<ConfigRepository>(
                    () =>
                    {
                        SharedDatabaseManager sharedDBManagerPtr
                            = _container.FindExternalObject("SharedDatabaseManagement/Manager") as SharedDatabaseManager;

                        return sharedDBManagerPtr.GetGuiManager().GetConfigRepository(roleName, 0);
                    });

                commitChanges(repository, changesetList, roleName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[SingleCommitTransaction] Committing shared changes for role '{0}' failed", roleName);
                throw new ApplicationException("Failed commit to SharedDB!");
            }
        }

        /// <summary>
        /// Turns the queued string names back into CosNaming names for the ExecutionManager calls.
        /// </summary>
        private static omg.org.CosNaming.NameComponent[][] convert(IEnumerable<string> services)
        {
            List<omg.org.CosNaming.NameComponent[]> result = new List<omg.org.CosNaming.NameComponent[]>();

            foreach (string service in services)
            {
                result.Add(ObjectName.Parse(service).ToCosName());
            }

            return result.ToArray();
        }

        /// <summary>
        /// Stop, start and restart share this shape: do nothing on an empty list, send all names in
        /// one call through executeDelegate, and log rather than rethrow any failure, so Commit
        /// continues.
        /// </summary>
        private static void executeStopOperations(Robust<ExecutionManager> execManager, List<string> stopObjectsList)
        {
            if (stopObjectsList.Count == 0)
            {
                return;
            }

            try
            {
                Log.Info("[SingleCommitTransaction] Stopping all services: ...");
                executeDelegate(execManager, manager => { manager.StopServices(convert(stopObjectsList)); });
                Log.Info("[SingleCommitTransaction] Stopping all services: DONE");
            }
            catch (Exception ex)
            {
                Log.Warn("[SingleCommitTransaction] Stopping all services: {0}", ex.Message);
            }
        }

        private static void executeStartOperations(Robust<ExecutionManager> execManager, List<string> startObjectsList)
        {
            if (startObjectsList.Count == 0)
            {
                return;
            }

            try
            {
                Log.Info("[SingleCommitTransaction] Starting all services: ...");
                executeDelegate(execManager, manager => { manager.StartServices(convert(startObjectsList)); });
                Log.Info("[SingleCommitTransaction] Starting all services: DONE");
            }
            catch (Exception ex)
            {
                Log.Warn("[SingleCommitTransaction] Starting all services: {0}", ex.Message);
            }
        }

        private static void executeRestartOperations(Robust<ExecutionManager> execManager, List<string> restartObjectsList)
        {
            if (restartObjectsList.Count == 0)
            {
                return;
            }

            try
            {
                Log.Info("[SingleCommitTransaction] Restarting requested services: ...");
                executeDelegate(execManager, manager => { manager.RestartServices(convert(restartObjectsList)); });
                Log.Info("[SingleCommitTransaction] Restarting all services: DONE");
            }
            catch (Exception ex)
            {
                Log.Warn("[SingleCommitTransaction] Restarting all services: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Retries only after unclassified errors, up to MAX_ATTEMPTS_TO_EXECUTE handler calls.
        /// OperationFailed, InvalidName, network problems and CORBA TIMEOUT end the loop at once
        /// without a retry, and the handler never rethrows, so after the last failed attempt the
        /// method simply returns.
        /// </summary>
        private static void executeDelegate(Robust<ExecutionManager> manager, Robust<ExecutionManager>.ExecuteMethodDelegate operation)
        {
            int attempts = 0;
            Exception exception = null;
            do
            {
                // Reset each pass so a success, which leaves the handler uncalled, ends the loop.
                exception = null;
                manager.ExecuteMethod(operation
                    , (ex) =>
                    {
                        ++attempts;

                        Log.Info(ex, "[SingleCommitTransaction] Could not execute operation an error occurred");

                        if (ex is garvito.ru.InfraServer.ExecutionManager_package.OperationFailed || ex is garvito.ru.InfraServer.InvalidName || NetworkConnectionException.IsNetworkConnectionProblem(ex))
                        {
                            return;
                        }

                        if (ex is TIMEOUT)
                        {
                            Log.Warn("[SingleCommitTransaction] CORBA.TIMEOUT during ExecutionManager operation.");
                            return;
                        }

                        // Only this path requests another pass. Example: an unlisted error on
                        // every call gives five calls, then a silent return.
                        exception = ex;
                    });
            } while (exception != null && attempts < MAX_ATTEMPTS_TO_EXECUTE);
        }

        /// <summary>
        /// Ends the transaction and drops every pending change, custom data item and queued
        /// operation; called from Commit and Rollback, always under _stateGuard.
        /// </summary>
        private void clearState()
        {
            _isTransactionActive = false;
            _localChanges.Clear();
            _sharedChanges.Clear();
            _customDataHolder.Clear();
            _execMgrOperations.Clear();
        }

        /// <summary>
        /// The ref parameter lets each lambda in consolidateChanges set one array on the changeset
        /// addChangesToObjectMap is building.
        /// </summary>
        private delegate void CreateChangeSet(ref SChangeSet changeset, SConfigPacket packet);

        private readonly IContainer _container;

        /// <summary>
        /// Written only under _stateGuard; read without it by IsSingleCommitTransactionActivated.
        /// </summary>
        private bool _isTransactionActive;

        /// <summary>
        /// Guards every field below and is held for the whole of Commit.
        /// </summary>
        private readonly object _stateGuard = new object();

        /// <summary>
        /// Keyed by host name, with the empty string standing for null or empty host names.
        /// </summary>
        private readonly Dictionary<string, List<SChangeSet>> _localChanges = new Dictionary<string, List<SChangeSet>>();

        /// <summary>
        /// Keyed by role name as given.
        /// </summary>
        private readonly Dictionary<string, List<SChangeSet>> _sharedChanges = new Dictionary<string, List<SChangeSet>>();

        /// <summary>
        /// Queued stop, start and restart requests, keyed by object name string.
        /// </summary>
        private ExecMgrOperationQuene _execMgrOperations = new ExecMgrOperationQuene();

        /// <summary>
        /// Per-id accumulation for TryAddCustomData, kept until the transaction ends.
        /// </summary>
        private readonly Dictionary<string, List<object>> _customDataHolder = new Dictionary<string, List<object>>();
    }
}
