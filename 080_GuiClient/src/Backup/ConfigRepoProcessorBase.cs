/*
 * Backs up and restores one host's state through remote objects resolved by path from the root
 * container: configuration items in a local or shared repository, the license key, domain tickets
 * and platform info. Each remote object is wrapped in a Robust instance built from a factory
 * lambda that resolves it, and is used through ExecuteMethod, optionally with an error callback.
 * Configuration reads and writes are cut into packets of at most 250 items and processed with
 * Parallel.ForEach. _locker serializes the repository calls and the writes to shared collections
 * inside those workers. PutConfigToRepo first reads every existing item, then commits additions
 * and changes per packet, and only then, if asked, removes leftover items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiClient.Backup.Wrappers;
using garvito.ngp.Common;
using garvito.ngp.Application;
using garvito.ngp.Common.Backup;
using garvito.ngp.Common.Logging;
using omg.org.CosNaming;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using ConfigRepository = garvito.ru.InfraServer._New.ConfigRepository;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using LicenseService_package = garvito.ru.InfraServer.LicenseService_package;

namespace GuiClient.Backup
{
    public abstract class ConfigRepoProcessorBase<TParams> where TParams : BackupParameters
    {

        #region constants
        /// <summary>
        /// Upper bound on the items in one packet, and so on the items in one GetSeveralConfigs
        /// call or one add/modify Commit.
        /// </summary>
        private const int MAX_READ_COMMIT_CONFIG_ITEM_COUNT = 250;
        #endregion
        #region fields
        protected readonly IContainer _rootContainer;
        /// <summary>
        /// Held by the parallel workers in GetConfigsFromRepo and PutConfigToRepo, so their
        /// repository calls run one at a time and their additions to the shared result list do not
        /// race (List&lt;T&gt; is not thread-safe).
        /// </summary>
        private readonly object _locker;
        #endregion

        #region properties
        /// <summary>
        /// Cast to BackupParameters wherever the host name is needed; the generic constraint makes
        /// that cast always valid.
        /// </summary>
        protected TParams Parameters { get; private set; }
        #endregion

        #region ctor
        protected ConfigRepoProcessorBase(IContainer rootConatiner, TParams parameters)
        {
            _locker = new object();
            _rootContainer = GuardBl.ArgumentNotNull(rootConatiner, "rootContainer");
            Parameters = parameters;
        }
        #endregion
        #region config utils
        /// <summary>
        /// Replaces null template Guid strings and null template arrays with empty values, so every
        /// template field holds a value before a commit. It takes the packet by ref, so the changes
        /// land in the array element itself even if SConfigPacket is a value type.
        /// </summary>
        static void fixTemplate(ref SConfigPacket packet)
        {
            if (packet.Meta.Template.Applied.Guid == null)
            {
                packet.Meta.Template.Applied.Guid = string.Empty;
            }

            if (packet.Meta.Template.Applied.Templates == null)
            {
                packet.Meta.Template.Applied.Templates = new SVersionedTemplate[] { };
            }

            if (packet.Meta.Template.Assigned.Guid == null)
            {
                packet.Meta.Template.Assigned.Guid = string.Empty;
            }

            if (packet.Meta.Template.Assigned.Templates == null)
            {
                packet.Meta.Template.Assigned.Templates = new string[] { };             
            }
        }

        /// <summary>
        /// Applies fixTemplate in place to every packet in the created, modified and removed arrays
        /// of the change set.
        /// </summary>
        static void fixTemplates(ref SChangeSet cs)
        {
            for (var i = 0; i != cs.Created.Count(); ++i)
            {
                fixTemplate(ref cs.Created[i]);
            }

            for (var i = 0; i != cs.Modified.Count(); ++i)
            {
                fixTemplate(ref cs.Modified[i]);
            }

            for (var i = 0; i != cs.Removed.Count(); ++i)
            {
                fixTemplate(ref cs.Removed[i]);
            }
        }
        #endregion

        #region repository utils
        protected Robust<ConfigRepository> GetLocalConfigRepository()
        {
            // The configuration manager path depends on the host, for example
            // "hosts/node1/ConfigManagement/Manager" for host node1.
            var managerStr = string.Format("hosts/{0}/ConfigManagement/Manager",
                ((BackupParameters)Parameters).Host);
            return new Robust<ConfigRepository>(() =>
            {

                // Resolution happens inside the factory lambda, so it runs each time Robust
                // invokes the factory rather than once here. A missing object and an object of the
                // wrong type both end in the InvalidCastException below.
                var cfgManager = _rootContainer.FindExternalObject(
                    managerStr) as ConfigManager;

                if (cfgManager == null)
                {
                    throw new InvalidCastException("Can't cast CORBA object to ConfigManager");
                }

                return cfgManager.ConfigRepository();
            });
        }

        protected Robust<ConfigRepository> GetSharedConfigRepository()
        {
            return new Robust<ConfigRepository>(() =>
            {

                // Unlike the local repository, the shared repository is found at a fixed path that
                // does not depend on the host.
                var sdm = _rootContainer.FindExternalObject(
                    "SharedDatabaseManagement/Manager") as SharedDatabaseManager;

                if (sdm == null)
                {
                    throw new InvalidCastException("Can't cast CORBA object to SharedDatabaseManager");
                }

                return sdm.GetSharedRepository();
            });
        }

        /// <summary>
        /// Null input gives no packets. A count up to 250 gives exactly one packet holding every
        /// item, so empty input gives one empty array. For 600 items: iterations = 2 and last =
        /// 100, giving packets of items 0–249 and 250–499, then Skip(500).Take(100). For 500 items:
        /// last = 0, so exactly two full packets. src is enumerated several times, so it should be
        /// a materialized collection.
        /// </summary>
        protected IEnumerable<T[]> SplitToPackets<T>(IEnumerable<T> src)
        {
            if (src == null)
            {
                return Enumerable.Empty<T[]>();
            }

            Log.Debug("Split items to packets. ItemsCount<{0}>", src.Count());
            var res = new List<T[]>();

            int srcCnt = src.Count();
            bool needSplit = srcCnt > MAX_READ_COMMIT_CONFIG_ITEM_COUNT;
            int iterations = needSplit ? srcCnt / MAX_READ_COMMIT_CONFIG_ITEM_COUNT : 1;
            int last = needSplit ? srcCnt % MAX_READ_COMMIT_CONFIG_ITEM_COUNT : 0;
            // Unreachable in practice: splitting happens only above 250 items, where the division
            // is at least 1.
            if (iterations == 0)
            {
                iterations = 1;
            }

            int lastIndex = 0;
            for (int i = 0; i < iterations; i++)
            {
                lastIndex = i * MAX_READ_COMMIT_CONFIG_ITEM_COUNT;
                res.Add(src.Skip(lastIndex).Take(MAX_READ_COMMIT_CONFIG_ITEM_COUNT).ToArray());
            }

            if (last > 0)
            {
                // lastIndex still holds the start of the last full packet, so the remainder starts
                // one packet size later.
                res.Add(src.Skip(lastIndex + MAX_READ_COMMIT_CONFIG_ITEM_COUNT).Take(last).ToArray());
            }

            if (res.Any())
            {
                var count = res.Last()?.Length ?? 0;
                Log.Debug("Items splitted to <{0}> packtes by <{1}> items. With <{2}> items in last packet", 
                    res.Count, MAX_READ_COMMIT_CONFIG_ITEM_COUNT, count);
            }

            return res;
        }


        /// <summary>
        /// The list of names is fetched in one call and then split into packets. Each packet loads
        /// under _locker, so the remote calls run one at a time even though Parallel.ForEach is
        /// used. The order of the results can differ from the order of the names.
        /// </summary>
        protected IEnumerable<ConfigObjectWrapper> GetConfigsFromRepo(Robust<ConfigRepository> configRepo)
        {
            var res = new List<ConfigObjectWrapper>();
            // Starts empty, so the count and the split below still work if the lambda never
            // assigns the names.
            IEnumerable<NameComponent[]> names = Enumerable.Empty<NameComponent[]>();

            configRepo.ExecuteMethod(repository =>
            {
                names = repository.GetAllNames().ToList();
            });

            Log.Debug("Received <{0}> item names from repository", names.Count());
            var packetsToLoad = SplitToPackets(names);

            Parallel.ForEach(packetsToLoad, namesToLoad =>
            {
                load(namesToLoad);
            });
            // A local function, usable above its declaration.
            void load(NameComponent[][] namesToLoad)
            {
                var configs = Enumerable.Empty<SConfigPacket>();
                lock (_locker)
                {
                    configRepo.ExecuteMethod(repository =>
                    {
                        configs = repository.GetSeveralConfigs(namesToLoad).ToList();
                    }, exception =>
                    {
                        // The error is logged and rethrown. Inside Parallel.ForEach it reaches the
                        // caller wrapped in an AggregateException, which ends the whole read.
                        Log.Error(exception, "Error occured while get configuration. Backup process will be aborted.");
                        throw exception;
                    });

                    res.AddRange(configs.Select(packet => new ConfigObjectWrapper(packet)));
                }
            };
            return res;
        }

        protected void PutConfigToRepo(List<ConfigObjectWrapper> configObjects,
            Robust<ConfigRepository> configRepo, bool deleteItems)
        {
            // Keys are normalized through ObjectName.Parse(...).ToString() so they can be compared
            // with the wrappers' ServiceName. ToDictionary throws if two packets normalize to the
            // same name.
            var existingNames = new Dictionary<string, SConfigPacket>();
            configRepo.ExecuteMethod(repository =>
            {
                var availableParts = repository.GetAllNames();
           
                existingNames = repository.GetSeveralConfigParts(availableParts, 0)
                    .ToDictionary(packet => ObjectName.Parse(packet.ServiceName).ToString(), packet => packet);
            });

            Log.Debug("<{0}> items already exist in configuration", existingNames.Count);
            var packetsToAdd = SplitToPackets(configObjects);

            Parallel.ForEach(packetsToAdd, objectWrappers =>
            {
                addPath(objectWrappers);
            });
            void addPath(ConfigObjectWrapper[] objectWrappers)
            {
                var added = new Dictionary<string, SConfigPacket>();
                var changed = new Dictionary<string, SConfigPacket>();
                foreach (var objectWrapper in objectWrappers)
                {
                    var modifiedConf = objectWrapper.Value;
                    // An item that already exists becomes a modification that carries the
                    // repository's current Version. Anything else is an addition. A ServiceName
                    // that appears twice within one packet makes Dictionary.Add throw.
                    if (existingNames.TryGetValue(objectWrapper.ServiceName, out var origConf))
                    {
                        modifiedConf.Version = origConf.Version;
                        changed.Add(objectWrapper.ServiceName, modifiedConf);
                    }
                    else
                    {
                        added.Add(objectWrapper.ServiceName, modifiedConf);
                    }
                }

                if (added.Any() || changed.Any())
                {
                    lock (_locker)
                    {
                        // Removals stay empty here. Deletion is a separate commit done after every
                        // packet has finished.
                        var changeSet = new SChangeSet(added.Values.ToArray(), changed.Values.ToArray(), new SConfigPacket[] {});

                        configRepo.ExecuteMethod(repository =>
                        {
                            // Called inside the lambda, so it runs again on each execution. That
                            // is harmless, because it only fills fields that are still null.
                            fixTemplates(ref changeSet);
                            Log.Info("Try to commit config parts");
                            repository.Commit(changeSet, 
                                $"Restore configuration for added({String.Join(" ", added.Keys)}) updated({String.Join(" ", changed.Keys)})");
                        }, exception =>
                        {
                            Log.Error(exception, "Error occured while restore configuration. Restore process will be aborted.");
                            throw exception;
                        });
                    }
                }
                else
                {
                    Log.Info("Nothing to commit");

                }              
            };

            // Runs only after Parallel.ForEach has returned, so all additions and modifications
            // are already committed. Every existing item whose name is missing from configObjects
            // is removed in one unsplit commit. oldItems is a lazy query, evaluated again by Any,
            // by the change set and by the commit message.
            if (deleteItems)
            {
                var actualItems = configObjects.Select(co => co.ServiceName).ToList();
                var oldItems = existingNames.Where(kvp => !actualItems.Contains(kvp.Key));
                if (oldItems.Any())
                {
                    configRepo.ExecuteMethod(repository =>
                    {
                        var changeSet = new SChangeSet(new SConfigPacket[] {}, new SConfigPacket[] {}, 
                            oldItems.Select(kvp => kvp.Value).ToArray());

                        Log.Info("Try to commit config parts");
                        repository.Commit(changeSet, $"Remove old items ({string.Join(" ", oldItems.Select(kvp => kvp.Key))})");
                    }, exception =>
                    {
                        Log.Error(exception, "Error occured while delete old items. Process will be aborted.");
                        throw exception;
                    });
                }
                else
                {
                    Log.Info("Nothing to delete");
                }
            }
        }

        #endregion
     
        #region license utils
        /// <summary>
        /// If the call fails, the error is only logged and licenseKey stays null. The wrapper then
        /// holds an empty string, so the backup continues without a key. The bytes are decoded as
        /// ASCII.
        /// </summary>
        protected LicenseObjectWrapper GetLicenseKey()
        {
            var licenseService = new Robust<LicenseService>(() =>
            {
                var licenseServer = _rootContainer.FindExternalObject(
                     string.Format("hosts/{0}/LicenseService/Server", ((BackupParameters)Parameters).Host)) as LicenseService;
                return licenseServer;
            });

            byte[] licenseKey = null;
            licenseService.ExecuteMethod(ls =>
            {
                licenseKey = ls.GetKeyBitstream();
            }, er => Log.Error("Could't get license key from the server {0}, error: {1}", ((BackupParameters)Parameters).Host, er));

            var licenseObject = new LicenseObjectWrapper(Encoding.ASCII.GetString(licenseKey ?? new byte[0]));
            return licenseObject;

        }
        protected bool PutLicenseKey(LicenseObjectWrapper licenseKeyWrapper)
        {
            // An empty key, such as one produced by a failed GetLicenseKey, returns false without
            // contacting the server.
            if (licenseKeyWrapper.Value.Length == 0)
            {
                return false;
            }

            var licenseService = new Robust<LicenseService>(() =>
            {
                var licenseServer = _rootContainer.FindExternalObject(
                string.Format("hosts/{0}/LicenseService/Server", ((BackupParameters)Parameters).Host)) as LicenseService;
                return licenseServer;
            });

            LicenseService_package.EDT_Retcode result = LicenseService_package.EDT_Retcode.INVALID;
            // Runs i = 1 to 4, so there are at most four attempts, with 500 ms between them and
            // none after the last. Errors are logged only on the fourth attempt. If a call throws,
            // result keeps its earlier value, starting at INVALID.
            for (var i = 1; i != 5; i++)
            {
                var keyBytes = Encoding.ASCII.GetBytes(licenseKeyWrapper.Value);
                licenseService.ExecuteMethod(ls =>
                {
                    result = ls.DistributeLicenseKey(new LicenseService_package.DistributeArgs(keyBytes));
                }, er =>
                {
                    if (i == 4)
                    {
                        Log.Error("Could't put license key to the server {0}, error: {1}", ((BackupParameters)Parameters).Host, er);
                    }
                });
                // Only VALID counts as success; any other return code leads to another attempt.
                if (result == LicenseService_package.EDT_Retcode.VALID)
                {
                    return true;
                }
                else
                {

                    if (i != 4)
                    {
                        Thread.Sleep(500);
                    }
                }
            }
            return false;
        }
        #endregion
        #region ticket utils
        protected List<TicketObjectWrapper> GetTickets()
        {
            var tickets = new List<TicketObjectWrapper>();
            var ha = new Robust<HostAgent>(() =>
            {
                var hostAgent = _rootContainer.FindExternalObject("HostAgent/HostAgent") as HostAgent;
                return hostAgent;
            });

            // Stays null if the host agent cannot be resolved or has no domain, and in that case
            // an empty list is returned.
            Domain domain = null;
            ha.ExecuteMethod(agent =>
                {
                    domain = agent.GetDomain();
                }, ex =>
                {
                    Log.Error("Can't resolve remote node host agent.");
                });

            if (domain != null)
            {
                // domain.GetTickets is called outside ExecuteMethod, so an error here reaches the
                // caller.
                tickets.AddRange(domain.GetTickets().Select(ticket => new TicketObjectWrapper(ticket)));
            }
            return tickets;
        }

        /// <summary>
        /// Acts only when the host agent reports no domain; if a domain already exists, nothing is
        /// written.
        /// </summary>
        protected void PutTickets(List<TicketObjectWrapper> items)
        {
            var ha = new Robust<HostAgent>(() =>
                {
                    var hostAgent = _rootContainer.FindExternalObject("HostAgent/HostAgent") as HostAgent;
                    return hostAgent;
                });


            Domain domain = null;
            ha.ExecuteMethod(agent =>
            {
                domain = agent.GetDomain();
            }, ex =>
            {
                Log.Error("Can't resolve remote node host agent.");
            });
            if (domain == null)
            {
                string domName = null;
                var tickets = new List<Ticket>();
                foreach (var ticket in items)
                {
                    // The domain name comes from the last DOMAIN-type ticket in the list. Every
                    // ticket, of any type, is distributed.
                    if (ticket.Value.Type == ETicketType.DOMAIN)
                    {
                        domName = ticket.Value.Domain;
                    }

                    tickets.Add(ticket.Value);
                }

                // Without a DOMAIN ticket there is nothing to proclaim, so the method returns
                // without doing anything.
                if (domName != null && tickets.Count > 0)
                {
                    ha.ExecuteMethod(agent =>
                    {
                        domain = agent.Proclaim(domName);
                    }, ex =>
                    {
                        Log.Error("Can't resolve remote node host agent.");
                    });

                    if (domain != null)
                    {
                        const int tries_count = 5;
                        const int wait_for_domain_activation_timemout = 3000;
                        // Checks activation up to five times and sleeps 3 s after each failed
                        // check, so it waits at most 15 s. The tickets are distributed whether or
                        // not activation was ever seen.
                        for (int counter = tries_count; counter != 0; counter--)
                        {
                            if (domain.IsActivated())
                            {
                                break;
                            }
                            Thread.Sleep(wait_for_domain_activation_timemout);
                        }
                        domain.DistributeTickets(tickets.ToArray());
                    }
                }
            }
        }
        #endregion

        #region system utils
        protected PlatformObjectWrapper GetPlatformInfo()
        {
            // Stays null if the host agent call fails; the wrapper is built from the nullable
            // value either way.
            PlatformInfo? ret = null;
            var ha = new Robust<HostAgent>(() =>
            {
                var hostAgent = _rootContainer.FindExternalObject("HostAgent/HostAgent") as HostAgent;
                return hostAgent;
            });

            ha.ExecuteMethod(agent =>
            {
                ret = agent.GetPlatformInfo();
            }, ex =>
            {
                Log.Error("Can't resolve remote node host agent.");
            });

            return new PlatformObjectWrapper(ret);
        }
        #endregion
    }
}
