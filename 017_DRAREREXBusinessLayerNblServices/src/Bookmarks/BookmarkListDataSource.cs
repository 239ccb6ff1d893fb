/*
 * Keeps a cache of bookmark proxies, keyed by Id, filled from two sources: server queries driven
 * by the search filter's period, cameras and keywords, and live added, updated and removed events
 * from a bookmark observer. Bind pipes the cache through filter, sort and paging stages into a
 * read-only collection on the main thread. It returns a disposable that stops the loader, clears
 * the cache and ends that pipeline. Each new load cancels the previous one through a serial
 * disposable, and a progress tracker reports while loads run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Primitive;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using ObservableExtensions = DRAREREX.Framework.Utility.ObservableExtensions;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using TimeRange = DRAREREX.Framework.Utility.TimeRange;

namespace DRAREREX.BusinessLayer.NblServices.Bookmarks
{
    public class BookmarkListDataSource : BaseNotifyPropertyChanged, IBookmarkListDataSource
    {
        /// <summary>
        /// Owns the camera subscription, loader slot, progress tracker, cache and event
        /// subscriptions, so Dispose releases all of them together.
        /// </summary>
        private readonly CompositeDisposable _cleanup;
        private readonly IProgressTracker _progressTracker;
        /// <summary>
        /// Keying by Id means a bookmark arriving from both a query and an event replaces the
        /// existing entry instead of adding a duplicate.
        /// </summary>
        private readonly SourceCache<BookmarkProxy, string> _sourceCache;
        /// <summary>
        /// Holds only the current load's cancellation; assigning a new one disposes the old, which
        /// cancels its token.
        /// </summary>
        private readonly SerialDisposable _loaderDisposable;
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<BookmarkListDataSource>();

        public BookmarkListDataSource(IObservable<IReadOnlyCollection<ICameraAdapter>> selectedCamerasChanged)
        {
            _loaderDisposable = new SerialDisposable();
            
            SearchFilter = new BookmarkSearchFilter();
            PageParameters = new PageParameterData(1, 100);
            // Default order is newest first, by the bookmark's local begin time.
            SortParameters = new SortParameterData(SortExpressionComparer<BookmarkProxy>.Descending(b =>
                b.LocalTimeRange.Begin));
            
            _sourceCache = new SourceCache<BookmarkProxy, string>(x => x.Id);
            
            _progressTracker = new ProgressTracker((IScheduler)null);
            
            // Writing the cameras into the filter is what triggers a reload through
            // populateSourceCache.
            var subscription = selectedCamerasChanged.Subscribe(cameras => SearchFilter.SelectedCameras = cameras);
                
            // Event subscriptions start here, so live changes reach the cache even before Bind is
            // called.
            _cleanup = new CompositeDisposable(subscription, _loaderDisposable, _progressTracker, _sourceCache,
                subscribeBookmarksChanges());
        }

        /// <inheritdoc />
        public IObservable<bool> InProgress => _progressTracker;
        
        public BookmarkSearchFilter SearchFilter { get; }

        public PageParameterData PageParameters { get; }
        
        public SortParameterData SortParameters { get; }
        
        public void Dispose()
        {
            _cleanup.Dispose();
        }
        
        public IDisposable Bind(out ReadOnlyObservableCollection<BookmarkProxy> data)
        {
            var loader = populateSourceCache();
            // The predicate is rebuilt after 250 ms without filter changes; StartWith supplies one
            // at once, so Filter emits without waiting for a first change.
            var filterChanged = SearchFilter.WhenAnyPropertyChanged()
                .Throttle(TimeSpan.FromMilliseconds(250))
                .StartWith(SearchFilter)
                .Select(buildFilter);
            var sortChanged = SortParameters.WhenValueChanged(t => t.Comparer)
                .ObserveOnBackground();
            // Repeated page requests are dropped, and Sample passes on at most the latest one
            // every 100 ms.
            var pageChanged = PageParameters.WhenChanged(vm => vm.PageSize, vm => vm.CurrentPage, 
                    (_, size, page) => new PageRequest(page, size))
                .StartWith(PageParameters.PageRequest)
                .DistinctUntilChanged()
                .Sample(TimeSpan.FromMilliseconds(100));
                
            // The PageRequest given to the pager's StartWith below is read after this call, while
            // the one in pageChanged above was read before it.
            PageParameters.Reset();
            
            // Stages run as filter, then sort, then page; PageParameters is updated from each page
            // response on the main thread before the collection is bound.
            var bind = _sourceCache
                .Connect()
                .Filter(filterChanged)
                .Sort(sortChanged)
                // DynamicData 8's pager pages by its own default until a request comes; the sampled requests start late.
                .Page(pageChanged.StartWith(PageParameters.PageRequest))
                .ObserveOnMain()
                .Do(changes => PageParameters.Update(changes.Response))
                .Bind(out data)
                .DisposeMany()
                .RetryWithBackOff((Exception onError, int failureCount) =>
                {
                    // Every pipeline error is logged and the pipeline resubscribes after a fixed
                    // 100 ms, whatever the failure count.
                    Log.Error(onError, "");
                    return TimeSpan.FromMilliseconds(100);
                })
                .Subscribe();

            // Clearing on dispose means a later Bind starts from an empty cache and reloads it.
            var clear = Disposable.Create(_sourceCache.Clear);
            
            // CompositeDisposable disposes in insertion order, so the loader stops before the
            // cache is cleared and the binding ends.
            return new CompositeDisposable(loader, clear, bind);
        }

        private static Func<BookmarkProxy, bool> buildFilter(BookmarkSearchFilter filter) => filter.Match;

        private IDisposable subscribeBookmarksChanges()
        {
            // The observer is resolved once, and its events are subscribed by name.
            var events = DependencyInjector.ServiceLocator.GetInstance<IBookmarkObserver>();
            var added = Observable.FromEventPattern<DataEventArgs<Bookmark>>(events, "BookmarkAdded")
                .Select(ep => ep.EventArgs.Data);
            var updated = Observable.FromEventPattern<DataEventArgs<Bookmark>>(events, "BookmarkUpdated")
                .Select(ep => ep.EventArgs.Data);
            var removed = Observable.FromEventPattern<DataEventArgs<string>>(events, "BookmarkRemoved")
                .Select(ep => ep.EventArgs.Data)
                .Subscribe(id => _sourceCache.RemoveKey(id));
            
            var changes = added.Merge(updated)
                .Subscribe(bookmark =>
                {
                    // The root is looked up per event from the bookmark's domain, so proxies from
                    // different domains keep their own root.
                    var root = DependencyInjector.ServiceLocator
                        .GetInstance<IBusinessLayerProvider>().RootCollection
                        .GetRoot(bookmark.Domain);
                    _sourceCache.AddOrUpdate(new BookmarkProxy(bookmark, root));
                });

            return new CompositeDisposable(changes, removed);
        }

        private IDisposable populateSourceCache()
        {
            // Only period, camera or keyword changes trigger a load; an empty period is skipped,
            // and bursts settle for 350 ms.
            return SearchFilter.WhenChanged(t => t.Period, t => t.SelectedCameras, t => t.Keywords, (f, p, c, k) => f)
                .Where(f => !f.Period.IsEmpty())
                .Throttle(TimeSpan.FromMilliseconds(350))
                .Select(filter =>
                {
                    // The cancellation is swapped in as soon as a filter arrives, before Concat
                    // runs it, so a newer filter cancels both running and queued loads.
                    var cancellation = new CancellationDisposable();
                    _loaderDisposable.Disposable = cancellation;
                    var token = cancellation.Token;
                    var period = filter.Period;
                    var cameras = filter.SelectedCameras;
                    var keywords = filter.Keywords;

                    // Concat runs these one at a time; a load superseded while queued finds its
                    // token already cancelled and returns without querying.
                    return Observable.FromAsync(async _ =>
                    {
                        if (token.IsCancellationRequested) return;

                        await _progressTracker.Run(() => addOrUpdateBookmarksAsync(period, cameras, keywords, token))
                            .ConfigureAwait(false);
                    });
                })
                .Concat()
                .Subscribe();
        }

        private async Task addOrUpdateBookmarksAsync(TimeRange period,
            IReadOnlyCollection<ICameraAdapter> cameras, string keywords,
            CancellationToken token)
        {
            var rootCollection = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection;
            // Cameras are grouped by domain and each group is queried against its own root in
            // parallel; for example, A and B in domain X and C in Y give two requests. With no
            // cameras, one request goes to MainRoot with an empty camera list.
            var tasks = cameras.Any()
                ? cameras.GroupBy(camera => camera.Domain).Select(grouping =>
                    loadBookmarksAsync(rootCollection.GetRoot(grouping.Key), period, grouping, keywords, token))
                : new[] {loadBookmarksAsync(rootCollection.MainRoot, period, cameras, keywords, token)};

            await Task.WhenAll(tasks).ConfigureAwait(false);
        }
        
        private async Task loadBookmarksAsync(IRootContainer root, TimeRange period,
            IEnumerable<ICameraAdapter> cameras, string keywords, CancellationToken token)
        {
            try
            {
                // A domain with no resolved root is skipped without logging.
                if (root is null) return;

                // Results come back in pages of 100; null keywords become an empty message filter.
                var request = new ListBookmarksRequest
                {
                    Range = period.LocalToTimeRangeTS(),
                    PageSize = 100,
                    Filter = new Filter {CameraAccessPoints = {cameras.Select(camera => camera.Name)}, Message = keywords ?? ""}
                };
                
                // The iterator is disposed asynchronously when the scope ends, also on error or
                // cancellation.
                await using var bookmarkIterator = new ListBookmarkIterator(root, request, token);
                // Each page is turned into proxies and added to the cache as one batch as soon as
                // it arrives, so the view fills in progressively.
                await bookmarkIterator
                    .Select(items => items.Select(item => new BookmarkProxy(item, root)))
                    .ForEachAsync(items => _sourceCache.AddOrUpdate(items), token)
                    .ConfigureAwait(false);
            }
            catch (TaskCanceledException)
            {
                // This exception is expected
            }
            catch (Grpc.Core.RpcException e) when (e.StatusCode == Grpc.Core.StatusCode.Unimplemented)
            {
                // Only Unimplemented is logged as a warning; any other RPC failure falls through to
                // the general catch below and is logged as an error.
                Log.Warn("BookmarkService is not implemented by server");
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so one domain's failure does not fault
                // Task.WhenAll for the other domains.
                Log.Error(e, "");
            }
        }
    }
}
