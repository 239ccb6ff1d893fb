/*
 * Collects alert search results for one track and hands them to the client in portions of at most
 * 100 fragments. For a plain alert search it injects the track's alert updater part into the model
 * for the search range, turns each downloaded piece into fragments, and finishes once the updater
 * reports completion near the requested borders. Detector-event searches read detector data in one
 * go, and any other search falls back to the base strategy. Found fragments wait in a queue;
 * trySendResultPortion moves them into FoundResults and adds a terminating fragment when more
 * remain, and GetNextResultPortion drops the last entry while the search is incomplete before
 * releasing the next portion.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL;
using DRAREREX.System.Video.OpenGL.Archive;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;
using ITrackParams = DRAREREX.Framework.UI.Contracts.ITrackParams;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    /// <summary>
    ///     Стратегия поиска тревог.
    /// </summary>
    /// <remarks> Ограничение выборки в 100 элементов с терминатором. </remarks>
    internal class AlertFragmentsCollectStrategy : FragmentsCollectStrategyBase
    {
        /// <summary>
        ///     Максимальное количество найденных результатов за один вызов GetNextResultPortion. 
        /// </summary>
        private const int CAPACITY_TARGET = 100;

        /// <summary>
        /// Holds fragments found but not yet handed out; BeforeSearchAction replaces it with a new
        /// queue for each search, and downloads and detector extraction both feed it.
        /// </summary>
        private ConcurrentQueue<SearchFragment> _fragmentsQueue = new ConcurrentQueue<SearchFragment>();

        /// <summary>
        ///     Требуется для того, чтобы не было дублирования фрагментов, т.к. уже отображённые фрагменты за текущий
        ///     интервал поиска могут прийти ещё раз.
        /// </summary>
        private ConcurrentDictionary<ITimelineTrackAlertEventData, byte> _processedAlerts = new ConcurrentDictionary<ITimelineTrackAlertEventData, byte>();

        /// <summary>
        /// Fetched again by setQueryForUpdater at search start and on every ArchiveChanged, so it
        /// can be null when the track has no alert part, which makes SearchAction do nothing.
        /// </summary>
        private TrackDataUpdaterAlertPart _dataUpdaterAlertPart;
        /// <summary>
        /// Only used to pass the heat-map flag and to read the heat map; Dispose sets its flag back
        /// to false.
        /// </summary>
        private TrackDataUpdaterDetectorTriggeringPart _dataUpdaterDetectorTriggerPart;

        /// <summary>
        /// Copied into the detector updater part's IsHeatMap each time setQueryForUpdater runs.
        /// </summary>
        private readonly bool _isHeatMap;

        /// <summary>
        /// Set only by dataUpdaterAlertPart_RequestCompleted; OnSearchFinished ignores calls until
        /// it is true and _isSearchFinished is false, so the finish logic runs once per request.
        /// </summary>
        private bool _isRequestCompleted;
        private bool _isSearchFinished;

        /// <summary>
        ///     Количество фрагментов, выданных клиенту в текущей порции. Если достигает <see cref="CAPACITY_TARGET" /> при
        ///     оставшихся в очереди фрагментах, то добавляется терминирующий фрагмент и счётчик сбрасывается: '<see cref="_obtainedEventsCount" />
        ///     = -1'.
        /// </summary>
        private int _obtainedEventsCount;

        /// <summary>
        /// Range of the request in flight; cleared after the first matching completion so later
        /// RequestCompleted events are ignored.
        /// </summary>
        private TimeRange? _requestedRange;

        public AlertFragmentsCollectStrategy(IArchiveModel model, DRAREREX.System.Video.Contracts.Controllers.Archive.IArchiveController archiveController, Guid trackId, SearchFragmentEventFilter eventFilter, TimeRange range, bool isHeatMap)
            : base(model, archiveController, trackId, range, eventFilter)
        {
            _isHeatMap = isHeatMap;
        }

        /// <remarks> При поиске тревог данные updater'а внедряются в трек
        ///     (<see cref="AlertFragmentsCollectStrategy.setQueryForUpdater" />, <see cref="AlertFragmentsCollectStrategy.dataUpdaterAlertPart_RequestCompleted" />)
        ///     и обрабатываются по мере загрузки, без ожидания обновления треков. </remarks>
        /// <returns> <c>true</c>, если не поиск тревог (a detector-event search is not one: it reads the loaded tracks). </returns>
        protected override bool WaitForTracksUpdating => !isAlertSearch() || isDetectorEventsSearch();

        protected override void BeforeSearchAction()
        {
            // Reset before the base action so alerts shown in a previous search can be queued
            // again and the portion counter starts at 0.
            _processedAlerts.Clear();
            _fragmentsQueue = new ConcurrentQueue<SearchFragment>();
            _obtainedEventsCount = 0;
            base.BeforeSearchAction();
        }

        protected override void OnSearchStarted(TimeRange range)
        {
            base.OnSearchStarted(range);
            setQueryForUpdater();
            // Removing before adding keeps a single subscription when the search is started more
            // than once.
            Model.ArchiveChanged -= model_ArchiveChanged;
            Model.ArchiveChanged += model_ArchiveChanged;
        }

        protected override void SearchAction()
        {
            if (isDetectorEventsSearch())
            {
                searchDetectorEvents();
                return;
            }
            
            if (WaitForTracksUpdating)
            {
                base.SearchAction();
                return;
            }

            // Without an alert updater part nothing is injected and no completion event will ever
            // arrive.
            if (_dataUpdaterAlertPart == null)
                return;

            _isRequestCompleted = false;
            _isSearchFinished = false;
            _obtainedEventsCount = 0;
            // Snapshot of Range that the completion handler compares the reported range against.
            _requestedRange = Range;

            _dataUpdaterAlertPart.FragmentDownloaded += dataUpdaterAlertPart_FragmentDownloaded;
            _dataUpdaterAlertPart.RequestCompleted += dataUpdaterAlertPart_RequestCompleted;

            // From here, results arrive through FragmentDownloaded and completion through
            // RequestCompleted, not through the base track update.
            Model.InjectUpdater(TrackId, _dataUpdaterAlertPart, Range);
        }

        protected override void OnSearchFinished(TimeRange range)
        {
            if (WaitForTracksUpdating)
            {
                base.OnSearchFinished(range);
                return;
            }

            // Calls made before the updater reports completion, or a second call after finishing,
            // return without unsubscribing or notifying the base.
            if (!_isRequestCompleted || _isSearchFinished)
                return;

            _isSearchFinished = true;
            
            if (_dataUpdaterAlertPart != null)
            {
                _dataUpdaterAlertPart.FragmentDownloaded -= dataUpdaterAlertPart_FragmentDownloaded;
                _dataUpdaterAlertPart.RequestCompleted -= dataUpdaterAlertPart_RequestCompleted;
            }
            base.OnSearchFinished(range);
        }

        public override void Dispose()
        {
            if (IsDisposed)
                return;

            Model.ArchiveChanged -= model_ArchiveChanged;

            if (_dataUpdaterAlertPart != null)
            {
                _dataUpdaterAlertPart.FragmentDownloaded -= dataUpdaterAlertPart_FragmentDownloaded;
                _dataUpdaterAlertPart.RequestCompleted -= dataUpdaterAlertPart_RequestCompleted;
                // Clears the query given to the shared updater part by setQueryForUpdater.
                _dataUpdaterAlertPart.SetQuery(null);
            }

            if (_dataUpdaterDetectorTriggerPart != null)
            {
                _dataUpdaterDetectorTriggerPart.IsHeatMap = false;
            }

            base.Dispose();
        }

        public override void GetNextResultPortion()
        {
            if (isDetectorEventsSearch())
            {
                sendNextQueuedResultPortion();
                return;
            }
            
            // The base strategy handles portions for track-based searches only while
            // SearchCompleted reports the results are not complete; otherwise the queued path is
            // used.
            if (WaitForTracksUpdating && !SearchCompleted(FoundResults))
            {
                base.GetNextResultPortion();
                return;
            }
                            
            sendNextQueuedResultPortion();
        }

        private void sendNextQueuedResultPortion()
        {
            // While the search is incomplete, the last entry is dropped; on the queued path, the
            // last entry added when a portion overflowed is the terminating fragment.
            if (!SearchCompleted(FoundResults))
                FoundResults.RemoveAt(FoundResults.Count - 1);

            if (_fragmentsQueue.Count == 0)
                return;

            // Resetting the counter from -1 (or 100) to 0 lets trySendResultPortion add up to 100
            // more fragments.
            _obtainedEventsCount = 0;
            trySendResultPortion();
        }

        /// <summary>
        ///     Получить карту тепловой активности.
        /// </summary>
        /// <returns> Карта тепловой активности. </returns>
        public Dictionary<DateTime, int[]> GetCurrentHeatMap()
        {
            // Returns null when the track has no detector updater part.
            return _dataUpdaterDetectorTriggerPart?.GetCurrentHeatMap();
        }

        private void model_ArchiveChanged(object sender, EventArgs e)
        {
            setQueryForUpdater();
        }

        /// <summary>
        /// The query text is the filter's comment text, or, when that is null or empty, the first
        /// initiator's comment; a null filter yields a null query.
        /// </summary>
        private void setQueryForUpdater()
        {
            _dataUpdaterAlertPart = Model.GetUpdaterPartByType<TrackDataUpdaterAlertPart>(TrackId);
            var text = Filter?.CommentText;
            if (text.IsNullOrEmpty())
                text = Filter?.Initiators?.FirstOrDefault()?.Comment;
            _dataUpdaterAlertPart?.SetQuery(text);

            _dataUpdaterDetectorTriggerPart = Model.GetUpdaterPartByType<TrackDataUpdaterDetectorTriggeringPart>(TrackId);
            if (_dataUpdaterDetectorTriggerPart != null)
                _dataUpdaterDetectorTriggerPart.IsHeatMap = _isHeatMap;
        }

        private void dataUpdaterAlertPart_FragmentDownloaded(object sender, KeyValueDataEventArgs<TimeRange, ITrackParams> e)
        {
            // Pieces outside the search range are ignored, and nothing is sent for them.
            if (!e.Key.Intersects(Range))
                return;
            
            processPartiallyLoadedResults(e.Key);

            trySendResultPortion();
        }

        private void dataUpdaterAlertPart_RequestCompleted(object sender, DataEventArgs<TimeRange> e)
        {
            var range = e.Data;

            if (!_requestedRange.HasValue || _dataUpdaterAlertPart?.Track == null)
                return;

            // A reported range counts as our request if its begin is within one minute of the
            // requested begin and its end is within one minute of either the requested end or the
            // track's archive end. Example: requested 10:00–12:00, reported 10:00:30–11:40,
            // archive end 11:40:20; begin differs by 0.5 min, requested end by 20 min, archive end
            // by about 0.33 min, so the request completes.
            var timespanTolerance = TimeSpan.FromMinutes(1);

            if (Math.Abs((range.Begin - _requestedRange.Value.Begin).TotalMinutes) > timespanTolerance.TotalMinutes)
                return;

            var endingIsOk = Math.Abs((range.End - _requestedRange.Value.End).TotalMinutes) <= timespanTolerance.TotalMinutes;
            var trackEnd = _dataUpdaterAlertPart.Track.ArchiveFragments.ArchiveBorders;
            var trackEndIsOk = Math.Abs((range.End - trackEnd.End).TotalMinutes) <= timespanTolerance.TotalMinutes;

            if (!endingIsOk && !trackEndIsOk)
                return;

            _isRequestCompleted = true;
            // Clearing the pending range makes any further RequestCompleted return at the first
            // check.
            _requestedRange = null;
            OnSearchFinished(Range);
        }

        private void processPartiallyLoadedResults(TimeRange fragmentRange)
        {
            if (_dataUpdaterAlertPart?.Track == null)
                return;

            var track = _dataUpdaterAlertPart.Track;
            var filter = new SearchFragmentDataFilter(Filter);

            // Re-extracts every alert of the downloaded piece from the track, so alerts already
            // queued can come back; _processedAlerts filters them out.
            var fragmentAlerts = track.AlertEventFragments.ExtractDataFor(fragmentRange, filter);
            if (fragmentAlerts == null || !fragmentAlerts.Any())
                return;

            foreach (var alert in fragmentAlerts)
            {
                // The alert is marked processed before the range check, so an alert outside Range
                // is also skipped on later downloads of this search.
                if (!_processedAlerts.TryAdd(alert, 0))
                    continue;

                // Дополнительный фильтр по запрошенному интервалу.
                if (alert.Range.Begin > Range.End || alert.Range.End < Range.Begin)
                    continue;

                // Positions the fragment at the alert's beginning.
                var fragment = FragmentSkippingCalculator.CreateAlertFragmentPosition(alert, SeekPosition.Begin);

                // Alerts with no recording near their start are dropped, not queued.
                if (!checkAndAdjustToRecordStart(fragment))
                    continue;

                _fragmentsQueue.Enqueue(fragment);
            }
        }

        private void searchDetectorEvents()
        {
            // Detector events are read once for the whole range, so a single SearchAction queues
            // every matching fragment.
            var triggerFragmentsSet = Model.ExtractDetectorsTrackData(TrackId, Range, new SearchFragmentDataFilter(Filter));
            if (triggerFragmentsSet is null)
                return;
            
            // Keeps events whose begin lies within Range, borders included, and orders them by
            // begin, then by EventGuid so events with the same begin keep a fixed order between
            // runs.
            triggerFragmentsSet.Where(detectorEvent => detectorEvent.Range.Begin >= Range.Begin && detectorEvent.Range.Begin <= Range.End)
                .OrderBy(detectorEvent => detectorEvent.Range.Begin).ThenBy(detectorEvent => detectorEvent.EventGuid)
                .Select(detectorEvent => FragmentSkippingCalculator.CreateSearchFragment(detectorEvent, SeekPosition.Begin))
                .Where(checkAndAdjustToRecordStart).ForEach(fragment => _fragmentsQueue.Enqueue(fragment));
            
            trySendResultPortion();
        }

        private void trySendResultPortion()
        {
            // An empty queue sends nothing, so OnFragmentsFound is not raised.
            if (_fragmentsQueue.Count == 0)
                return;

            // Добавляем фрагменты в считанном порядке до лимита элементов.
            if (_obtainedEventsCount >= 0)
                while (_obtainedEventsCount < CAPACITY_TARGET && _fragmentsQueue.TryDequeue(out var fragment))
                {
                    // A counter of -1 blocks this loop until sendNextQueuedResultPortion resets
                    // it. Example: 250 queued from 0 gives 100 added, 150 left, terminator, -1;
                    // the next portion adds 100 more with a terminator; the third adds the last 50
                    // and no terminator.
                    FoundResults.Add(fragment);
                    _obtainedEventsCount += 1;
                }

            // По достижении лимита при оставшихся фрагментах добавляем терминирующий фрагмент.
            if (_obtainedEventsCount >= CAPACITY_TARGET && _fragmentsQueue.Count > 0)
            {
                // If exactly 100 were added and the queue was empty, the counter stays at 100; a
                // later download then adds nothing and only adds the terminator here.
                _obtainedEventsCount = -1;
                FoundResults.Add(GetTerminatingFragment());
            }

            // Raised with the whole FoundResults list, not only the newly added fragments.
            OnFragmentsFound(FoundResults);
        }

        private bool checkAndAdjustToRecordStart(SearchFragment fragment)
        {
            // The checked interval is at least Constants.ALERT_ARCHIVE_DELAY long, so a
            // zero-length fragment still matches a record that starts slightly after it.
            var interval = new TimeRange(fragment.FragmentPosition.Fragment.Begin,
                                         MathHelper.Max(fragment.FragmentPosition.Fragment.End, fragment.FragmentPosition.Fragment.Begin + Constants.ALERT_ARCHIVE_DELAY));
            if (!Model.HasRecord(TrackId, interval, out var record))
                return false;

            // Moves the fragment position onto the found record's start so seeking lands on
            // recorded video.
            fragment.FragmentPosition.AdjustToRecordStart(record);
            return true;
        }

        private bool isAlertSearch()
        {
            var initiator = Filter?.Initiators?.FirstOrDefault();
            // Only the first initiator decides; an All or None flag, a null filter or no
            // initiators all count as not an alert search.
            return initiator != null && initiator.AlertFlagType != EventFilter.All && initiator.AlertFlagType != EventFilter.None;
        }

        private bool isDetectorEventsSearch()
        {
            // True when any initiator asks for detector events; a null filter or initiator list
            // gives false.
            return Filter?.Initiators?.Any(initiator => initiator.DetectorEvents) == true;
        }
    }
}
