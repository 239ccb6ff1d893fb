/*
 * Keeps an observable cache of a domain's configuration units, keyed by uid, and routes load, list
 * and add requests through reactive queues that batch them. Load and batch-list requests pushed
 * into subjects are grouped into buffers of up to 1000 items or 250 ms and handled one batch at a
 * time. Loaded chunks are buffered the same way. An add task runs first. Its created units are
 * then looked up in the cache, with retries for a few seconds, before the task's result is set.
 * Everything created or subscribed in the constructor is registered with a single cleanup
 * sequence.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using GrpcCore = Grpc.Core;
using DRAREREX.BusinessLayer.NblServices.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Configurators;

namespace DRAREREX.BusinessLayer.NblServices
{
    /// <summary>
    /// Provides a proxy for a domain configuration.
    /// </summary>
    /// <remarks>This object uses reactive mechanism for monitoring domain configuration.
    /// </remarks>
    public partial class ConfigurationServiceProxy : IConfigurationServiceProxy, IDisposable
    {
        /// <summary>
        /// Works out to 15 seconds. Reading the constant declared below is fine because constants
        /// are compile-time values.
        /// </summary>
        private readonly TimeSpan DomainUnitPollingInterval = TimeSpan.FromSeconds(DOMAIN_UNIT_POLLING_SEC);
        private const int DOMAIN_UNIT_POLLING_SEC = 15;
        private IUnitTypeDescriptor _rootUnit;
        /// <summary>
        /// Keyed by each surrogate's Uid, so a surrogate with an existing uid replaces the cached
        /// entry instead of adding a second one.
        /// </summary>
        private readonly SourceCache<UnitSurrogates, string> _allUnits
            = new SourceCache<UnitSurrogates, string>(u => u.Uid);
        private readonly IRootContainer _root;
        /// <summary>
        /// These request subjects only feed the buffered pipelines subscribed in the constructor;
        /// nothing else consumes them here.
        /// </summary>
        private readonly Subject<LoadStrippedUnitsTask> _loadUnitsRequested = new Subject<LoadStrippedUnitsTask>();
        private readonly Subject<BatchListUnitsTask> _batchListUnitsRequested = new Subject<BatchListUnitsTask>();
        private readonly Subject<UnitsChunkLoadedData> _unitsChunkLoadedSubject = new Subject<UnitsChunkLoadedData>();
        private readonly CancellationDisposable _cancellation;
        private readonly DependencyInjector.LoadSequence _cleanup;
        private readonly ProgressTracker _progressTracker = new ProgressTracker(null);
        /// <summary>
        /// Each buffer closes at 250 ms or 1000 items, whichever comes first. For example, 2500
        /// requests arriving at once become batches of 1000 and 1000, and the remaining 500 follow
        /// when the window's timer ends.
        /// </summary>
        private const int LOAD_UNITS_DELAY_MILLISECONDS = 250;
        private const int LOAD_UNITS_BATCH_COUNT = 1000;
        private const EUnitDisplayMode LIST_UNITS_SINGLE_MODE = EUnitDisplayMode.ListUnitsAsJSONMode;
        private const EUnitDisplayMode LIST_UNITS_CHUNK_MODE = EUnitDisplayMode.ListUnitsAsStrippedJSONChunkMode;
        private ChangeConfigTransaction _transaction;

        private readonly ConcurrentDictionary<ConfigName, HashSet<IUnitTypeDescriptor>> _relinkedUnits
            = new ConcurrentDictionary<ConfigName, HashSet<IUnitTypeDescriptor>>();
        /// <summary>
        /// Lazy, so the add-units pipeline is only built and subscribed when the queue is first
        /// used.
        /// </summary>
        private readonly Lazy<Subject<AddNewUnitsTask>> _addUnitsTaskQueue;
        private readonly ConcurrentDictionary<string, EnumerationConstraints> _externEnumerations =
            new ConcurrentDictionary<string, EnumerationConstraints>();

        private readonly IEnumerable<IUnitConfigurator> _configurators;

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext("ConfigurationServiceProxy");

        /// <summary>
        /// Creates a new instance of <see cref="ConfigurationServiceProxy"/>.
        /// </summary>
        /// <param name="root">A reference to the root container.</param>
        public ConfigurationServiceProxy(IRootContainer root)
        {
            if (root == null) throw new ArgumentNullException(nameof(root));

            _root = root;
            _cancellation = new CancellationDisposable();
            // A missing sponsor host name is passed on as an empty string.
            _cleanup = new DependencyInjector.LoadSequence(this, root.SponsorHostName ?? "");
            _cleanup.Add(_allUnits);
            _cleanup.Add(_progressTracker);
            // Removes the root unit only if the root listing has already set it by the time
            // cleanup runs.
            _cleanup.Add(Disposable.Create(() =>
            {
                if (_rootUnit != null) RemoveUnit(_rootUnit);
            }));
            _cleanup.Add(_cancellation);
            _cleanup.Add(_loadUnitsRequested);
            _cleanup.Add(_batchListUnitsRequested);
            _cleanup.Add(_unitsChunkLoadedSubject);
            _configurators = new List<IUnitConfigurator>
            {
                new DomainConfigurator(),
                    new NodeConfigurator(),
                    new DeviceIpintConfigurator(_root),
                    new ArchiveConfigurator(),
                    new AudioMonitorConfigurator(),
                    new EmailModuleConfigurator(),
                    new MMExportAgentConfigurator(),
                    new AcfaConfigurator(),
                    new DetectorConfigurator(_root),
                    new HeatMapConfigurator(),
                    new HttpServerConfigurator(),
                    new RealtimeRecognizerExternalConfigurator(),
                    new PluginConfigurator(_root),
                    new VMDAConfigurator(),
                    new GlobalTrackerConfigurator(),
                    new ScriptConfigurator(),
                    new VideoChannelConfigurator()
            };

                // Time-based buffers also emit empty lists in quiet periods, so Where drops them.
                // FromAsync with Concat starts a batch's handler only after the previous one
                // completes, so load batches never overlap.
                _cleanup.Add( _loadUnitsRequested.Buffer(TimeSpan.FromMilliseconds(LOAD_UNITS_DELAY_MILLISECONDS),
                        LOAD_UNITS_BATCH_COUNT)
                    .Where(items => items.Count > 0)
                    .Select((IList<LoadStrippedUnitsTask> tasks) => Observable.FromAsync(() => onLoadUnitsRequestedAsync(tasks)))
                    .Concat()
                    .Subscribe());

                // Same batching and one-at-a-time handling as the load pipeline, applied to
                // batch-list requests.
                _cleanup.Add(_batchListUnitsRequested.Buffer(TimeSpan.FromMilliseconds(LOAD_UNITS_DELAY_MILLISECONDS),
                        LOAD_UNITS_BATCH_COUNT)
                    .Where(items => items.Count > 0)
                    .Select((IList<BatchListUnitsTask> tasks) => Observable.FromAsync(() => onBatchListUnitsRequestedAsync(tasks)))
                    .Concat()
                    .Subscribe());

                // Chunk batches go straight to onUnitsChunkLoadedBatch with no async stage, so
                // each batch is handled as the buffer emits it.
                _cleanup.Add( _unitsChunkLoadedSubject.Buffer(TimeSpan.FromMilliseconds(LOAD_UNITS_DELAY_MILLISECONDS),
                            LOAD_UNITS_BATCH_COUNT).Where(items => items.Count > 0)
                            .Subscribe(onUnitsChunkLoadedBatch));
            

            // Not awaited, so the constructor returns while the root listing is still under way.
            // Its token comes from _cancellation, which is registered in the cleanup sequence.
            listRootUnitAsync(_cancellation.Token).ConfigureAwait(false);
            // The factory runs on the first access to Value and adds its own subscription to
            // _cleanup at that point.
            _addUnitsTaskQueue = new Lazy<Subject<AddNewUnitsTask>>(createAddUnitsTaskQueue);
            _cleanup.Add(subscribeUnitConfigurationChanged());
            _cleanup.Add(subscribeHostStatusChanged());
            _cleanup.Add(_allUnitsSubscribes);
        }
        /// <summary>
        /// This is a field initializer, so it already exists when the constructor body registers it
        /// in _cleanup.
        /// </summary>
        private readonly DisposeMany<(string domain, string unitId)> _allUnitsSubscribes =
            new DisposeMany<(string domain, string unitId)>();

        /// <summary>
        /// Gets the name of the domain.
        /// </summary>
        public string Domain => _root.DomainName;

        /// <summary>
        /// Gets the cache of all known units.
        /// </summary>
        public IObservableCache<UnitSurrogates, string> All => _allUnits.AsObservableCache();

        /// <summary>
        /// Connects to the sequence of changes of the domain units.
        /// </summary>
        public IObservable<IUnitsChangeSet> Connect()
        {
            // Defer calls createDomainUnitsObservable again for every subscriber, so each
            // subscription gets its own sequence.
            return Observable.Defer<IUnitsChangeSet>(createDomainUnitsObservable);
        }

        private Subject<AddNewUnitsTask> createAddUnitsTaskQueue()
        {
            var subject = new Subject<AddNewUnitsTask>();
            // The async SelectMany runs tasks concurrently and emits each one when runAddUnitTask
            // finishes, so order follows completion, not submission. Completed tasks are gathered
            // in 250 ms buffers and empty buffers are dropped. Single-parent tasks are grouped by
            // their first parent and passed to lookupCreatedUnits; multi-parent tasks are left out
            // because runAddUnitTask settles them itself.
            var operation = subject.SelectMany( async (AddNewUnitsTask addUnitTask) =>
            {
                await runAddUnitTask(addUnitTask).ConfigureAwait(false);
                return addUnitTask;
            }).Buffer( TimeSpan.FromMilliseconds(250)).Where((IList<AddNewUnitsTask> items) => items.Count > 0)
                    .SelectMany((IList<AddNewUnitsTask> items) => from item in items where !item.MultiParent group item by item.Parents.First() into g select lookupCreatedUnits(g)).RetryWithBackOff(
                    (Exception onError, int failureCount) => { Log.Error(onError ); return TimeSpan.Zero; });
            // The retry callback logs the error and returns a zero delay, so a failing pipeline is
            // resubscribed immediately. The subscription is kept in _cleanup and the subject is
            // returned as the queue's entry point.
            var disposable = operation.Subscribe();
            _cleanup.Add(disposable);
            return subject;
        }

        /// <summary>
        /// Gets an observable sequence of values that indicate whether some tasks are in progress.
        /// </summary>
        /// <remarks>
        /// The <see cref="InProgress"/> property is typically used to display a progress bar advising the user to
        /// await completion of the underway tasks.
        /// </remarks>
        public IObservable<bool> InProgress => _progressTracker;

        /// <summary>
        /// Settles the task in every case except a single-parent task that needs a lookup. That
        /// task stays pending until lookupCreatedUnits handles its group after buffering.
        /// </summary>
        private async Task runAddUnitTask(AddNewUnitsTask addUnitTask)
        {
            try
            {
                await addUnitTask.Run().ConfigureAwait(false);
            }
            catch (Exception error)
            {
                // If Run throws, the whole task fails with all of its units named in the
                // exception.
                addUnitTask.SetException(new UnitsFailedException(addUnitTask.Units, error));
                return;
            }

            // Having nothing added counts as failure even when Run did not throw.
            if (addUnitTask.Added.IsNullOrEmpty())
            {
                addUnitTask.SetException(new UnitsFailedException(addUnitTask.Units));
                return;
            }

            // Partial failures are only recorded on Error; the task can still succeed with the
            // units that were added.
            if (addUnitTask.Failed.Count > 0)
                addUnitTask.Error = new UnitsFailedException(addUnitTask.Failed);

            if (!addUnitTask.LookupCreatedUnits)
            {
                addUnitTask.SetResult(null);
                return;
            }

            // The parents' configuration names are loaded first, deduplicated so two parents
            // sharing a ConfigName cause one load. Only then are the created units looked up in
            // the cache.
            if (addUnitTask.MultiParent)
            {
                var parents = addUnitTask.Parents.Select(unit => unit.ConfigName).Distinct();
                try
                {
                    await LoadUnitsByConfigNamesAsync(parents).ConfigureAwait(false);
                    var unit = await lookupCreatedUnitsAsync(addUnitTask.Added).ConfigureAwait(false);
                    addUnitTask.SetResult(unit.ToList());
                }
                catch (Exception ex)
                {
                    addUnitTask.SetException(ex);
                }
            }
        }

        /// <summary>
        /// Looks up the created units in the cache, retrying for a while until all of them appear.
        /// </summary>
        /// <returns>Returns a collection of created units.</returns>
        private async Task<IEnumerable<IUnitTypeDescriptor>> lookupCreatedUnitsAsync(IEnumerable<string> addedUnitsId)
        {
            // Cancelling _cancellation makes this lookup throw OperationCanceledException,
            // including while it waits in the delay.
            var token = _cancellation.Token;
            var addedUnits = new Dictionary<string, IUnitTypeDescriptor>();

            // Allows up to 10 attempts with a 500 ms wait before every attempt except the first,
            // giving at most 4.5 s of waiting. For example, if two of three ids are found at once
            // and the third appears before attempt 4, the lookup waits 1.5 s in total.
            int attempt = 0;
            do
            {
                token.ThrowIfCancellationRequested();

                attempt++;
                if (attempt > 1)
                {
                    await Task.Delay(500, token).ConfigureAwait(false);
                }

                // Only ids not found yet are looked up. Each cache hit goes through addUnit, and
                // the returned descriptor is stored by its own Uid.
                addedUnitsId.Where(_ => !addedUnits.ContainsKey(_))
                    .Select(_ => _allUnits.Lookup(_).ValueOrDefault())
                    .Where(_ => _ != null).ForEach(_ =>
                    {
                        IUnitTypeDescriptor unit = addUnit(_);
                        addedUnits[unit.Uid] = unit;
                    });
            } while (addedUnits.Count < addedUnitsId.Count() && attempt < 10);

            // Any ids still missing after the last attempt are each logged, then a
            // TimeoutException reports the failure.
            var notCreated = addedUnitsId.Where(_ => !addedUnits.ContainsKey(_));
            if (notCreated.Any())
            {
                notCreated.ForEach(_ => Log.Warn("Created unit _{0} was found neither in cache nor in the configuration", _));
                throw new global::System.TimeoutException();
            }

            return addedUnits.Values;
        }

        /// <summary>
        /// Handles the buffered single-parent tasks that share one parent. Tasks with nothing added
        /// or no lookup requested were already settled in runAddUnitTask, so they are skipped.
        /// </summary>
        private async Task lookupCreatedUnits(IGrouping<IUnitTypeDescriptor, AddNewUnitsTask> addNewUnitTasks)
        {
            var parent = addNewUnitTasks.Key;
            List<AddNewUnitsTask> tasksToProcess = addNewUnitTasks.Where(t => !t.Added.IsNullOrEmpty() && t.LookupCreatedUnits)
                .ToList();
            if (tasksToProcess.Count == 0)
                return;

            try
            {
                // All uids from the group are added or updated under the parent in a single call.
                // If this call throws, the outer catch fails every task in the group with that
                // exception.
                await addOrUpdateUnitsAsync(tasksToProcess.SelectMany(t => t.Added).Select(uid => Tuple.Create(uid, (UnitType)uid)), parent, false)
                    .ConfigureAwait(false);
                foreach (var addNewUnitsTask in tasksToProcess)
                {
                    // A lookup failure here fails only this task; the other tasks in the group are
                    // still resolved.
                    try
                    {
                        var unit = await lookupCreatedUnitsAsync(addNewUnitsTask.Added).ConfigureAwait(false);

                        addNewUnitsTask.SetResult(unit.ToList());
                    }
                    catch (Exception ex)
                    {
                        addNewUnitsTask.SetException(ex);
                    }
                }
            }
            catch (Exception reportMissingUnits)
            {
                foreach (var unit in tasksToProcess)
                    unit.SetException(reportMissingUnits);
            }
        }

        #region Implementation of IConfigurationServiceProxy
        /// <summary>
        /// Loads the units of the specified configuration names.
        /// <see cref="ConfigName"/>
        /// </summary>
        /// <param name="configNames">The configuration names of the units to load.</param>
        /// <returns>Returns a task that completes when the units are loaded.</returns>
        public Task LoadUnitsByConfigNamesAsync(IEnumerable<ConfigName> configNames)
        {
            // Builds the unit changes for the given names and waits for the load task that runs
            // them.
            return runLoadUnitsTask( getUnitChanges(configNames) );
        }


        /// <summary>
        /// Enumerates units similar to the unit specified by the <paramref name="unitId"/> parameter.
        /// </summary>
        /// <param name="unitId">The unique identifier of the unit for which similar units are to be found.</param>
        /// <param name="nodeName">The name of the node to search for similar units.</param>
        /// <param name="searchMode">A value that specifies the units to included in the results.</param>
        /// <param name="token">The token to monitor for cancellation requests.</param>
        /// <returns>Returns a collection of the similar units.</returns>
        public IAsyncEnumerable<IReadOnlyList<SimilarUnit>> GetSimilarUnitsAsync(string unitId, string nodeName, ListSimilarUnitsRequest.Types.ESearchMode searchMode, CancellationToken token)
        {
            // The request bundles the unit id, node name and search mode; the iterator receives it
            // together with the root container and the caller's token.
            var parameters = new ListSimilarUnitsRequest
            {
                Uid = unitId,
                NodeName = nodeName,
                SearchMode = searchMode
            };

            return new Iterators.ListSimilarUnitsIterator(_root, parameters, token);
        }

        #endregion
    }
}
