/*
 * Collects alert events of the given flag types from one track's archive and turns them into
 * search fragments. SearchAction sets the query on a typed updater part, subscribes to its events
 * and injects it into the model. Each FragmentDownloaded pulls matching events from the model into
 * a de-duplicating queue and emits up to 100 fragments per portion, closing a full portion with a
 * terminating fragment. GetNextResultPortion releases the next batch. RequestCompleted finishes
 * the search and removes the updater.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    /// <summary>
    /// Command, asynchronously searches for the track alert event within the archive of specified track and specified period.
    /// </summary>
    public abstract class TrackAlertEventCollectStrategy<TTrackUpdater> : FragmentsCollectStrategyBase
        where TTrackUpdater : ITrackDataUpdaterPart
    {
        private ConcurrentQueue<ITimelineTrackAlertEventData> _dataQueue = new ConcurrentQueue<ITimelineTrackAlertEventData>();
        /// <summary>
        /// Acts as a set mirroring the queue; the byte value is unused. It keeps an event from
        /// being queued twice while it waits.
        /// </summary>
        private ConcurrentDictionary<ITimelineTrackAlertEventData, byte> _dataUniqueElement = new ConcurrentDictionary<ITimelineTrackAlertEventData, byte>();
        private bool _isRequestCompleted;
        private bool _isSearchFinished;
        /// <summary>
        /// Counts fragments emitted in the current portion. The value -1 marks a full portion
        /// waiting for GetNextResultPortion, and it stops trySendResultPortion from adding more.
        /// </summary>
        private int _obtainedEventsCount;
        private readonly FlagType[] _flags;

        #region .ctor
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="model">Player model.</param>
        /// <param name="archiveController">Archive controller.</param>
        /// <param name="trackId">Track, on which to seek.</param>
        /// <param name="range">Time range within which to search.</param>
        /// <param name="flags">Desired alert flags.</param>
        protected TrackAlertEventCollectStrategy(
            IArchiveModel model, IArchiveController archiveController, Guid trackId, TimeRange range,
            FlagType[] flags)
            : base(model, archiveController, trackId, range, new SearchFragmentEventFilter())
        {
            _flags = flags;
            // Created once per instance and reused by every search run, so SearchAction must
            // detach its handlers before attaching them again.
            Updater = CreateUpdater<TTrackUpdater>();
        }
        #endregion

        #region Implementation of IDisposable
        public override void Dispose()
        {
            if (IsDisposed)
                return;

            if (Updater != null)
            {
                Updater.FragmentDownloaded -= dataUpdaterPart_FragmentDownloaded;
                Updater.RequestCompleted -= dataUpdaterPart_RequestCompleted;
            }

            base.Dispose();
        }
        #endregion

        #region Implementation of ICommand
        public override void GetNextResultPortion()
        {
            // Drops the last entry, which in a paged search is the terminating fragment that
            // trySendResultPortion appended.
            if (!SearchCompleted(FoundResults))
                FoundResults.RemoveAt(FoundResults.Count - 1);

            if (QueueCount == 0)
                return;

            _obtainedEventsCount = 0;
            trySendResultPortion();
        }
        #endregion

        #region Overrides of SearchCommand
        protected override void BeforeSearchAction()
        {
            _dataQueue = new ConcurrentQueue<ITimelineTrackAlertEventData>();
            _dataUniqueElement = new ConcurrentDictionary<ITimelineTrackAlertEventData, byte>();
            base.BeforeSearchAction();
        }

        protected override void SearchAction()
        {
            _isRequestCompleted = false;
            _isSearchFinished = false;
            _obtainedEventsCount = 0;

            var actualRange = getCorrectedQueryRange();
            SetQuery(Updater, actualRange);

            // Removing before adding keeps exactly one subscription per handler when the same
            // updater is reused by a second search.
            Updater.FragmentDownloaded -= dataUpdaterPart_FragmentDownloaded;
            Updater.RequestCompleted -= dataUpdaterPart_RequestCompleted;
            Updater.FragmentDownloaded += dataUpdaterPart_FragmentDownloaded;
            Updater.RequestCompleted += dataUpdaterPart_RequestCompleted;

            Model.InjectUpdater(TrackId, Updater, actualRange);
        }

        protected override void StopSearch()
        {
            Updater?.CancelRequest();
            base.StopSearch();
        }

        protected override void OnSearchFinished(TimeRange range)
        {
            // The base class may call this before the updater reports completion. The guard makes
            // the first call after RequestCompleted the only one that removes the updater and
            // finishes the search.
            if (!_isRequestCompleted || _isSearchFinished) return;

            _isSearchFinished = true;
            Model.RemoveUpdater<TTrackUpdater>(TrackId);
            base.OnSearchFinished(range);
        }
        #endregion

        protected virtual void SetupFragment(ITimelineTrackAlertEventData data, SearchFragment fragment)
        {}

        protected abstract void SetQuery(TTrackUpdater updater, TimeRange range);

        protected TTrackUpdater Updater { get; }

        #region Event's handlers
        private void dataUpdaterPart_FragmentDownloaded(object sender, KeyValueDataEventArgs<TimeRange, ITrackParams> e)
        {
            processPartiallyLoadedResults(e.Key);
        }

        private void dataUpdaterPart_RequestCompleted(object sender, EventArgs e)
        {
            _isRequestCompleted = true;
            OnSearchFinished(Range);
        }
        #endregion

        private int QueueCount => _dataQueue.Count;

        private void tryEnqueue(ITimelineTrackAlertEventData item)
        {
            if (!_dataUniqueElement.TryAdd(item, 0))
                return;

            _dataQueue.Enqueue(item);
        }

        private bool tryDequeue(out ITimelineTrackAlertEventData item)
        {
            // Removing the event from the set here lets it pass the ContainsKey filter again in a
            // later download.
            return _dataQueue.TryDequeue(out item) && _dataUniqueElement.TryRemove(item, out _);
        }

        private void processPartiallyLoadedResults(TimeRange range)
        {
            // Only events whose flag type is in _flags and which are not already queued are taken
            // from the model.
            var newEvents = Model.ExtractExtendedTrackData(TrackId, range,
                e => e.AlertFlag.Type.In(_flags) && !_dataUniqueElement.ContainsKey(e));

            if (!newEvents.Any()) return;

            newEvents.ForEach(tryEnqueue);
            trySendResultPortion();
        }

        private void trySendResultPortion()
        {
            if (QueueCount == 0) return;

            // With 250 queued events, the first call adds 100 fragments, sets the count to -1 and
            // appends a terminator. Later downloads only enqueue events, until
            // GetNextResultPortion resets the count and releases the next 100.
            if (_obtainedEventsCount >= 0)
            {
                while (_obtainedEventsCount < 100 && tryDequeue(out var alertEvent))
                {
                    var updatedFragment = FragmentSkippingCalculator.CreateAlertFragmentPosition(alertEvent, SeekPosition.Begin);

                    // Events with no recording around them are skipped and do not count toward the
                    // 100.
                    if (!checkAndAdjustToRecordStart(updatedFragment))
                        continue;

                    SetupFragment(alertEvent, updatedFragment);
                    FoundResults.Add(updatedFragment);
                    _obtainedEventsCount++;
                }
            }

            if (_obtainedEventsCount >= 100 && QueueCount > 0)
            {
                _obtainedEventsCount = -1;
                FoundResults.Add(GetTerminatingFragment());
            }

            // The whole accumulated FoundResults list is reported, not just this portion's
            // additions.
            OnFragmentsFound(FoundResults);
        }

        private bool checkAndAdjustToRecordStart(SearchFragment fragment)
        {
            // The window lasts at least Constants.ALERT_ARCHIVE_DELAY from the fragment's start,
            // so a zero-length alert still finds the recording that covers it.
            var range = new TimeRange(fragment.FragmentPosition.Fragment.Begin, MathHelper.Max(fragment.FragmentPosition.Fragment.End, fragment.FragmentPosition.Fragment.Begin + Constants.ALERT_ARCHIVE_DELAY));
            var recordRange = default(TimeRange);
            if (!Model.HasRecord(TrackId, range, out recordRange))
                return false;

            fragment.FragmentPosition.AdjustToRecordStart(recordRange);
            return true;
        }

        private TimeRange getCorrectedQueryRange()
        {
            var archiveBorders = Updater.Track.ArchiveFragments.ArchiveBorders;
            // The search range is narrowed to start no earlier than the archive's first record and
            // to end no later than the current time.
            return new TimeRange(MathHelper.Max(Range.Begin, archiveBorders.Begin), MathHelper.Min(Range.End, DateTime.Now));
        }
    }

}
