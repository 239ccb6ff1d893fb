/*
 * Holds archive fragments whose content is a list of recorded time ranges and answers whether a
 * range has a record. When fragments overlap, the first fragment's ranges are copied and each
 * range of the second is folded in with ArchiveFragment.ConcatRangeWithOrder. ClearDataInRange
 * cuts a span out of the stored ranges. ArchiveBorders is a settable range that Clear resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;

namespace DRAREREX.System.Video.OpenGL.TrackData.FragmentCollection
{
    public class ArchiveFragmentCollection : AbstractFragmentCollection<IArchiveFragment, TimeRange>, IArchiveFragmentCollection<TimeRange>
    {
        public TimeRange ArchiveBorders { get; set; }

        public override void Clear()
        {
            base.Clear();
            // Reset to a zero-length range at DateTime.MinValue rather than to TimeRange.Empty.
            ArchiveBorders = new TimeRange(DateTime.MinValue, DateTime.MinValue);
        }

        public override TimeRange RemoveContent(Func<TimeRange, bool> predicate)
        {
            // Nothing is removed, and the result is always TimeRange.Empty.
            return TimeRange.Empty;
        }

        public override IList<TimeRange> ExtractDataFor(TimeRange range, ITrackDataFilter trackDataFilter, Func<TimeRange, bool> predicate)
        {
            // Fragments are visited in Begin order, and their results are concatenated as is, with
            // no de-duplication.
            return All()
                .SelectMany(fragment => fragment.ExtractDataFor(range, trackDataFilter, predicate))
                .ToList();
        }

        public bool HasRecordForRange(TimeRange range)
        {
            TimeRange r;
            return HasRecordForRange(range, out r);
        }

        public bool HasRecordForRange(TimeRange range, out TimeRange recordRange)
        {
            var itemRecordRange = TimeRange.Empty;

            // Any stops at the first fragment that reports a record, so itemRecordRange holds that
            // fragment's out value; the lambda runs while the collection lock is held.
            if (Any(item => item.HasRecordForRange(range, out itemRecordRange)))
            {
                recordRange = itemRecordRange;
                return true;
            }

            recordRange = TimeRange.Empty;
            return false;
        }

        /// <summary>
        /// Removes rangeToRemove from every stored range it touches (ends inclusive) and keeps the
        /// parts outside it. Example with [20,30] removed: [10,50] leaves [10,20] and [30,50],
        /// [25,40] leaves [30,40], and [22,28] vanishes. Fragment ranges themselves stay unchanged.
        /// </summary>
        public void ClearDataInRange(TimeRange rangeToRemove)
        {
            Where(fragment => fragment.Range.Begin <= rangeToRemove.End && fragment.Range.End >= rangeToRemove.Begin)
            .ForEach(fragment =>
            {
                var content = fragment.GetContent();
                var newValue = new List<TimeRange>();
                bool wasRemoved = false;
                foreach (var t in content)
                {
                    if (t.Begin <= rangeToRemove.End && t.End >= rangeToRemove.Begin)
                    {
                        wasRemoved = true;
                        if (t.Begin < rangeToRemove.Begin)
                        {
                            newValue.Add(new TimeRange(t.Begin, rangeToRemove.Begin));
                        }

                        if (t.End > rangeToRemove.End)
                        {
                            newValue.Add(new TimeRange(rangeToRemove.End, t.End));
                        }
                    }
                    else
                    {
                        newValue.Add(t);
                    }
                }

                // Content is written back only when at least one range was touched.
                if (wasRemoved)
                {
                    fragment.SetContent(newValue);
                }
            });
        }

        protected override IArchiveFragment ConcatTwoFragment(IArchiveFragment firstFragment, IArchiveFragment secondFragment, TimeSpan precision)
        {
            Guard.ArgumentNotNull(firstFragment, "firstFragment");
            Guard.ArgumentNotNull(secondFragment, "secondFragment");

            if (MathHelper.DateTimeCompare(firstFragment.End, secondFragment.Begin, (uint)precision.TotalMilliseconds) < 0 ||
                MathHelper.DateTimeCompare(firstFragment.Begin, secondFragment.End, (uint)precision.TotalMilliseconds) > 0)
            {
                Log.Error("Segments do not intersect.");
                return null;
            }

            var range = GetConcatFragmentRange(firstFragment, secondFragment);
            // Seeds a new list with the first fragment's ranges, so ConcatRangeWithOrder works on
            // that list rather than on the first fragment's own content.
            var fragmentResult = new List<TimeRange>(firstFragment.GetContent());
            copyRangeCollection(secondFragment.GetContent(), fragmentResult);

            return new ArchiveFragment(range, fragmentResult.ToList());
        }

        private static void copyRangeCollection(IEnumerable<TimeRange> initialCollection, List<TimeRange> resultCollection)
        {
            foreach (var timeRange in initialCollection)
            {
                ArchiveFragment.ConcatRangeWithOrder(resultCollection, timeRange);
            }
        }
    }
}
