/*
 * Enumerates a track's detector-triggering events for a queried range, forward or in reverse, and
 * fits each event to the archive ranges that intersect the query. Events are extracted only when
 * the track's archive fragments report a record for the range. Correction runs either once in the
 * constructor (checkCacheAtStart) or per item in MoveNext. Unlike alerts, an event is kept only if
 * some intersecting archive range either covers it or partially intersects it with a non-empty
 * result. The first such range ends the search, so at most one clip is applied. Current is null
 * before the first MoveNext and after the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.TrackData.Data;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.PositionSearchStrategies
{
    public class DetectorEventsCache: IEnumerator<ITimelineTrackDetectorTriggeringData>, IDisposable
    {
        /// <summary>
        /// Enumerator over the event list in the chosen direction; it is disposed together with
        /// this object.
        /// </summary>
        private readonly IEnumerator<ITimelineTrackDetectorTriggeringData> _trackDetectorEnumerator;
        private ITimelineTrackDetectorTriggeringData _currentDetectorEvent;
        private readonly IList<TimeRange> _trackArchive;
        /// <summary>
        /// True: events were corrected in the constructor and MoveNext yields them unchanged.
        /// </summary>
        private readonly bool _checkCacheAtStart;
        private TimeRange _queriedTimeRange;

        public DetectorEventsCache(bool searchFromStart, TimeRange queriedTimeRange, IList<TimeRange> trackArchive,
                            DRAREREX.System.Video.Contracts.Model.TrackData.ITrack track,
                            ITrackDataFilter searchFragmentDataFilter, bool checkCacheAtStart)
        {
            _trackArchive = trackArchive;
            _checkCacheAtStart = checkCacheAtStart;
            _queriedTimeRange = queriedTimeRange;
            IList<ITimelineTrackDetectorTriggeringData> detectorEvents;
            if (track.ArchiveFragments.HasRecordForRange(_queriedTimeRange))
            {
                detectorEvents = track.DetectorTriggeringFragments.ExtractDataFor(queriedTimeRange, searchFragmentDataFilter);
                if (_checkCacheAtStart)
                {
                    detectorEvents = adaptTriggersRangesAccordingToArchiveRanges(detectorEvents);
                }
            }
            else
            {
                detectorEvents = new List<ITimelineTrackDetectorTriggeringData>();
            }
            // Reverse is the LINQ extension here, so the list itself is not reordered.
            _trackDetectorEnumerator = searchFromStart 
                                        ? detectorEvents.GetEnumerator() 
                                        : detectorEvents.Reverse().GetEnumerator();
        }

        private IList<ITimelineTrackDetectorTriggeringData> adaptTriggersRangesAccordingToArchiveRanges(
            IEnumerable<ITimelineTrackDetectorTriggeringData> detectorEvents)
        {
            List<ITimelineTrackDetectorTriggeringData> correctedEvents = 
                        new List<ITimelineTrackDetectorTriggeringData>();
            
            foreach(ITimelineTrackDetectorTriggeringData detEvent in detectorEvents)
            {
                ITimelineTrackDetectorTriggeringData correctedEvent = detEvent;
                // Succeed is false when no intersecting archive range handled the event; such
                // events are dropped, whereas alerts with no matching range are kept.
                bool succeed = correctDetectorEventWithArchive(ref correctedEvent);
                if(correctedEvent != null && succeed)
                {
                    correctedEvents.Add(correctedEvent);
                }
            }
            return correctedEvents;
        }
        
        private bool correctDetectorEventWithArchive(ref ITimelineTrackDetectorTriggeringData detectorEventToCorrect)
        {
            // Returns at the first range that handles the event. If that range already covers the
            // event, later ranges are never checked. With no intersecting ranges at all, every
            // event is rejected.
            foreach (TimeRange archiveRange in _trackArchive.Where(_queriedTimeRange.IsIntersectWith))
            {
                if(correctedDetectorEvent(ref detectorEventToCorrect, archiveRange))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Corrects inappropriate detector event position.
        /// </summary>
        private static bool correctedDetectorEvent(ref ITimelineTrackDetectorTriggeringData detectorEventToCorrect, TimeRange archiveRange)
        {
            // A covering range accepts the event unchanged.
            if (archiveRange.IsWiderOrEqual(detectorEventToCorrect.Range))
            {
                return true;
            }
            // A partial intersection clips the event; any other relation returns false, and the
            // caller tries the next range.
            if(archiveRange.IsIntersectWithoutOverlap(detectorEventToCorrect.Range))
            {
                TimeRange alertRangeReal = archiveRange.GetIntersectWithoutOverlap(detectorEventToCorrect.Range);
                if(alertRangeReal == TimeRange.Empty)
                {
                    // True together with null: the range handled the event, but the caller drops
                    // it because it is null.
                    detectorEventToCorrect = null;//inappropriate detectorEvent fragment
                    return true;
                }
                // Copies every field except the range, which becomes the intersection.
                detectorEventToCorrect = new TimelineTrackDetectorTriggeringData(detectorEventToCorrect.Camera, detectorEventToCorrect.EventGuid, alertRangeReal, detectorEventToCorrect.DetectorName, 
                    detectorEventToCorrect.DetectorDisplayName, detectorEventToCorrect.DetectorEventType, detectorEventToCorrect.DetectorType, detectorEventToCorrect.DetectorEventArgs);
                return true;
            }
            return false;
        }
        
        public ITimelineTrackDetectorTriggeringData Current { get { return _currentDetectorEvent; } }
        
        public void Dispose()
        {
            _trackDetectorEnumerator.Dispose();
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // Cleared first so that Current reads null after the last event.
            _currentDetectorEvent = null;

            if(_checkCacheAtStart)
            {
                bool moved = _trackDetectorEnumerator.MoveNext();
                if(moved)
                {
                    _currentDetectorEvent = _trackDetectorEnumerator.Current;
                }
                return moved;
            }
            
            // Keeps advancing until an event is both accepted and non-null, so one call may skip
            // several items.
            while(_trackDetectorEnumerator.MoveNext())
            {
                ITimelineTrackDetectorTriggeringData detEvent = _trackDetectorEnumerator.Current;
                bool succeed = correctDetectorEventWithArchive(ref detEvent);
                if(detEvent != null && succeed)
                {
                    _currentDetectorEvent = detEvent;
                    return true;
                }
            }
            return false;
        }

        public void Reset()
        {
            // Rewinds the underlying enumerator and clears Current.
            _trackDetectorEnumerator.Reset();
            _currentDetectorEvent = null;
        }
    }
}
