/*
 * Base for strategies that collect search fragments on one archive track in portions.
 * SearchForFragments and GetNextResultPortion both send a track data update request and start a
 * background search. Each new search cancels the previous token, and only a run whose token is
 * still current raises SearchFinished. The default SearchAction takes successive positions from
 * the remaining range, up to MAX_RESULT_PORTION_SIZE, and appends them to FoundResults. When more
 * may follow, it adds a terminating fragment at DateTime.MaxValue that marks the list as
 * incomplete. Updaters registered through CreateUpdater are removed on Dispose.
 */
namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Reactive.Disposables;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controllers.Archive;
    using DRAREREX.System.Video.Contracts.Model;
    using DRAREREX.System.Video.OpenGL;
    using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

    public abstract class FragmentsCollectStrategyBase : ICollectFragmentStrategy
    {
        /// <summary>
        /// Maximum fragments per portion. It is also used as the 100 ms polling delay while tracks
        /// are updating.
        /// </summary>
        protected const int MAX_RESULT_PORTION_SIZE = 100;

        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        private readonly IArchiveController _archiveController;

        protected readonly List<SearchFragment> FoundResults = new List<SearchFragment>();

        private TimeRange _searchRange;

        /// <summary>
        /// Replaced on every performSearch. Comparing against this reference tells a finishing run
        /// whether it is still the current search.
        /// </summary>
        private CancellationTokenSource _searchToken = new CancellationTokenSource();

        private readonly string _traceId;

        private readonly IPositionSearchStrategy _positionSearchStrategy;

        protected FragmentsCollectStrategyBase(
            IArchiveModel model,
            IArchiveController archiveController,
            Guid trackId,
            TimeRange range,
            SearchFragmentEventFilter filter)
        {
            _archiveController = archiveController;
            Model = model;
            TrackId = trackId;
            _traceId = Log.GetNextTraceId();

            // _searchRange starts equal to Range, but its begin moves forward after each portion
            // while Range stays fixed.
            Range = _searchRange = range;
            Filter = filter;

            Model.ResetExtendedCacheData(TrackId);
            _positionSearchStrategy = model.CreatePositionSearchStrategy(new SearchFragmentDataFilter(filter));

            // Disposing the strategy cancels any running search through this registration.
            _cleanup.Add(Disposable.Create(() =>
            {
                StopSearch();
            }));
        }

        public event DataEventHandler<TimeRange> SearchStarted;

        public event DataEventHandler<TimeRange> SearchFinished;

        public event DataEventHandler<Pair<IEnumerable<SearchFragment>, bool>> FragmentsFound;

        protected bool IsDisposed => _cleanup.IsDisposed;

        private ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        protected IArchiveModel Model { get; }

        protected Guid TrackId { get; }

        protected TimeRange Range { get; }

        protected SearchFragmentEventFilter Filter { get; }

        protected virtual bool WaitForTracksUpdating => false;

        public virtual void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            _cleanup.Dispose();
        }

        public void SearchForFragments()
        {
            OnSearchStarted(Range);
            RequestTrackUpdate();
            performSearch();
        }

        public virtual void GetNextResultPortion()
        {
            // While the list still ends with the terminating fragment, that marker is dropped
            // before the results are re-sent, so the next portion is appended after real
            // fragments. The whole accumulated list, not only the new portion, is sent each time.
            if (!SearchCompleted(FoundResults))
            {
                FoundResults.RemoveAt(FoundResults.Count - 1);
            }

            OnFragmentsFound(FoundResults);

            RequestTrackUpdate();
            performSearch();
        }

        private void addDisposable(IDisposable disposable)
        {
            if (IsDisposed)
            {
                return;
            }

            _cleanup.Add(disposable);
        }

        /// <summary>
        /// Creates an updater for this track and calls RemoveUpdater for that type right after.
        /// Both the removal and the updater are registered for disposal, and default is returned
        /// when the model creates none.
        /// </summary>
        protected T CreateUpdater<T>()
            where T : ITrackDataUpdaterPart
        {
            var updater = Model.CreateUpdater<T>(TrackId);
            if (updater == null)
            {
                return default(T);
            }

            Model.RemoveUpdater<T>(TrackId);
            addDisposable(Disposable.Create(() => removeUpdater<T>()));

            addDisposable(updater);

            return updater;
        }

        /// <summary>
        /// Completed means the list is empty or its last fragment is not the terminating one. For
        /// example, [a, b, terminator] gives false and [a, b] gives true.
        /// </summary>
        protected bool SearchCompleted(IEnumerable<SearchFragment> foundResults)
        {
            var last = foundResults.LastOrDefault();
            if (last == null)
            {
                return true;
            }

            return last.FragmentPosition.Position.Equals(DateTime.MaxValue) == false;
        }

        private void performSearch()
        {
            // Cancels the previous run before a new token becomes current.
            StopSearch();

            var searchToken = new CancellationTokenSource();
            _searchToken = searchToken;

           // The token is passed to StartNew, so a run cancelled before it starts never calls
           // BeginSearch. Once started, cancellation is checked inside the delegate.
           Task.Factory.StartNew(async () =>
            {
                // Paired with EndSearch in finally, so each started run ends its search on the
                // controller even on an early return, cancellation or error.
                _archiveController.BeginSearch();

                try
                {
                    Log.Debug(_traceId + " Start search action for timeRange=" + Range.ToShortString());

                    if (searchToken.IsCancellationRequested)
                    {
                        return;
                    }

                    if (WaitForTracksUpdating)
                    {
                        // Polls every MAX_RESULT_PORTION_SIZE milliseconds until track updating
                        // stops or the search is cancelled.
                        while (Model.IsTracksUpdating && !searchToken.IsCancellationRequested)
                        {
                            await Task.Delay(MAX_RESULT_PORTION_SIZE);
                        }
                    }

                    if (searchToken.IsCancellationRequested)
                    {
                        return;
                    }

                    BeforeSearchAction();

                    SearchAction();
                    // A newer performSearch replaces _searchToken, so a superseded run ends
                    // silently without SearchFinished.
                    if (ReferenceEquals(_searchToken, searchToken))
                    {
                        OnSearchFinished(Range);
                    }
                }
                catch (TaskCanceledException)
                {
                    Log.Debug(_traceId + " Search canceled");
                }
                catch (Exception exc)
                {
                    // A gRPC Cancelled status is logged as a cancellation, not an error.
                    if (exc is Grpc.Core.RpcException rpcExc && rpcExc.StatusCode == Grpc.Core.StatusCode.Cancelled)
                    {
                        Log.Debug(_traceId + " Search canceled");
                        return;
                    }

                    Log.Error(exc, _traceId + " Exception trying search");
                }
                finally
                {
                    _archiveController.EndSearch();
                }
            }, searchToken.Token, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Cancels and disposes the current token. It is also reached from OnSearchFinished and
        /// from the Dispose registration.
        /// </summary>
        protected virtual void StopSearch()
        {
            if (!_searchToken.IsCancellationRequested)
            {
                _searchToken.Cancel();
            }

            _searchToken.Dispose();
        }

        protected virtual void BeforeSearchAction()
        {
        }

        /// <summary>
        /// Collects up to MAX_RESULT_PORTION_SIZE fragments. For example, with 100 already
        /// collected, finding a 101st position stops the loop and sets hasLastFragment, and a
        /// position beyond _searchRange.End does the same. When the position strategy reports no
        /// further position, the loop ends without the marker.
        /// </summary>
        protected virtual void SearchAction()
        {
            var searchResults = new List<SearchFragment>();

            _positionSearchStrategy.ResetCache();

            var searchBeginPosition = _searchRange;
            bool hasLastFragment = false;
            SearchFragment resultFragment = default(SearchFragment);

            while (true)
            {
                if (!_positionSearchStrategy.GetNextPosition(TrackId, searchBeginPosition, out resultFragment))
                {
                    break;
                }

                bool isResultPortionLargerThanExpected = searchResults.Count == MAX_RESULT_PORTION_SIZE;

                if (resultFragment.FragmentPosition.Position > _searchRange.End
                    || isResultPortionLargerThanExpected)
                {
                    hasLastFragment = true;
                    break;
                }

                searchResults.Add(resultFragment);
                // The next lookup starts at the fragment just found.
                searchBeginPosition = new TimeRange(resultFragment.FragmentPosition.Position, searchBeginPosition.End);
            }

            // The next portion resumes from the last accepted fragment's position and keeps the
            // original end.
            _searchRange = new TimeRange(searchBeginPosition.Begin, _searchRange.End);

            // Only the new portion is sorted by position before it is appended.
            FoundResults.AddRange(searchResults.OrderBy(item => item.FragmentPosition.Position));

            if (hasLastFragment)
            {
                FoundResults.Add(GetTerminatingFragment());
            }

            OnFragmentsFound(FoundResults);
        }

        protected SearchFragment GetTerminatingFragment()
        {
            // отправляем фейковый фргамент с переместился в самый конец
            return new SearchFragment(
                new FragmentPosition(
                    new TimeRange(DateTime.MaxValue, DateTime.MaxValue),
                    SeekPosition.Last), default(Guid));
        }

        protected virtual void RequestTrackUpdate()
        {
            // The final flag is true only for AlertFragmentsCollectStrategy instances.
            Model.SendTrackDataUpdateRequest(TrackId, _searchRange, this is AlertFragmentsCollectStrategy);
        }

        protected void OnFragmentsFound(IEnumerable<SearchFragment> data)
        {
            // Subscribers receive the list together with its completion state from
            // SearchCompleted.
            FragmentsFound.Call(this, new Pair<IEnumerable<SearchFragment>, bool>(data, SearchCompleted(data)));
        }

        protected virtual void OnSearchStarted(TimeRange range)
        {
            SearchStarted.Call(this, range);
        }

        protected virtual void OnSearchFinished(TimeRange range)
        {
            SearchFinished.Call(this, range);

            Log.Debug(_traceId + " Search action completed for timeRange=" + Range.ToShortString());

            // Releases the token once the finish has been reported.
            StopSearch();
        }

        private void removeUpdater<T>() where T : ITrackDataUpdaterPart
        {
            Model.RemoveUpdater<T>(TrackId);
        }
    }
}
