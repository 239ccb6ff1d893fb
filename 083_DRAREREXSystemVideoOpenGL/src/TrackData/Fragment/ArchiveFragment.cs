/*
 * Stores the recorded time ranges of one fragment, sorted by start, and answers point and range
 * queries over them. HasRecordForRange uses a binary search on the sorted list. ExtractDataFor
 * returns the overlapping records plus one neighbour on each side. ConcatRangeWithOrder merges a
 * new range into a sorted list of ranges.
 */
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Archive.Data;

namespace DRAREREX.System.Video.OpenGL.TrackData.Fragment
{
    public class ArchiveFragment : Fragment<TimeRange>, IArchiveFragment
    {
        public ArchiveFragment(TimeRange range, IList<TimeRange> content)
            : base(range, content.OrderBy(o => o.Begin))
        {
        }

        public bool HasRecordForRange(TimeRange range, out TimeRange recordRange)
        {
            recordRange = TimeRange.Empty;
            var list = GetContent();

            // LowerBound, keyed on each record's End, gives the first record that can still reach
            // range.Begin. Only that record is tested, and recordRange receives just its overlap
            // with the query.
            int index = list.LowerBound(r => r.End, range.Begin);
            if (index < list.Count)
            {
                if (list[index].IsIntersectWith(range))
                {
                    recordRange = list[index].GetIntersectWith(range);
                    return true;
                }
            }

            return false;
        }


        public IList<TimeRange> ExtractDataFor(TimeRange range, ITrackDataFilter trackDataFilter, Func<TimeRange, bool> predicate)
        {
            if (range.IsWiderOrEqual(Range))
            {
                return new List<TimeRange>(GetContent(predicate));
            }
            var resultCollection = new List<TimeRange>();
            var prevRange = TimeRange.Empty;
            foreach (var item in GetContent(predicate))
            {
                if (item.End >= range.Begin && item.Begin <= range.End)
                {
                    // The record just before the first overlapping one is prepended, if such a
                    // record exists.
                    if (!resultCollection.Any() && prevRange != TimeRange.Empty)
                    {
                        resultCollection.Add(prevRange);
                    }
                    resultCollection.Add(item);
                }
                else if (resultCollection.Any())
                {
                    // The first record after the overlapping run is also kept, and then the scan
                    // stops, so the caller gets the neighbour on that side as well.
                    resultCollection.Add(item);
                    break;
                }
                prevRange = item;
            }

            return resultCollection;
        }

        /// <summary>
        /// Merges rangeToAdd into a sorted list of disjoint ranges. Each range that intersects it
        /// under IsIntersectWith with 1 is removed and absorbed into the union, and the result is
        /// inserted before the first range that starts after it. For example,
        /// [10–20],[30–40],[50–60] plus 18–32 absorbs the first two ranges, stops at 50–60 and
        /// yields [10–40],[50–60].
        /// </summary>
        public static void ConcatRangeWithOrder(List<TimeRange> resultCollection, TimeRange rangeToAdd)
        {
            int i = 0;
            while (i < resultCollection.Count)
            {
                var currentRange = resultCollection[i];

                if (currentRange.IsIntersectWith(rangeToAdd, 1))
                {
                    resultCollection.RemoveAt(i);
                    // union
                    rangeToAdd = new TimeRange(new DateTime(Math.Min(currentRange.Begin.Ticks, rangeToAdd.Begin.Ticks)), new DateTime(Math.Max(currentRange.End.Ticks, rangeToAdd.End.Ticks)));
                }
                else if (rangeToAdd.End < currentRange.Begin)
                {
                    break;
                }
                else
                {
                    i++;
                }
            }
            resultCollection.Insert(i, rangeToAdd);
        }

        /// <summary>
        /// Logs an error for each adjacent pair that is out of order or intersecting. Calls to it
        /// are compiled out of builds without DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        void checkOverlap()
        {
            var list = GetContent();
            for (int i = 0; i < list.Count - 1; i++)
            {
                if (list[i].Begin > list[i + 1].Begin)
                {
                    Log.Error("List is unsorted.");
                }

                if (list[i].IsIntersectWith(list[i + 1]))
                {
                    Log.Error("Archive fragment is intersect with other fragment.");
                }
            }
        }
    }
}
