/*
 * Receives live events from every root container and passes each one to the registered filters. It
 * also rebuilds the list of available filters when a root's Cameras or AcfaComponents collection
 * changes, and answers history queries across all roots. The constructor subscribes on a
 * background task, and each root with a NotificationService gets two subscriptions: a sampled
 * component-change stream that starts a filter rebuild, and an event stream pushed into
 * _onNewEvent. Events from _onNewEvent are converted in onNewEvent and passed to every key of
 * _activeFilters. Each new rebuild cancels the previous one, and the history-begin list is kept
 * separately under its own lock.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
using Norvivio.Bl.Events;
using SearchFilterArray = Norvivio.Bl.Events.SearchFilterArray;
using DRAREREX.Framework.BaseUtils.Logging;
using static DRAREREX.Framework.BaseUtils.Logging.Log;

#endregion

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public class EventProcessor :
        IEventProcessor,
        IDisposable
    {
        private readonly IBusinessLayerProvider _blProvider;

        /// <summary>
        /// Token source for the filter build that is running; replaced on each rebuild, cancelled
        /// on Dispose and always accessed under _lock.
        /// </summary>
        private CancellationTokenSource _stopTasksTokenSource;

        private readonly object _lock = new object();

        /// <summary>
        /// Null until the first build finishes, then replaced as a whole reference, so readers copy
        /// it to a local before enumerating it.
        /// </summary>
        private IDictionary<DeviceFiltersGroup, IList<IEventFilter>> _availableFilters;
        /// <summary>
        /// The value is a registration count: a filter stays here, and receives events, while its
        /// count is above zero.
        /// </summary>
        private readonly ConcurrentDictionary<IEventFilter, int> _activeFilters;
        private IDisposable _eventsSubscription;
        private readonly Subject<(string Domain, Norvivio.Bl.Events.Event Event)> _onNewEvent = new Subject<(string Domain, Norvivio.Bl.Events.Event Event)>();
        /// <summary>
        /// Entries of board name, a snapshot of its queries and the earliest history begin recorded
        /// for that pair.
        /// </summary>
        private readonly List<Tuple<string, IEnumerable<EventFilterQuery>, DateTime>> _historyBegins;
        private readonly object _historyBeginsSync = new object();
        private static readonly ILogger Log = WithContext<EventProcessor>();

        public EventProcessor(IBusinessLayerProvider blProvider)
        {
            _blProvider = blProvider;
            AnyFilter = new BaseEventFilter();
            _activeFilters = new ConcurrentDictionary<IEventFilter, int>();
            _historyBegins = new List<Tuple<string, IEnumerable<EventFilterQuery>, DateTime>>();

            // Events from all roots funnel through this subject, so conversion and filter dispatch
            // run in onNewEvent after ObserveOnBackground.
            _onNewEvent.ObserveOnBackground().Subscribe(onNewEvent);
            // Not awaited; the task catches its own exceptions and sends them to onError.
            subscribeToEventsAsync();
        }

        public IEventFilter AnyFilter { get; }
        
        /// <summary>
        /// Looks up by board name and compares queries without regard to their order; returns false
        /// with DateTime.MinValue when no entry exists.
        /// </summary>
        public bool TryGetHistoryBegin(IEventBoardParams eventBoardParams, out DateTime historyBegin)
        {
            historyBegin = DateTime.MinValue;
            var tuple = _historyBegins.FirstOrDefault(x => x.Item1 == eventBoardParams.Name &&
                                                           CollectionHelper.CollectionEqualsWithoutOrder(x.Item2, eventBoardParams.EventQueries));

            if (tuple == null)
            {
                return false;
            }

            historyBegin = tuple.Item3;
            return true;
        }

        /// <summary>
        /// Keeps only the earliest begin per board: if the stored value is 10:00, an update of
        /// 09:00 replaces it, while 11:00 leaves it unchanged.
        /// </summary>
        public void UpdateHistoryBegin(IEventBoardParams eventBoardParams, DateTime historyBegin)
        {
            lock (_historyBeginsSync)
            {
                var tuple = _historyBegins.FirstOrDefault(x => x.Item1 == eventBoardParams.Name &&
                                                               CollectionHelper.CollectionEquals(x.Item2, eventBoardParams.EventQueries));

                if (tuple == null)
                {
                    // ToArray snapshots the queries so later changes to the board params don't
                    // alter the stored key.
                    _historyBegins.Add(new Tuple<string, IEnumerable<EventFilterQuery>, DateTime>(eventBoardParams.Name, eventBoardParams.EventQueries.ToArray(), historyBegin));
                }
                else if (tuple.Item3 > historyBegin)
                {
                    // Tuples are immutable, so the entry is replaced at its index with the earlier
                    // time.
                    _historyBegins[_historyBegins.IndexOf(tuple)] = new Tuple<string, IEnumerable<EventFilterQuery>, DateTime>(tuple.Item1, tuple.Item2, historyBegin);
                }
            }

        }

        public bool IsFiltersLoaded { get; private set; } = false;

        public event EventHandler AvailableFilterCollectionChanged;

        public event DataEventHandler<ISystemEvent> NewErrorMessageReceived;

        /// <summary>
        /// Stops any running filter build first, then ends all root subscriptions and disposes the
        /// event subject.
        /// </summary>
        public void Dispose()
        {
            lock (_lock)
            {
                if (_stopTasksTokenSource != null)
                {
                    try
                    {
                        _stopTasksTokenSource.Cancel();
                        _stopTasksTokenSource.Dispose();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    _stopTasksTokenSource = null;
                }
            }

            _eventsSubscription?.Dispose();
            _onNewEvent.Dispose();
        }

        /// <summary>
        /// Returns the instances callers should use. A new filter is stored with count 1 and
        /// returned; for one equal to a stored filter, the stored instance is returned and its
        /// count goes up, so registering an equal filter twice yields one shared instance with
        /// count 2.
        /// </summary>
        public List<IEventFilter> RegisterEventFilters(IEnumerable<IEventFilter> filters)
        {
            if (filters == null)
            {
                return null;
            }

            // Capacity is preset only when the input already knows its count.
            var result = new List<IEventFilter>(filters is ICollection<IEventFilter> collection ? collection.Count : 0);
            foreach (var eventFilter in filters)
            {
                if (_activeFilters.TryAdd(eventFilter, 1))
                {
                    result.Add(eventFilter);
                    continue;
                }
                // TryAdd failed, so an equal key exists; this scan fetches that stored instance.
                // If it was removed in between, Key is null and the filter is skipped.
                var existedFilter = _activeFilters.FirstOrDefault(pair => pair.Key.Equals(eventFilter));

                if (existedFilter.Key != null)
                {
                    result.Add(existedFilter.Key);
                    _activeFilters[existedFilter.Key] = existedFilter.Value + 1;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Each call lowers a filter's count by one: a count of 2 becomes 1 and stays registered, a
        /// count of 1 reaches 0 and the filter is dropped. Unknown filters are ignored.
        /// </summary>
        public void UnregisterEventFilters(IEnumerable<IEventFilter> filters)
        {
            if (filters == null)
            {
                return;
            }

            foreach (var eventFilter in filters)
            {
                if (_activeFilters.TryRemove(eventFilter, out int count))
                {
                    count--;
                    if (count > 0)
                    {
                        _activeFilters[eventFilter] = count;
                    }
                }
            }
        }

        /// <summary>
        /// A null filter set returns an empty result without querying; otherwise the filters are
        /// materialised once.
        /// </summary>
        public async Task<IEnumerable<ISystemEvent>> QueryHistoryAsync(CancellationToken token, TimeRange rangeToRequest,
            IEnumerable<IEventFilter> selectedFilters, TimeSpan? rangeSeparator = null)
        {
            if (selectedFilters == null)
            {
                return Enumerable.Empty<ISystemEvent>();
            }

            var filters = selectedFilters.ToArray();
            return await queryHistoryAsync(rangeToRequest, filters, token, rangeSeparator).ConfigureAwait(false);
        }

        /// <summary>
        /// The SearchFilters of all selected filters are merged into one SearchFilterArray and
        /// requested from every root at once. The results are flattened in root order.
        /// </summary>
        private async Task<List<ISystemEvent>> queryHistoryAsync(TimeRange rangeToRequest, IEventFilter[] selectedFilters, CancellationToken token, TimeSpan? rangeSeparator = null)
        {
            var filters = new SearchFilterArray();
            filters.Filters.AddRange(selectedFilters.SelectMany(f => f.SearchFilters).ToArray());
            var systemEventsRanges = await Task.WhenAll(_blProvider.RootCollection.Roots
                .Select(root => _blProvider.SystemEventsHistoryManager.RequestEventsAsync(root, rangeToRequest.Begin, rangeToRequest.End, filters, token)))
                .ConfigureAwait(false);
            return systemEventsRanges.SelectMany(e => e).ToList();
        }

        /// <summary>
        /// Yields AnyFilter alone for null, empty or any-empty queries. Keywords-only queries need
        /// no loaded filters, but the first other query met before filters are loaded ends the
        /// whole enumeration, including later queries.
        /// </summary>
        public IEnumerable<IEventFilter> GetEventFilters(IEnumerable<EventFilterQuery> filterQueries)
        {
            if (filterQueries == null || !filterQueries.Any() || filterQueries.Any(f => f.IsEmpty))
            {
                yield return AnyFilter;
                yield break;
            }

            foreach (var filterQuery in filterQueries)
            {
                var deviceFiltersCollection = _availableFilters;
                if (filterQuery.IsKeywordsOnlyQuery)
                {
                    yield return new KeywordSearchEventFilter(filterQuery);
                    continue;
                }

                if (deviceFiltersCollection == null)
                {
                    //the filters are not loaded.
                    yield break;
                }

                //find DeviceFilters for query-domain
                bool filterMatch = false;
                foreach (var deviceFilters in deviceFiltersCollection)
                {
                    if (deviceFilters.Key.MatchExact(filterQuery))
                    {
                        //we find a domain toplevel filter add it.
                        filterMatch = true;
                        yield return deviceFilters.Key.EventFilter;
                    }

                    // Collects every filter in the group that exactly matches the query; one query
                    // can yield both a group filter and several child filters.
                    var filters = (deviceFilters.Value as List<IEventFilter>).FindAll(f => f.MatchExact(filterQuery));
                    foreach (var filter in filters)
                    {
                        filterMatch = true;
                        yield return filter;
                    }
                }

                // Fallback when nothing matched: a PredefinedEventFilter built from only the first
                // subject of the query.
                if (!filterMatch && !filterQuery.Subjects.IsNullOrEmpty())
                {
                    var filter = new ComponentRef
                    {
                        AccessPoint = filterQuery.Subjects.First()
                    };
                    yield return new PredefinedEventFilter(filter);

                }
            }
        }

        /// <summary>
        /// Yields nothing before filters load and every group for an empty query. Otherwise it
        /// narrows to the exact-matching groups if there are any. A group is then yielded when its
        /// key or any of its filters match, carrying only the matching filters, so a key-only match
        /// gives an empty list.
        /// </summary>
        public IEnumerable<KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>> SearchEventFilters(
            EventFilterQuery query)
        {
            IEnumerable<KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>> deviceGroups = _availableFilters;

            if (deviceGroups == null)
            {
                yield break;
            }

            if (query == null || query.IsEmpty)
            {
                foreach (var deviceGroup in deviceGroups)
                {
                    yield return deviceGroup;
                }

                yield break;
            }

            var exactMatch = deviceGroups.Where(deviceGroup =>
                deviceGroup.Key.MatchExact(query)).ToList();

            if (exactMatch.Count > 0)
            {
                deviceGroups = exactMatch;
            }

            foreach (var deviceGroup in deviceGroups)
            {
                List<IEventFilter> predefinedFilters = deviceGroup.Key.Match(query) ? new List<IEventFilter>() : null;
                foreach (var filter in deviceGroup.Value.Where(filter => filter.Match(query)))
                {
                    predefinedFilters ??= new List<IEventFilter>();
                    predefinedFilters.Add(filter);
                }

                if (predefinedFilters != null)
                {
                    yield return new KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>(deviceGroup.Key,
                        predefinedFilters);
                }
            }
        }

        /// <summary>
        /// Cancels and disposes the previous source before creating a new one, so only the latest
        /// build holds a live token; errors from that cancel are swallowed.
        /// </summary>
        private CancellationToken getBuildFiltersToken()
        {
            lock (_lock)
            {
                if (_stopTasksTokenSource != null)
                {
                    try
                    {
                        _stopTasksTokenSource.Cancel();
                        _stopTasksTokenSource.Dispose();
                    }
                    catch
                    {
                    }
                }

                _stopTasksTokenSource = new CancellationTokenSource();
                return _stopTasksTokenSource.Token;
            }
        }

        /// <summary>
        /// Started without awaiting from the component-change subscription; the finished dictionary
        /// is published through onAvailableFiltersChanged.
        /// </summary>
        private async Task buildAvailableFiltersAsync()
        {
            var token = getBuildFiltersToken();
            var availableFilters = await SystemJournalEventFilterBuilder.BuildEventFiltersAsync(_blProvider, token).ConfigureAwait(false);
            onAvailableFiltersChanged(availableFilters);
        }

        /// <summary>
        /// IsFiltersLoaded becomes true after the first build and is never reset.
        /// </summary>
        private void onAvailableFiltersChanged(IDictionary<DeviceFiltersGroup, IList<IEventFilter>> availableFilters)
        {
            _availableFilters = availableFilters;
            IsFiltersLoaded = true;
            this.Call(AvailableFilterCollectionChanged);
        }

        private Task subscribeToEventsAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    // Only roots with a NotificationService are connected; SubscribeMany creates
                    // the per-root subscriptions and disposes one when its root leaves the
                    // collection.
                    _eventsSubscription = _blProvider.RootCollection.Roots
                        .Connect(root => root.NotificationService != null)
                        .SubscribeMany(subscribeToSystemEvents).Subscribe();
                }
                catch (Grpc.Core.RpcException ex)
                {
                    // A cancelled gRPC call is treated as a normal stop and not logged.
                    if (ex.StatusCode != Grpc.Core.StatusCode.Cancelled)
                    {
                        onError(ex);
                    }
                }
                catch (Exception ex)
                {
                    onError(ex);
                }
            });
        }

        private IDisposable subscribeToSystemEvents(IRootContainer root)
        {
            // Camera and AcfaComponents changes are merged and sampled every 10 seconds, so a
            // burst of changes within one window triggers a single rebuild, and a window with no
            // changes triggers none.
            var disposables = new CompositeDisposable
            {
                Observable.Merge(
                        root.DomainComponentCollections.Cameras.Connect().Select(_ => Unit.Default),
                        root.DomainComponentCollections.AcfaComponents.Connect().Select(_ => Unit.Default))
                    .Sample(TimeSpan.FromSeconds(10))
                    .Subscribe(
                        unit =>
                        {
                            // Discarding the task lets the sample callback return at once;
                            // overlapping builds are resolved by getBuildFiltersToken cancelling
                            // the older one.
                            _ = buildAvailableFiltersAsync();
                        },
                        onError),

                root.NotificationService.Events.Connect().Subscribe(
                    ev => _onNewEvent.OnNext((root.DomainName, ev)),
                    onError)
            };
            return disposables;
        }

        /// <summary>
        /// Cancellations are expected during shutdown and rebuilds, so only other errors are
        /// logged.
        /// </summary>
        private static void onError(Exception error)
        {
            if (!(error is OperationCanceledException))
            {
                Log.Error(error, "Event processing failed.");
            }
        }

        /// <summary>
        /// Events that fail conversion are dropped silently. Exceptions from filters or handlers
        /// are caught here so they go to onError instead of into the subject's observer.
        /// </summary>
        private void onNewEvent((string Domain, Norvivio.Bl.Events.Event Event) eventWrapper)
        {
            if (GrpcEventConverter.TryConvertGrpcEvent(eventWrapper.Event, eventWrapper.Domain, out ISystemEvent systemEvent))
            {
                try
                {
                    processNewSystemEvent(systemEvent);
                }
                catch (Exception error)
                {
                    onError(error);
                }
            }
        }

        private void processNewSystemEvent(ISystemEvent systemEvent)
        {
            // Every active filter sees every converted event regardless of domain; each filter
            // applies its own matching. The event is then raised for each converted system event.
            _activeFilters.Keys.ForEach(filter => filter.OnNextNewEvent(systemEvent));
            this.Call(NewErrorMessageReceived, systemEvent);
        }
    }
}
