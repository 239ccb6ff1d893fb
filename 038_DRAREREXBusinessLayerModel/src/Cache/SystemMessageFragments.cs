/*
 * Cache fragments of system messages keyed by time range, built on BaseCacheFragments.
 * GetMessagesFor narrows a cached fragment down to a requested range. GetIntersectEventsFor merges
 * two fragments' message lists without repeating messages that lie inside their overlap.
 */
namespace DRAREREX.BusinessLayer.Model.Cache
{
    using global::System.Collections.Generic;
    using BusinessLayer.Contracts.SystemCache;
    using BusinessLayer.Utility;
    using Framework.Utility;
    using garvito.ngp.BusinessLayer;

    public class SystemMessageFragments : BaseCacheFragments<ISystemMessage>, ISystemMessageFragments
    {
        public IEnumerable<ISystemMessage> GetMessagesFor(TimeRange range)
        {
            IList<ISystemMessage> result = new List<ISystemMessage>();
            var realRange = GetRangeContains(range);
            if (realRange == TimeRange.Empty)
            {
                return result;
            }

            foreach (var message in Cache[realRange])
            {
                // Ranges here are compared in local time, so each message date is converted before
                // the test.
                if (range.IsInRange(message.Date.ToLocalTime()))
                {
                    result.Add(message);
                }
            }

            return result;
        }

        protected override IList<ISystemMessage> GetIntersectEventsFor(
            TimeRange firstRange,
            IList<ISystemMessage> firstEvents,
            TimeRange secondRange,
            IEnumerable<ISystemMessage> secondEvents)
        {
            // Works on a copy, so the caller's first list is not modified.
            var result = new List<ISystemMessage>(firstEvents);

            if (firstRange.IsIntersectWith(secondRange))
            {
                var intersectedRange = firstRange.GetIntersectWith(secondRange);
                var intersectRangeUtc = new TimeRange(
                    intersectedRange.Begin.ToUniversalTime(),
                    intersectedRange.End.ToUniversalTime());
                var secondMessagesOut = new List<ISystemMessage>();
                foreach (var secondMessage in secondEvents)
                {
                    // A second-list message is skipped when IsInRange accepts it and it equals
                    // neither bound. For example, with an overlap of 10:00 to 11:00, a message at
                    // 10:30 is skipped, while one at exactly 10:00 is kept alongside the first
                    // list's messages.
                    if (intersectRangeUtc.IsInRange(secondMessage.Date) &&
                        !secondMessage.Date.Equals(intersectRangeUtc.Begin) &&
                        !secondMessage.Date.Equals(intersectRangeUtc.End))
                    {
                        continue;
                    }

                    secondMessagesOut.Add(secondMessage);
                }

                result.AddRange(secondMessagesOut);
            }
            else
            {
                // With no overlap, every second-list message is appended.
                result.AddRange(secondEvents);
            }

            return result;
        }
    }
}
