/*
 * Holds the alert events of one time span, sorted by start time, and answers range queries against
 * them. The constructors sort the content before the base fragment deduplicates and stores it.
 * ExtractDataFor relies on that order to stop scanning early.
 */
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Archive.Data;

namespace DRAREREX.System.Video.OpenGL.TrackData.Fragment
{
    public class AlertEventsFragment : Fragment<ITimelineTrackAlertEventData>, IAlertEventsFragment
    {
        public AlertEventsFragment(TimeRange range)
            : this(range, new List<ITimelineTrackAlertEventData>())
        {

        }

        public AlertEventsFragment(TimeRange range, IEnumerable<ITimelineTrackAlertEventData> content)
            : base(range, content.OrderBy(o => o.Range.Begin))
        {
        }

        public IList<ITimelineTrackAlertEventData> ExtractDataFor(TimeRange range, ITrackDataFilter trackDataFilter, Func<ITimelineTrackAlertEventData, bool> predicate)
        {
            trackDataFilter.ArgumentNotNull(nameof(trackDataFilter));
            bool isShowAll = trackDataFilter.ShowAll;
            // When the filter shows everything and the query spans the whole fragment, every event
            // that matches the predicate qualifies, so the per-item checks are skipped.
            if (isShowAll && range.IsWiderOrEqual(Range))
            {
                return new List<ITimelineTrackAlertEventData>(GetContent(predicate));
            }
            List<ITimelineTrackAlertEventData> resultCollection = new List<ITimelineTrackAlertEventData>();
            foreach (ITimelineTrackAlertEventData item in GetContent(predicate))
            {
                var itemRange = item.Range;
                var fragmentBegin = itemRange.Begin;
                // Events are sorted by Begin, so once one starts after range.End no later one can
                // overlap. Events that only partly overlap the query are returned whole; for
                // example, a query of 10–20 keeps an event of 5–12.
                if (fragmentBegin > range.End)
                {
                    break;
                }
                if (itemRange.End < range.Begin)
                {
                    continue;
                }
                if (isShowAll || trackDataFilter.ShouldAlertEventBeDisplayed(item))
                {
                    resultCollection.Add(item);
                }
            }

            return resultCollection;
        }
    }
}
