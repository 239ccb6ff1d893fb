/*
 * Keeps a sorted in-memory cache of journal messages for one search, serves it to a view one page
 * at a time, and grows it from two sources. Search resets the cache, the filter and the
 * cancellation source. It then starts a background loader that walks history backwards from the
 * filter's end date in one-hour windows and merges the results into the cache by sorted insertion.
 * Live events from the subscribed roots are filtered into a queue, and a one-second debounce timer
 * drains that queue into the cache. When the cache or the page changes, the current page slice is
 * pushed through CurrentPageDataUpdated, while export work goes to a JournalsExporter whose events
 * are forwarded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model.AuditJournal;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Contracts.SystemJournal;

namespace DRAREREX.System.Configuration.Controllers.SystemJournal
{
    /// <summary>
    /// Must be disposed to stop the timer, cancel any running loader and drop live event
    /// subscriptions.
    /// </summary>
    public class JournalsService : IJournalsService, IDisposable
    {
        /// <summary>
        /// Debounce delay in milliseconds. Each live event that leaves the queue non-empty pushes
        /// the timer's single firing one second out, so a burst is merged only after it pauses.
        /// </summary>
        private const Int32 UPDATE_DELAY_TIMER_INTERVAL = 1000;
        /// <summary>
        /// Number of messages a loader gathers before it merges them early and rechecks whether the
        /// cache already holds enough.
        /// </summary>
        private const Int32 PORTION_COUNT = 500;
        /// <summary>
        /// Width of each history request window; with an end date of 12:00 the first window is
        /// 11:00–12:00.
        /// </summary>
        private const Int32 EVENTS_LOAD_WINDOW_HOURS = 1;

        /// <summary>
        /// Messages kept in the current sort order with no two equal entries; writers and page
        /// readers lock SyncRoot so loaders, the timer and callers see a consistent list.
        /// </summary>
        private readonly SynchronizedCollection<IJournalMessage> _cache;
        /// <summary>
        /// Search and addNewMessages replace this queue rather than clearing it; the drain works on
        /// the instance it took at the swap.
        /// </summary>
        private ConcurrentQueue<IJournalMessage> _newMessageQueue;
        private readonly Subject<IEnumerable<IJournalMessage>> _currentPageDataUpdated;
        private Int32 _pageSize;
        private JournalFilter _eventFilter;
        /// <summary>
        /// Cache index of the first message on the visible page; paging moves it by _pageSize and
        /// clamps it at 0.
        /// </summary>
        private Int32 _currentPageFirstMessageIndex;
        private readonly Timer _updateDelayTimer;
        private readonly JournalsExporter _journalsExporter;
        private readonly IBusinessLayerProvider _businessLayerProvider;

        /// <summary>
        /// Recreated by each Search; loaders capture its token, so a new search or Dispose stops
        /// the previous loading task.
        /// </summary>
        private CancellationTokenSource _cancellationToken;
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        /// <summary>
        /// Holds only live event subscriptions; clearing it disposes them, which is how live
        /// processing is switched off.
        /// </summary>
        private readonly CompositeDisposable _eventSubscriptions = new CompositeDisposable();
        private Boolean _shouldProcessNewEvents;
        private readonly Subject<(String ColumnName, Boolean Ascending)> _sortRequestSubject;
        /// <summary>
        /// Starts false, so the initial order is newest event first.
        /// </summary>
        private Boolean _isAscending;
        /// <summary>
        /// Search resets this to MinValue. While IsEmpty reports it empty, the loader starts at the
        /// filter's end date; otherwise it continues from this time.
        /// </summary>
        private DateTime _batchStartTime = DateTime.MinValue;
        /// <summary>
        /// Default sort column; compareMessages and applySorting also fall back to event time for
        /// any unknown name.
        /// </summary>
        private String _currentSortColumn = nameof(JournalMessage.EventLocalDateTime);
        /// <summary>
        /// Guards the column and direction as a pair, so a comparison never mixes the column of one
        /// request with the direction of another.
        /// </summary>
        private readonly Object _sortLock = new Object();

        private ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// Resolves the business layer through the service locator and wires up the timer and the
        /// sort pipeline. The timer is created unarmed and is only armed by processNewSystemEvent.
        /// </summary>
        public JournalsService()
        {
            _businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();

            _journalsExporter = new JournalsExporter(_businessLayerProvider);

            _currentPageDataUpdated = new Subject<IEnumerable<IJournalMessage>>();
            _sortRequestSubject = new Subject<(String ColumnName, Boolean Ascending)>();

            _cache = new SynchronizedCollection<IJournalMessage>();
            _newMessageQueue = new ConcurrentQueue<IJournalMessage>();
            _pageSize = 0;

            _updateDelayTimer = new Timer(_ =>
            {
                addNewMessages();
            });

            // The subject's subscriber handles each sort request synchronously, so
            // processSortRequest runs on the thread that called SetSort.
            _cleanup.Add(_sortRequestSubject.Subscribe(request =>
            {
                processSortRequest(request.ColumnName, request.Ascending);
            }));

            // Both subjects and the live subscription set are disposed together through _cleanup
            // in Dispose.
            _cleanup.Add(_sortRequestSubject);
            _cleanup.Add(_currentPageDataUpdated);
            _cleanup.Add(_eventSubscriptions);
        }
        
        /// <summary>
        /// Cancels any running load before stopping the timer and the exporter. Disposing the
        /// subjects makes later page updates skip publishing through their IsDisposed check.
        /// </summary>
        public void Dispose()
        {
            _cancellationToken?.Cancel();
            _cancellationToken?.Dispose();

            _updateDelayTimer.Dispose();
            _journalsExporter.Dispose();

            _cleanup.Dispose();
        }

        #region IJournalsService

        /// <summary>
        /// Emits arrays of at most _pageSize messages, copied under the cache lock.
        /// </summary>
        public IObservable<IEnumerable<IJournalMessage>> CurrentPageDataUpdated => _currentPageDataUpdated;

        /// <summary>
        /// Export events are forwarded straight to the exporter, so handlers attach to it directly.
        /// </summary>
        public event EventHandler ExportFinished
        {
            add => _journalsExporter.Finished += value;
            remove => _journalsExporter.Finished -= value;
        }

        public event EventHandler ExportStarted
        {
            add => _journalsExporter.Started += value;
            remove => _journalsExporter.Started -= value;
        }

        public event DataEventHandler<IEnumerable<IJournalMessage>> ExportMessagePortion
        {
            add => _journalsExporter.ExportMessagePortion += value;
            remove => _journalsExporter.ExportMessagePortion -= value;
        }

        public event EventHandler ExportCanceled
        {
            add => _journalsExporter.Canceled += value;
            remove => _journalsExporter.Canceled -= value;
        }

        public event DataEventHandler<Int32> ExportProgressed
        {
            add => _journalsExporter.Progressed += value;
            remove => _journalsExporter.Progressed -= value;
        }

        public Boolean IsPreviousPageAvailable => _currentPageFirstMessageIndex > 0;

        /// <summary>
        /// True only when at least one cached message lies past the current page; for example,
        /// index 0 with a page size of 50 and 120 cached messages gives true.
        /// </summary>
        public Boolean IsNextPageAvailableInCache => _currentPageFirstMessageIndex + _pageSize < _cache.Count;

        /// <summary>
        /// Set while a loader is running; the loader clears it to stop itself once updateCache
        /// finds enough messages cached.
        /// </summary>
        public Boolean IsLoadingProcessActive { get; private set; }

        public Boolean IsExportInProgress => _journalsExporter.IsBusy;

        public void UpdateShouldProcessNewEvents(Boolean shouldProcessNewEvents)
        {
            setShouldProcessNewEvents(shouldProcessNewEvents);
        }

        public void Search(JournalFilter filter, Int32 pageSize, Boolean shouldProcessNewEvents)
        {
            Log.Debug("PerformSearch ; pageSize - {0}, filter - {1}", pageSize, filter.ToString());

            // Cancelling before the reset matters because the old loader checks its token before
            // its final merge and before storing where it stopped.
            _cancellationToken?.Cancel();
            _cancellationToken?.Dispose();
            _cancellationToken = new CancellationTokenSource();

            _batchStartTime = DateTime.MinValue;

            _cache.Clear();
            _currentPageFirstMessageIndex = 0;

            _pageSize = pageSize;

            Guard.LogAndAssert(filter.EndDate >= filter.StartDate, "[SystemJournalDataService]: Wrong datetime filter");

            _eventFilter = filter;

            setShouldProcessNewEvents(false);
            setShouldProcessNewEvents(shouldProcessNewEvents);

            // A fresh queue drops live events that were accepted under the previous filter.
            _newMessageQueue = new ConcurrentQueue<IJournalMessage>();

            // Because _batchStartTime was reset, the first window ends at the filter's end date.
            requestNextDataPortionIfNeeded();
        }

        /// <summary>
        /// Subscribing to live events depends on _eventFilter.Domain: with no filter or no domain,
        /// every root is subscribed. Search sets the filter before calling this so the right
        /// domains are chosen. If the flag is already set, nothing is resubscribed, so Search clears
        /// it first and a changed domain is subscribed anew.
        /// </summary>
        private void setShouldProcessNewEvents(Boolean value)
        {
            if (_shouldProcessNewEvents == value)
            {
                return;
            }

            _shouldProcessNewEvents = value;

            if (_shouldProcessNewEvents)
            {
                var domains = new List<IRootContainer>();

                if (_eventFilter?.Domain == null)
                {
                    domains.AddRange(_businessLayerProvider.RootCollection.Roots);
                }
                else
                {
                    domains.Add(_businessLayerProvider.RootCollection.GetRoot(_eventFilter.Domain));
                }

                foreach (var domain in domains)
                {
                    _eventSubscriptions.Add(domain.NotificationService.Events.Connect(null, false)
                        .Subscribe((event_) =>
                        {
                            if (GrpcEventConverter.TryConvertGrpcEvent(event_, domain.DomainName, out ISystemEvent systemEvent))
                            {
                                processNewSystemEvent(systemEvent);
                            }
                        }));
                }
            }
            else
            {
                _eventSubscriptions.Clear();
            }
        }

        /// <summary>
        /// Runs on the root's notification thread. Rejected events are not enqueued, but they still
        /// re-arm the timer if older events are waiting.
        /// </summary>
        private void processNewSystemEvent(ISystemEvent systemEvent)
        {
            if (isEventAccepted(systemEvent) == true)
            {
                _newMessageQueue.Enqueue(JournalMessage.Create(systemEvent));
            }

            if (_newMessageQueue.Count > 0)
            {
                // A due time with an Infinite period gives a single delayed firing, and each call
                // pushes it later; events arriving every 500 ms keep postponing the drain.
                _updateDelayTimer.Change(UPDATE_DELAY_TIMER_INTERVAL, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Moves forward only when the cache already holds a message beyond the page. It then asks
        /// for more history in every case, so the following page can fill in the background.
        /// </summary>
        public void GetMessagesForNextPage()
        {
            if (IsNextPageAvailableInCache)
            {
                _currentPageFirstMessageIndex += _pageSize;
                updateCurrentPage();
            }

            requestNextDataPortionIfNeeded();
        }

        public void GetMessagesForPreviousPage()
        {
            if (IsPreviousPageAvailable)
            {
                _currentPageFirstMessageIndex -= _pageSize;
                // The clamp matters after UpdatePageSize; for example, index 30 with a new page
                // size of 50 would drop to -20 and is reset to 0.
                if (_currentPageFirstMessageIndex < 0)
                {
                    _currentPageFirstMessageIndex = 0;
                }

                updateCurrentPage();
            }
        }

        /// <summary>
        /// Keeps the first-message index, so the resized page starts at the same message; with an
        /// empty cache nothing is published or loaded.
        /// </summary>
        public void UpdatePageSize(Int32 pageSize)
        {
            if (_pageSize == pageSize)
            {
                return;
            }

            _pageSize = pageSize;

            if (_cache.Count > 0)
            {
                updateCurrentPage();
                requestNextDataPortionIfNeeded();
            }
        }

        public void ExportAllMessages()
        {
            _journalsExporter.ExportAllSystemJournalMessages(_eventFilter);
        }

        public void CancelExport()
        {
            _journalsExporter.Cancel();
        }

        #endregion // IJournalsService

        private void updateCurrentPage()
        {
            IEnumerable<IJournalMessage> result;

            // Slices under SyncRoot but publishes outside the lock, so slow subscribers do not
            // block writers.
            lock (_cache.SyncRoot)
            {
                result = _cache.Skip(_currentPageFirstMessageIndex).Take(_pageSize).ToArray();
            }

            if (_currentPageDataUpdated.IsDisposed == false)
            {
                _currentPageDataUpdated.OnNext(result);
            }
        }
        /// <summary>
        /// Returns true if at least one message was inserted, which tells callers whether the page
        /// must be republished.
        /// </summary>
        private Boolean addNewPortionToCache(IEnumerable<IJournalMessage> journalMessages)
        {
            var resut = false;

            foreach (var result in journalMessages)
            {
                if (tryAddNewResult(result))
                {
                    resut = true;
                }
            }

            return resut;
        }

        /// <summary>
        /// Keeps the cache sorted by inserting the message before the first cached one that
        /// compares greater, or at the end. With newest-first order and cached times 10:05 and
        /// 10:03, a 10:04 message is inserted at index 1. A message equal to a cached one in sort
        /// order goes after it.
        /// </summary>
        private Boolean tryAddNewResult(IJournalMessage message)
        {
            lock (_cache.SyncRoot)
            {
                // A message for which Equals matches a cached one is skipped, so an event seen
                // both live and in history is stored once if the two compare equal.
                if (_cache.Any(item => item.Equals(message)))
                {
                    return false;
                }

                for (var index = 0; index < _cache.Count; index++)
                {
                    var cachedJournalMessage = _cache[index];
                    var compareResult = compareMessages(cachedJournalMessage, message);

                    if (compareResult > 0)
                    {
                        _cache.Insert(index, message);
                        return true;
                    }
                }

                _cache.Add(message);
                return true;
            }
        }

        /// <summary>
        /// Reads the sort under _sortLock, compares ordinal strings or event times, and negates the
        /// result for descending order.
        /// </summary>
        private Int32 compareMessages(IJournalMessage x, IJournalMessage y)
        {
            String columnToSort;
            Boolean ascending;
            
            lock (_sortLock)
            {
                columnToSort = _currentSortColumn;
                ascending = _isAscending;
            }

            var result = columnToSort switch
            {
                nameof(JournalMessage.EventSeverityLocalizedName) => String.Compare(x.EventSeverityLocalizedName,
                    y.EventSeverityLocalizedName, StringComparison.Ordinal),
                nameof(JournalMessage.EventLocalizedDescription) => String.Compare(x.EventLocalizedDescription,
                    y.EventLocalizedDescription, StringComparison.Ordinal),
                _ => x.EventLocalDateTime.CompareTo(y.EventLocalDateTime)
            };

            return ascending ? result : -result;
        }

        /// <summary>
        /// Stops the timer, swaps in a fresh queue and merges the old one; if live processing was
        /// switched off in the meantime, the taken messages are discarded.
        /// </summary>
        private void addNewMessages()
        {
            _updateDelayTimer.Change(Timeout.Infinite, Timeout.Infinite);
            var newMessageQueue = _newMessageQueue;
            _newMessageQueue = new ConcurrentQueue<IJournalMessage>();

            if (_shouldProcessNewEvents == false)
            {
                return;
            }

            if (addNewPortionToCache(newMessageQueue))
            {
                updateCurrentPage();
            }
        }

        private Boolean isEventAccepted(ISystemEvent message)
        {
            return _eventFilter == null || _eventFilter.Accept(message);
        }

        /// <summary>
        /// Requires more than one message beyond the end of the page; for example, index 0 with a
        /// page size of 50 needs at least 52 cached messages.
        /// </summary>
        private Boolean enoughMessagesInCache()
        {
            var index = _currentPageFirstMessageIndex + _pageSize;
            return _cache.Count > index + 1;
        }

        /// <summary>
        /// Starts a background loader unless the cache already covers the next page. Each pass
        /// requests one window from every root in parallel and buffers the results. Loading ends at
        /// the filter start, on cancellation, or once enough messages are cached.
        /// </summary>
        private void requestNextDataPortionIfNeeded()
        {
            if (enoughMessagesInCache())
            {
                return;
            }

            IsLoadingProcessActive = true;
            var token = _cancellationToken.Token;
            Task.Run(async () =>
            {
                var messagesToAdd = new List<IJournalMessage>();

                var batchStartTime = DateTime.MinValue;
                var batchEndTime = DateTime.MinValue;

                // A domain in the filter narrows loading to that root, matching the choice made
                // for live subscriptions.
                var roots = _eventFilter.Domain != null
                    ? new [] { _businessLayerProvider.RootCollection.GetRoot(_eventFilter.Domain) } 
                    : _businessLayerProvider.RootCollection.Roots.ToArray();

                // The search criteria are built once and shared by every window request.
                var filters = new SearchFilterArray();
                filters.Filters.AddRange(_eventFilter.GetSearchFilters());

                try
                {
                    do
                    {
                        // On the first pass the window ends at the filter's end date, or where the
                        // previous load stopped; each later pass steps back one window. With no
                        // earlier load and an end of 12:00, the windows are 11:00–12:00, then
                        // 10:00–11:00.
                        batchEndTime = batchEndTime.IsEmpty()
                            ? (_batchStartTime.IsEmpty() ? _eventFilter.EndDate : _batchStartTime)
                            : addLoadingOffset(batchEndTime);

                        batchStartTime = batchStartTime.IsEmpty() ? (_batchStartTime.IsEmpty() ? addLoadingOffset(_eventFilter.EndDate) : addLoadingOffset(_batchStartTime)) : addLoadingOffset(batchEndTime);
                        
                        // A continuing load that has already passed the filter start with nothing
                        // gathered ends at once, so paging after all history is loaded requests no
                        // empty windows.
                        if (!_batchStartTime.IsEmpty() && batchStartTime < _eventFilter.StartDate && messagesToAdd.Count == 0)
                        {
                            IsLoadingProcessActive = false;
                            break;
                        }

                        // The last window is clipped to the filter start; a start of 10:30 turns a
                        // 10:00–11:00 window into 10:30–11:00.
                        if (batchStartTime < _eventFilter.StartDate)
                        {
                            batchStartTime = _eventFilter.StartDate;
                        }
                        
                        if (token.IsCancellationRequested)
                        {
                            break;
                        }

                        // Roots are queried concurrently. A failed request faults WhenAll and
                        // lands in the general catch, which stops loading.
                        var results = await Task.WhenAll(roots
                            .Select(r =>
                            {
                                return _businessLayerProvider.SystemEventsHistoryManager.RequestEventsAsync(r,
                                    batchStartTime, batchEndTime, filters, token);
                            })).ConfigureAwait(false);

                        // Only ExportEvent results are run through the filter's Accept here; other
                        // events are kept as the history request returned them.
                        messagesToAdd.AddRange(results.SelectMany(e => e).Where(e => (e is ExportEvent) == false || isEventAccepted(e)).Select(JournalMessage.Create));

                        // Merging early lets the page fill before the whole range is walked.
                        // updateCache empties the buffer and clears the loading flag once enough
                        // is cached, which ends the loop.
                        if (messagesToAdd.Count >= PORTION_COUNT)
                        {
                            updateCache(messagesToAdd);

                            if (IsLoadingProcessActive == false)
                            {
                                break;
                            }
                        }
                        
                        if (IsLoadingProcessActive == false || batchStartTime <= _eventFilter.StartDate)
                        {
                            IsLoadingProcessActive = false;
                            break;
                        }
                    }
                    while (token.IsCancellationRequested == false);

                    // Records where this load stopped, after any clipping to the filter start, so
                    // the next request continues from there.
                    if (!token.IsCancellationRequested)
                    {
                        _batchStartTime = batchStartTime;
                    }
                    if (!token.IsCancellationRequested && messagesToAdd.Count > 0)
                    {
                        addNewPortionToCache(messagesToAdd);
                    }

                    // Publishes the page even when nothing new was merged.
                    updateCurrentPage();
                }
                catch (OperationCanceledException)
                {
                    IsLoadingProcessActive = false;
                    Log.Debug("Data loading was cancelled");
                }
                catch (Exception ex)
                {
                    IsLoadingProcessActive = false;
                    Log.Error(ex, "Error loading data portion");
                }

            }, token).AddTaskExceptionLogging();
        }

        /// <summary>
        /// Only a change of column or direction raises a request; the check and the later
        /// assignment in processSortRequest take the lock separately.
        /// </summary>
        public void SetSort(String columnName, Boolean ascending)
        {
            bool sortChanged;
            lock (_sortLock)
            {
                sortChanged = _currentSortColumn != columnName || _isAscending != ascending;
            }

            if (sortChanged)
            {
                _sortRequestSubject.OnNext((columnName, ascending));
            }
        }

        private void updateCache(List<IJournalMessage> messages)
        {
            addNewPortionToCache(messages);
            messages.Clear();
            // For example, index 0 with a page size of 50 and 60 cached messages counts as enough,
            // so the flag turns false and the loader stops after this pass.
            IsLoadingProcessActive = !enoughMessagesInCache();
            updateCurrentPage();
        }

        private DateTime addLoadingOffset(DateTime current)
        {
            return current.AddHours(-EVENTS_LOAD_WINDOW_HOURS);
        }

        /// <summary>
        /// Stores the new sort first so later inserts follow it, then re-sorts the cache and
        /// republishes the current slice.
        /// </summary>
        private void processSortRequest(String columnName, Boolean ascending)
        {
            lock (_sortLock)
            {
                _currentSortColumn = columnName;
                _isAscending = ascending;
            }

            applySorting(columnName, ascending);

            IEnumerable<IJournalMessage> result;
            lock (_cache.SyncRoot)
            {
                result = _cache.Skip(_currentPageFirstMessageIndex).Take(_pageSize).ToArray();
            }

            if (_currentPageDataUpdated.IsDisposed == false)
            {
                _currentPageDataUpdated.OnNext(result);
            }
        }

        /// <summary>
        /// The cache is copied, sorted and swapped back in under the cache lock, so messages added
        /// by a loader or the timer are kept.
        /// </summary>
        private void applySorting(String sortColumn, Boolean isAscending)
        {
            List<IJournalMessage> messages;
            lock (_cache.SyncRoot)
            {
                messages = new List<IJournalMessage>(_cache);

                // Uses the same column mapping as compareMessages, so the re-sorted order matches
                // the order that later inserts keep.
                Func<IJournalMessage, IComparable> sortField = sortColumn switch
                {
                    nameof(JournalMessage.EventSeverityLocalizedName) => m => m.EventSeverityLocalizedName,
                    nameof(JournalMessage.EventLocalizedDescription) => m => m.EventLocalizedDescription,
                    _ => m => m.EventLocalDateTime
                };

                var sortedMessages = isAscending
                    ? messages.OrderBy(sortField).ToList()
                    : messages.OrderByDescending(sortField).ToList();

                _cache.Clear();
                _cache.AddRange(sortedMessages);
            }
        }
    }
}
