/*
 * Enumerates a track's alert events for a queried time range, forward or in reverse, and clips
 * each alert's range against the recorded archive ranges that intersect the query. The constructor
 * pulls alerts only when the track's archive fragments report a record for the range; otherwise
 * the sequence is empty. Clipping happens either once in the constructor, when checkCacheAtStart
 * is set, or lazily for each item in MoveNext. In both paths an alert whose clipped range comes
 * out empty is dropped. Current holds the last yielded alert; it is null before the first MoveNext
 * and after the sequence ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Data;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.PositionSearchStrategies
{
    public class AlertsCache: IEnumerator<ITimelineTrackAlertEventData>, IDisposable
    {
        /// <summary>
        /// Enumerator over the alert list, already in the chosen direction; it is created once in
        /// the constructor and disposed together with this object.
        /// </summary>
        private readonly IEnumerator<ITimelineTrackAlertEventData> _trackAlertEnumerator;
        private ITimelineTrackAlertEventData _currentAlert;
        /// <summary>
        /// Archive ranges of the track; only the ones intersecting _queriedTimeRange take part in
        /// clipping.
        /// </summary>
        private readonly IList<TimeRange> _trackArchive;
        /// <summary>
        /// True: alerts were clipped in the constructor and MoveNext yields them unchanged. False:
        /// MoveNext clips each alert when it reaches it.
        /// </summary>
        private readonly bool _checkCacheAtStart;
        private TimeRange _queriedTimeRange;

        public AlertsCache(bool searchFromStart, TimeRange queriedTimeRange, IList<TimeRange> trackArchive, ITrack track,
                           ITrackDataFilter searchFragmentDataFilter, bool checkCacheAtStart)
        {
            _trackArchive = trackArchive;
            _checkCacheAtStart = checkCacheAtStart;
            _queriedTimeRange = queriedTimeRange;
            IList<ITimelineTrackAlertEventData> alertEvents;
            if (track.ArchiveFragments.HasRecordForRange(_queriedTimeRange))
            {
                alertEvents = track.AlertEventFragments.ExtractDataFor(queriedTimeRange, searchFragmentDataFilter);
                if (_checkCacheAtStart)
                {
                    alertEvents = adaptAlertsRangesAccordingToArchiveRanges(alertEvents);
                }
            }
            else
            {
                alertEvents = new List<ITimelineTrackAlertEventData>();
            }
            // The variable is typed IList, so Reverse resolves to the LINQ extension, and backward
            // search walks the same list from last to first without modifying it.
            _trackAlertEnumerator = searchFromStart ? alertEvents.GetEnumerator() : alertEvents.Reverse().GetEnumerator();
        }

        private IList<ITimelineTrackAlertEventData> adaptAlertsRangesAccordingToArchiveRanges(
            IEnumerable<ITimelineTrackAlertEventData> alerts)
        {
            List<ITimelineTrackAlertEventData> correctedAlerts = new List<ITimelineTrackAlertEventData>();
            foreach(ITimelineTrackAlertEventData alert in alerts)
            {
                ITimelineTrackAlertEventData correctedAlert = alert;
                // Passed by ref so that the correction can replace the alert with a clipped copy
                // or with null.
                correctArchiveWithTrackArchive(ref correctedAlert);
                if(correctedAlert != null)
                {
                    correctedAlerts.Add(correctedAlert);
                }
            }
            return correctedAlerts;
        }

        /// <summary>
        /// Applies every intersecting archive range in turn, so a later range clips the result of
        /// an earlier one. Once the alert becomes null the loop stops.
        /// </summary>
        private void correctArchiveWithTrackArchive(ref ITimelineTrackAlertEventData alertForCorrect)
        {
            // Alerts that no archive range touches come through unchanged, because nothing in the
            // loop alters them.
            foreach(TimeRange archiveRange in _trackArchive.Where(_queriedTimeRange.IsIntersectWith))
            {
                correctAlert(ref alertForCorrect, archiveRange);
                if(alertForCorrect == null)
                {
                    break;
                }
            }
        }

        private static void correctAlert(ref ITimelineTrackAlertEventData alertForCorrect, TimeRange archiveRange)
        {
            // When IsWiderOrEqual holds, this range leaves the alert as it is, and the next
            // intersecting range is tried.
            if (archiveRange.IsWiderOrEqual(alertForCorrect.Range))
            {
                return;
            }
            // Only this partial-intersection case changes the alert; if neither check holds, the
            // alert passes this range untouched.
            if(archiveRange.IsIntersectWithoutOverlap(alertForCorrect.Range))
            {
                TimeRange alertRangeReal = archiveRange.GetIntersectWithoutOverlap(alertForCorrect.Range);
                // An empty intersection sets the alert to null, which stops the caller's loop and
                // drops the alert from the results.
                if(alertRangeReal == TimeRange.Empty)
                {
                    alertForCorrect = null;//inappropriate alert fragment
                    return;
                }
                // Builds a copy with every field carried over except the range, which becomes the
                // intersection; the input object is not mutated here.
                alertForCorrect = new TrackAlertEventData(alertForCorrect.Camera, alertForCorrect.AlertState, alertForCorrect.EventGuid, 
                    alertRangeReal, alertForCorrect.SegmentType, alertForCorrect.AlertFlag, alertForCorrect.Bookmark);
            }
        }

        public void Dispose()
        {
            _trackAlertEnumerator.Dispose();
        }

        public bool MoveNext()
        {
            // Cleared first so that Current reads null once the sequence is exhausted.
            _currentAlert = null;

            if(_checkCacheAtStart)
            {
                bool moved = _trackAlertEnumerator.MoveNext();
                if(moved)
                {
                    _currentAlert = _trackAlertEnumerator.Current;
                }
                return moved;
            }
            // Lazy path: it skips alerts whose correction yields null, so a single call can
            // consume several underlying items.
            while(_trackAlertEnumerator.MoveNext())
            {
                ITimelineTrackAlertEventData alert = _trackAlertEnumerator.Current;
                correctArchiveWithTrackArchive(ref alert);
                if(alert != null)
                {
                    _currentAlert = alert;
                    return true;
                }
            }
            return false;
        }

        public void Reset()
        {
            // Only the position and Current are reset; clipping keeps no state between items, so
            // the lazy path redoes it on the next pass.
            _trackAlertEnumerator.Reset();
            _currentAlert = null;
        }

        public ITimelineTrackAlertEventData Current { get { return _currentAlert; } }
        object IEnumerator.Current { get { return Current; } }
    }
}
