/*
 * Runs an LPR text search over one viewport's archive timeline. It hands a query to an LPR track
 * updater and turns the alert events that the updater downloads into search fragments.
 * SearchAction sets the normalized query and a clipped range on the updater, subscribes to its
 * events and injects it into the model. Each FragmentDownloaded queues the new LPR alerts, and
 * trySendResultPortion moves them into FoundResults in portions capped at MAX_RESULT_PORTION_SIZE.
 * A full portion with events still queued ends with a terminating fragment, which
 * GetNextResultPortion strips before releasing the next portion.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.OpenGL.Archive;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.System.Video.Contracts.Model;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    public class LPRCollectStrategy : FragmentsCollectStrategyBase
    {
        private readonly TrackDataUpdaterLPRPart _dataUpdaterPart;
        /// <summary>
        /// Queue of LPR alert events taken from downloaded track data and not yet turned into
        /// results; trySendResultPortion consumes it from the front.
        /// </summary>
        private List<ITimelineTrackAlertEventData> _loadedTrackEventData;
        /// <summary>
        /// Number of results added in the current portion; -1 marks a closed portion, which blocks
        /// further sending until GetNextResultPortion resets it to 0.
        /// </summary>
        private int _obtainedEventsCount;
        private string _requestedQuery;
        /// <summary>
        /// Set by RequestCompleted, or at once when there is no updater; OnSearchFinished passes
        /// the finish on to the base only while this is true.
        /// </summary>
        private bool _isRequestCompleted;

        public LPRCollectStrategy(IArchiveModel model, int viewportId, string query, TimeRange range)
            : base(model, viewportId, range, new SearchFragmentEventFilter(null))
        {
            TrackParamsFilter = new TrackParams(true, false, false, false, false, false, null);
            _dataUpdaterPart = Model.CreateUpdater<TrackDataUpdaterLPRPart>(ViewportId);
            // When no updater can be created, the query is never stored, and SearchAction then
            // finishes at once without results.
            if (_dataUpdaterPart == null) return;
            // Clears any LPR updater the model already holds for this viewport before this search
            // injects its own.
            removeUpdater();

            _requestedQuery = query;
        }

        #region IDisposable implementation
        public override void Dispose()
        {
            if (IsDisposed)
                return;

            if (_dataUpdaterPart != null)
            {
                // Handlers are detached before the updater is removed, so downloads raised during
                // teardown no longer reach this strategy.
                _dataUpdaterPart.FragmentDownloaded -= dataUpdaterPart_FragmentDownloaded;
                _dataUpdaterPart.RequestCompleted -= dataUpdaterPart_RequestCompleted;
            }
            removeUpdater();
            base.Dispose();
        }
        #endregion IDisposable implementation

        protected override void SearchAction()
        {
            // Both flags are reset on every search so that a repeated search starts open and not
            // completed.
            _isRequestCompleted = false;
            _obtainedEventsCount = 0;
            if (_dataUpdaterPart == null)
            {
                _isRequestCompleted = true;
                return;
            }

            // The query is trimmed and then normalized. getCorrectedQueryRange reads the updater's
            // track, so it can only run after the null check above.
            _dataUpdaterPart.SetQuery(normalizeQuery(_requestedQuery.Trim()), getCorrectedQueryRange());
            // Subscribing before InjectUpdater means no fragment or completion event raised once
            // the updater is active is missed.
            _dataUpdaterPart.FragmentDownloaded += dataUpdaterPart_FragmentDownloaded;
            _dataUpdaterPart.RequestCompleted += dataUpdaterPart_RequestCompleted;
            Model.InjectUpdater(ViewportId, _dataUpdaterPart);
        }

        private string normalizeQuery(string query)
        {
            return LprTextConverter.Normalize(query);
        }

        protected override void BeforeSearchAction()
        {
            // The list is created on the first search and reused afterwards, so each search starts
            // with an empty queue.
            if (_loadedTrackEventData == null)
                _loadedTrackEventData = new List<ITimelineTrackAlertEventData>();
            else
                _loadedTrackEventData.Clear();

            base.BeforeSearchAction();
        }

        protected override void OnSearchFinished(TimeRange range)
        {
            // Finish calls that arrive before the updater's RequestCompleted are ignored; on
            // completion the updater leaves the model before the base reports the finish.
            if (_isRequestCompleted)
            {
                removeUpdater();
                base.OnSearchFinished(range);
            }
        }

        public override void GetNextResultPortion()
        {
            //Removing TerminatingFragment
            if (FoundResults.Count > 0)
            {
                // A last result positioned at DateTime.MaxValue is the terminating fragment that
                // trySendResultPortion appended when it closed the previous portion.
                if (FoundResults[(FoundResults.Count - 1)].FragmentPosition.Position.Equals(DateTime.MaxValue))
                {
                    FoundResults.RemoveAt(FoundResults.Count - 1);
                }
            }
            // Resetting the count from -1 to 0 reopens sending; with nothing queued the results
            // stay as they are.
            if (_loadedTrackEventData.Count > 0)
            {
                _obtainedEventsCount = 0;
                trySendResultPortion();
            }
        }

        private bool checkAndAdjustToRecordStart(SearchFragment fragment)
        {
            // The checked range spans at least ALERT_ARCHIVE_DELAY from the fragment start, so a
            // zero-length alert fragment is still tested against a non-empty range.
            var range = new TimeRange(fragment.FragmentPosition.Fragment.Begin, MathHelper.Max(fragment.FragmentPosition.Fragment.End, fragment.FragmentPosition.Fragment.Begin + Constants.ALERT_ARCHIVE_DELAY));
            TimeRange recordRange;
            // When no record covers the range the caller drops the alert; otherwise the fragment
            // is moved to the start of the found record.
            if (!Model.HasRecord(ViewportId, range, out recordRange))
                return false;
            fragment.FragmentPosition.AdjustToRecordStart(recordRange);

            return true;
        }

        private void removeUpdater()
        {
            Model.RemoveUpdater<TrackDataUpdaterLPRPart>(ViewportId);
        }

        #region Event handlers
        /// <summary>
        /// Marks completion before calling OnSearchFinished, because that override ignores calls
        /// while the flag is false.
        /// </summary>
        private void dataUpdaterPart_RequestCompleted(object sender, EventArgs e)
        {
            _isRequestCompleted = true;
            OnSearchFinished(Range);
        }

        private void dataUpdaterPart_FragmentDownloaded(object sender, KeyValueDataEventArgs<TimeRange, ITrackParams> e)
        {
            processPartiallyLoadedResults(e.Key);
        }

        private void processPartiallyLoadedResults(TimeRange range)
        {
            var newExtendedTrackData = Model.ExtractExtendedTrackData(ViewportId, range);
            if (!newExtendedTrackData.Any()) return;

            // Keeps only LPR alert flags that are not already queued, by the event data's
            // equality. Events already moved into results have left the queue and are not
            // compared.
            var newAlerts = newExtendedTrackData.Where(eventData => eventData.AlertFlag.Type == FlagType.LPREvent && !_loadedTrackEventData.Contains(eventData)).ToList();
            if (!newAlerts.Any()) return;

            _loadedTrackEventData.AddRange(newAlerts);
            trySendResultPortion();
        }

        /// <summary>
        /// True once the current portion holds exactly MAX_RESULT_PORTION_SIZE results; the closed
        /// value -1 never equals it.
        /// </summary>
        private bool partialComplete
        {
            get { return _obtainedEventsCount == MAX_RESULT_PORTION_SIZE; }
        }

        private void trySendResultPortion()
        {
            if (_loadedTrackEventData.Count <= 0) return;

            // Sending runs only while the portion is open, that is, while the count is not -1.
            if (_obtainedEventsCount >= 0)
            {
                int i = 0;
                // Example with a portion size of 3 and five queued events that all have records: i
                // stops at 3, three results are added and two events stay queued. Events without a
                // record are consumed but not counted, so one portion may scan more events than it
                // adds.
                for (; !partialComplete && i < _loadedTrackEventData.Count; i++)
                {
                    var searchFragment = FragmentSkippingCalculator.CreateAlertFragmentPosition(_loadedTrackEventData[i], SeekPosition.RT);
                    searchFragment.ToolTip = _loadedTrackEventData[i].AlertFlag.ToolTipText;

                    if (checkAndAdjustToRecordStart(searchFragment))
                    {
                        FoundResults.Add(searchFragment);
                        _obtainedEventsCount++;
                    }
                }
                // Removes every scanned event, whether or not it became a result.
                _loadedTrackEventData.RemoveRange(0, i);
            }

            // A full portion with events left sets the count to -1 and appends a terminating
            // fragment; in the example above this happens with two events still queued.
            if (_obtainedEventsCount >= MAX_RESULT_PORTION_SIZE && _loadedTrackEventData.Count > 0)
            {
                _obtainedEventsCount = -1;
                FoundResults.Add(GetTerminatingFragment());
            }
            // Raised on every call, even when the portion is closed, so each new download reports
            // the result list again.
            OnFragmentsFound(FoundResults);
        }
        #endregion Event handlers

        /// <summary>
        /// Starts at the later of the search range begin and the archive fragment borders begin.
        /// Ends at the earlier of the search range end and the current local time.
        /// </summary>
        private TimeRange getCorrectedQueryRange()
        {
            TimeRange fragmentsBorders = _dataUpdaterPart.Track.ArchiveFragments.ArchiveBorders;

            return new TimeRange(MathHelper.Max(Range.Begin, fragmentsBorders.Begin),
                MathHelper.Min(Range.End, DateTime.Now));
        }
    }
}
