/*
 * Turns licence plate query results from a shared LPR processor into alert flags on one timeline
 * track. SetQuery stores the search text and time range. The base class's SendTrackDataRequests
 * then calls SendTrackDataRequest, which starts a query over that stored range. Partial results
 * arrive through RequestPartiallyCompleted, are kept only for this track's id, become
 * TrackAlertEventData entries, are stored as a fragment in the track's extended alert fragments
 * and are reported through OnFragmentDownloaded. Dispose unsubscribes and cancels pending requests
 * before the base class disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.Model;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using AlertState = garvito.ngp.BusinessLayer.AlertState;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    public class TrackDataUpdaterLPRPart : TrackDataUpdaterPartBase
    {
        private readonly ILPRAsyncProcessor _processor;
        /// <summary>
        /// Stays null until SetQuery is first called, and while it is null or empty no query is
        /// sent.
        /// </summary>
        private string _query;
        private TimeRange _range;

        public TrackDataUpdaterLPRPart(ITrack track, ILPRAsyncProcessor processor)
            :base(track, processor)
        {
            _processor = processor.ArgumentNotNull("processor");
            _processor.RequestPartiallyCompleted += processor_RequestPartiallyCompleted;
        }

        public override void Dispose()
        {
            if(!IsDisposed)
            {
                _processor.RequestPartiallyCompleted -= processor_RequestPartiallyCompleted;
                _processor.CancelAllRequestsForViewportId(Track.Id);
            }
            base.Dispose();
        }
        
       public void SetQuery(string query, TimeRange range)
        {
            _range = range;
            // Only a changed query text cancels pending requests; a new range alone just replaces
            // _range, so requests already running keep delivering.
            if (_query != query)
            {
                _query = query;
                _processor.CancelAllRequestsForViewportId(Track.Id);
            }
        }

        protected override IEnumerable<TimeRange> GetHoleCollectionInRange(TimeRange rangeToRequest, int lazyBuffer)
        {
            // Holes are looked up in the extended alert fragments, the same collection that
            // processor_RequestPartiallyCompleted fills.
            return Track.ExtendedAlertEventFragments.GetHoleCollectionInRange(rangeToRequest, 10000);
        }

        protected override void SendTrackDataRequest(TimeRange rangeToRequest, int limit, TimeSpan precision)
        {
            // The query covers the whole stored _range, not rangeToRequest. For example, with
            // _range 10:00–12:00 and a request for 11:00–11:30, the ranges intersect and
            // 10:00–12:00 is queried.
            if (!string.IsNullOrEmpty(_query) && _range.IsIntersectWith(rangeToRequest))
            {
                _processor.QueryLPR(Track.Id, _query, Track.Camera, _range, precision);
            }
        }

        public override bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasExtendedData;
        }

        private void processor_RequestPartiallyCompleted(object sender, LPRRequestCompletedEventArgs e)
        {
            ILPRRequest request = e.Request;
            // The processor is shared between tracks, so results whose viewport id is not this
            // track's id are dropped.
            if (request.ViewportId != Track.Id)
                return;

            var events = new List<ITimelineTrackAlertEventData>();
            foreach (DetectorEventArgs item in e.Ranges)
            {
                // Only the first AutoRecognitionResult detail counts; items without one, or with
                // no hypotheses, produce no flag.
                var hypotheses = (AutoRecognitionResult)item.Details.FirstOrDefault(d => d is AutoRecognitionResult);
                if (hypotheses != null && hypotheses.Hypotheses.Any())
                {
                    // Sorts the hypothesis list in place, ascending by OCRQuality, so the lowest
                    // quality plate comes first in the joined text.
                    hypotheses.Hypotheses.Sort((x, y) => x.OCRQuality.CompareTo(y.OCRQuality));
                    var range = TimeRange.Empty;
                    var localTimestamp = item.Timestamp.ToLocalTime();
                    // A flag is made only if the archive has a record for the timestamp plus
                    // ALERT_ARCHIVE_DELAY. The flag then uses the record range returned in range,
                    // not eventRange.
                    var eventRange = new TimeRange(localTimestamp, localTimestamp + Constants.ALERT_ARCHIVE_DELAY);
                    if (Track.ArchiveFragments.HasRecordForRange(eventRange, out range))
                    {
                        string data = string.Join(" ", hypotheses.Hypotheses.Select(h => h.PlateFull));
                        Guid id = Guid.NewGuid();
                        var flag = new TrackFlagData(Track.Camera.Name, FlagType.Lpr, range.Begin, range.End, id, StringResources.LPREvent_ToolTip_Text, data);
                        flag.DetectorEventArgs = item;
                        var trackAlert = new TrackAlertEventData(AlertState.Start, id, range, SegmentType.Alert, flag);

                        events.Add(trackAlert);
                    }
                }
            }

            // The fragment spans the whole request range even when events is empty, so a query
            // with no matches still records its range.
            var fragment = new AlertEventsFragment(request.Range, events);
            Track.ExtendedAlertEventFragments.AddFragment(fragment, request.Precision);
            var usedRange = fragment.Range;
            // Reports the span of the found events instead of the whole request. For example,
            // events at 10:05–10:06 and 10:40–10:41 in a 10:00–11:00 request report 10:05–10:41.
            if (events.Count > 0)
            {
                var minDate = events.Min(ev => ev.Range.Begin);
                var maxDate = events.Max(ev => ev.Range.End);
                usedRange = new TimeRange(minDate, maxDate);
            }

            OnFragmentDownloaded(usedRange, new TrackParams(false, false, false, false, true, events.Any(),null));
        }
    }
}
