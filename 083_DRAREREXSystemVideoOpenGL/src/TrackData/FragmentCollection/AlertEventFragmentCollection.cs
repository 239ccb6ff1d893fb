/*
 * Stores alert events per time fragment and merges the alert lists of overlapping fragments. The
 * merge is a two-way merge of lists ordered by the alerts' CompareTo. When one alert from each
 * side compares equal, only one survives: the stored alert if its state is NeedInformation,
 * otherwise the incoming one. RemoveContent edits each fragment's alert list and reports the span
 * of the fragments it touched. ExtractDataFor flattens every fragment's matching alerts into one
 * list ordered by begin time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Events;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;

namespace DRAREREX.System.Video.OpenGL.TrackData.FragmentCollection
{
    public class AlertEventFragmentCollection : AbstractFragmentCollection<IAlertEventsFragment, ITimelineTrackAlertEventData>
    {
        /// <summary>
        /// Returns TimeRange.Empty when no alert matches; otherwise it returns the ranges of all
        /// fragments that lost alerts, combined with TimeRange.Merge. The fragments' own ranges are
        /// left unchanged.
        /// </summary>
        public override TimeRange RemoveContent(Func<ITimelineTrackAlertEventData, bool> predicate)
        {
            var range = TimeRange.Empty;
            AllWithoutOrder().ForEach(fragment =>
            {
                var content = fragment.GetContent();
                if (!content.Any())
                {
                    return;
                }

                // Materialised with ToArray so the removals below do not change content while the
                // Where query is still enumerating it.
                var removedAlerts = content.Where(predicate).ToArray();
                if (!removedAlerts.Any())
                    return;

                removedAlerts.ForEach(alert => content.Remove(alert));
                fragment.SetContent(content);
                range = range == TimeRange.Empty ? fragment.Range : TimeRange.Merge(range, fragment.Range);
            });
            return range;
        }

        public override IList<ITimelineTrackAlertEventData> ExtractDataFor(TimeRange range, ITrackDataFilter trackDataFilter, Func<ITimelineTrackAlertEventData, bool> predicate = null)
        {
            // Fragments are visited unordered; Distinct drops items that are equal under their own
            // equality, and the sort by Range.Begin restores time order.
            return AllWithoutOrder()
                .SelectMany(fragment => fragment.ExtractDataFor(range, trackDataFilter, predicate))
                .Distinct()
                .OrderBy(o => o.Range.Begin)
                .ToList();
        }

        protected override IAlertEventsFragment ConcatTwoFragment(IAlertEventsFragment firstFragment, IAlertEventsFragment secondFragment, TimeSpan precision)
        {
            DRAREREX.Framework.BaseUtils.Guard.ArgumentNotNull(firstFragment, "firstFragment");
            DRAREREX.Framework.BaseUtils.Guard.ArgumentNotNull(secondFragment, "secondFragment");

            // This is the negation of AddFragment's overlap test, so calls from there pass it;
            // disjoint fragments log an error and yield null.
            if (MathHelper.DateTimeCompare(firstFragment.End, secondFragment.Begin, (uint)precision.TotalMilliseconds) < 0 ||
                MathHelper.DateTimeCompare(firstFragment.Begin, secondFragment.End, (uint)precision.TotalMilliseconds) > 0)
            {
                Log.Error("Segments do not intersect.");
                return null;
            }

            var range = GetConcatFragmentRange(firstFragment, secondFragment);
            var contentList = mergeTrackAlertCollections(firstFragment.GetContent(), secondFragment.GetContent());

            return new AlertEventsFragment(range, contentList);
        }

        /// <summary>
        /// Both inputs must be sorted by CompareTo, and the result then is too. Example with alert
        /// times: old [1,3] and new [2,3,5] give 1 (old), 2 (new), one of the two 3s, then 5 (new)
        /// once old is exhausted.
        /// </summary>
        private static List<ITimelineTrackAlertEventData> mergeTrackAlertCollections(IEnumerable<ITimelineTrackAlertEventData> oldTrackAlertCollection, IEnumerable<ITimelineTrackAlertEventData> newTrackAlertCollection)
        {
            var resultTrackAlertCollection = new List<ITimelineTrackAlertEventData>();

            using (var oldEnumerator = oldTrackAlertCollection.GetEnumerator())
            using (var newEnumerator = newTrackAlertCollection.GetEnumerator())
            {
                // Each flag becomes true once its enumerator has no current item, and the loop
                // runs until both are exhausted.
                bool oldIsEnd = !oldEnumerator.MoveNext(), newIsEnd = !newEnumerator.MoveNext();
                while (!oldIsEnd || !newIsEnd)
                {
                    if (oldIsEnd)
                    {
                        resultTrackAlertCollection.Add(newEnumerator.Current);
                        newIsEnd = !newEnumerator.MoveNext();
                        continue;
                    }
                    if (newIsEnd)
                    {
                        resultTrackAlertCollection.Add(oldEnumerator.Current);
                        oldIsEnd = !oldEnumerator.MoveNext();
                        continue;
                    }

                    var alertsInTimeComparisonResult = oldEnumerator.Current.CompareTo(newEnumerator.Current);

                    if (alertsInTimeComparisonResult == 0) // если события произошли в одно время, выбираем более актуальное
                    {
                        var oldAlert = oldEnumerator.Current;
                        var newAlert = newEnumerator.Current;

                        // Both sides advance afterwards, so an equal pair yields a single item.
                        resultTrackAlertCollection.Add(oldAlert.AlertState == AlertState.Types.EState.NeedInformation ? oldAlert : newAlert);

                        oldIsEnd = !oldEnumerator.MoveNext();
                        newIsEnd = !newEnumerator.MoveNext();
                        continue;
                    }

                    if (alertsInTimeComparisonResult < 0)
                    {
                        resultTrackAlertCollection.Add(oldEnumerator.Current);
                        oldIsEnd = !oldEnumerator.MoveNext();
                    }
                    else
                    {
                        resultTrackAlertCollection.Add(newEnumerator.Current);
                        newIsEnd = !newEnumerator.MoveNext();
                    }
                }

                return resultTrackAlertCollection;
            }
        }
    }
}
