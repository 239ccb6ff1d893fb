/*
 * Holds the detector triggering events of one time span, sorted by start time, and extracts those
 * that overlap a query range and pass the filter. It follows the same scan as the alert fragment
 * and also asserts that accepted events come out in order.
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
    public class DetectorTriggeringFragment : Fragment<ITimelineTrackDetectorTriggeringData>, IDetectorTriggeringFragment
    {
        public DetectorTriggeringFragment(TimeRange range, IEnumerable<ITimelineTrackDetectorTriggeringData> content)
            : base(range, content.OrderBy(o => o.Range.Begin))
        {
        }

        public IList<ITimelineTrackDetectorTriggeringData> ExtractDataFor(TimeRange range, ITrackDataFilter trackDataFilter, Func<ITimelineTrackDetectorTriggeringData, bool> predicate)
        {
            bool showAll = trackDataFilter.ShowAll;
            // With ShowAll set and a query covering the whole fragment, every event that matches
            // the predicate is returned without per-item checks.
            if (showAll && range.IsWiderOrEqual(Range))
            {
                return new List<ITimelineTrackDetectorTriggeringData>(GetContent(predicate));
            }
            List<ITimelineTrackDetectorTriggeringData> resultCollection = new List<ITimelineTrackDetectorTriggeringData>();
            ITimelineTrackDetectorTriggeringData prevItem = null;

            foreach (ITimelineTrackDetectorTriggeringData item in GetContent(predicate))
            {
                var itemRange = item.Range;
                DateTime fragmentBegin = itemRange.Begin;
                // The sort by Begin lets the loop stop at the first event that starts after
                // range.End. Events that end before range.Begin are skipped.
                if (fragmentBegin > range.End)
                {
                    break;
                }

                if (itemRange.End < range.Begin)
                {
                    continue;
                }

                if (showAll || trackDataFilter.ShouldDetectorEventBeDisplayed(item))
                {
                    // prevItem tracks only accepted events, so this assertion checks the order of
                    // the returned list.
                    Guard.LogAndAssert(prevItem == null || prevItem.Range.Begin <= itemRange.Begin, "[DetectorTriggeringFragment]: Detector events should be sorted.");
                    resultCollection.Add(item);
                    prevItem = item;
                }
            }

            return resultCollection;
        }
    }
}
