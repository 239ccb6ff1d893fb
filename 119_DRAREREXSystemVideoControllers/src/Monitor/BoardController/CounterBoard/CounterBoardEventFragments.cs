/*
 * Caches loaded time ranges, each mapped to the per-slot counts the shared PointsBuilder built for
 * it. Loaded history enters through Add(range, events), which folds every overlapping or touching
 * cached range into one key. Live events go into the latest range through Add(event), and
 * ExtendLastRange stretches that range forward. GetHoles reports what still needs loading, and
 * GetMessagesFor reads back slots for a covered span. Changes to the cache are made under Locker.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard
{
    public class CounterBoardEventFragments : IDisposable
    {
        private const int PRECISION = 3;
        private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<CounterBoardEventFragments>();

        private readonly IDictionary<TimeRange, IList<IntervalData>> Cache;
        private readonly object Locker;
        private readonly PointsBuilder _pointsBuilder;

        public CounterBoardEventFragments(PointsBuilder pointsBuilder)
        {
            _pointsBuilder = Guard.ArgumentNotNull(pointsBuilder, nameof(pointsBuilder));
            Cache = new ConcurrentDictionary<TimeRange, IList<IntervalData>>();

            Locker = new object();
        }

        public DateTime GetLastDateTime 
        {
            get
            {
                // The latest End among cached ranges, or the current time when nothing is cached.
                return Cache.Count > 0 
                    ? Cache.Keys.Max(range => range.End) 
                    : DateTime.Now;
            }
        }

        public void Dispose()
        {
            Clear();
        }

        public void Clear()
        {
            lock (Locker)
            {
                Cache.Clear();
            }
        }

        public IList<TimeRange> GetHoles(TimeRange range, TimeSpan rangeSeparator)
        {
            // Uncovered parts of the span are passed through Split with rangeSeparator, so one
            // long hole can come back as several ranges.
            return range
                .GetNotIntersectedIntervalsWith(Cache.Keys)
                .SelectMany(interval => interval.Split(rangeSeparator))
                .ToList();
        }

        private void add(TimeRange rangeToAdd, IEnumerable<IntervalData> messages)
        {
            lock (Locker)
            {
                // Keys are copied first because entries are removed inside the loop. A range
                // merges when it overlaps or touches the new one within the PRECISION tolerance,
                // and rangeToAdd grows with each merge, so a new range bridging two cached ranges
                // joins all three into one key.
                foreach (var range in Cache.Keys.ToList())
                {
                    if (range.Begin.DateTimeCompare(rangeToAdd.End, PRECISION) <= 0 &&
                        range.End.DateTimeCompare(rangeToAdd.Begin, PRECISION) >= 0)
                    {
                        // Combines the cached slots with the incoming ones, then widens rangeToAdd
                        // to cover both.
                        messages = getIntersectEventsFor(range, Cache[range], rangeToAdd, messages);
                        rangeToAdd = range.GetConcatWith(rangeToAdd, PRECISION);
                        Cache.Remove(range);
                    }
                }
                Cache.Add(rangeToAdd, messages.ToList());
            }
        }

        public void ExtendLastRange(DateTime newTime)
        {
            
            lock (Locker)
            {
                // An empty cache is seeded with a range built from newTime alone and an empty slot
                // list, giving Add(event) a latest range to write into.
                if (Cache.Count == 0)
                {
                    Cache[new TimeRange(newTime)] = new List<IntervalData>();
                    return;
                }
                var last = getLastLoadedRange();

                // Times at or before the latest End leave the cache unchanged, so the range only
                // moves forward.
                if (newTime <= last.Key.End)
                {
                    return;
                }
                var value = last.Value;
                // The range is the dictionary key, so extending it means removing the entry and
                // adding it again under the wider key with the same slot list.
                Cache.Remove(last.Key);
                Cache.Add(new TimeRange(last.Key.Begin, newTime), value);
            }
        }

        public void Add(IEventMeta systemEvent)
        {
            var range = _pointsBuilder.GetIntervalRangeFor(systemEvent.EventTime);

            lock (Locker)
            {
                // getLastLoadedRange takes Locker again, which works because a C# lock can be
                // re-entered by the thread holding it. The event joins the slot with an equal
                // range, or starts a new slot.
                var intervalDatas = getLastLoadedRange().Value ?? new List<IntervalData>();
                var data = intervalDatas.FirstOrDefault(interval => interval.Range.Equals(range));

                if (data == null)
                {
                    var newData = new IntervalData(range, new[] { systemEvent });

                    intervalDatas.Add(newData);

                    return;
                }

                data.Add(systemEvent);
            }
        }

        public void Add(TimeRange range, IEnumerable<IEventMeta> events)
        {
            var intervalData = _pointsBuilder.GetIntervalData(events, range);

            add(range, intervalData);
        }

        public List<IntervalData> GetMessagesFor(TimeRange range)
        {
            lock (Locker)
            {
                // Null means no cached range covers the request, unlike an empty list, which means
                // one covers it but holds no slots inside it.
                var messages = getRangeContains(range);

                if (messages != TimeRange.Empty)
                {
                    return Cache[messages].Where(intervalData => range.IsWiderOrEqual(intervalData.Range, PRECISION)).ToList();
                }
                return null;
            }
        }

        private TimeRange getRangeContains(TimeRange range)
        {
            var maxRange = TimeRange.Empty;
            // When several keys cover the request, the one met last while enumerating is kept.
            foreach (var keyValuePair in Cache)
            {
                if (keyValuePair.Key.IsWiderOrEqual(range))
                {
                    maxRange = keyValuePair.Key;
                }
            }

            return maxRange;
        }

        private IList<IntervalData> getIntersectEventsFor(TimeRange firstRange, IList<IntervalData> firstEvents, TimeRange secondRange, IEnumerable<IntervalData> secondEvents)
        {
            Log.Debug($"GetIntersectEventsFor firstRange = {firstRange.ToShortString()}, secondRange = {secondRange.ToShortString()}");
            
            // All cached slots are kept; incoming slots are added unless they lie within the
            // overlap of the two ranges, so slots the cache already holds there are not counted
            // twice. Ranges that only touch take every incoming slot.
            var intersect = new List<IntervalData>(firstEvents);
            
            if (firstRange.IsIntersectWith(secondRange, 0))
            {
                var interSectRange = firstRange.GetIntersectWith(secondRange);
                var addEvents = secondEvents.Where(ev => !(interSectRange.IsWiderOrEqual(ev.Range)));
                intersect.AddRange(addEvents);
            }
            else
            {
                intersect.AddRange(secondEvents);
            }

            return intersect;
        }

        private KeyValuePair<TimeRange, IList<IntervalData>> getLastLoadedRange()
        {
            lock (Locker)
            {
                // An empty cache returns TimeRange.Empty paired with a null list; otherwise the
                // entry with the latest End wins.
                var needRange = new KeyValuePair<TimeRange, IList<IntervalData>>(TimeRange.Empty, null);

                if (Cache.Count == 0)
                {
                    return needRange;
                }

                foreach (var keyValuePair in Cache)
                {
                    if (keyValuePair.Key.End > needRange.Key.End)
                    {
                        needRange = keyValuePair;
                    }
                }

                return needRange;
            }
        }
    }
}
