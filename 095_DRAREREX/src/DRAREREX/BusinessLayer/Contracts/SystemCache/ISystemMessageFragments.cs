/*
 * Holds system messages by time range: Add stores messages with the range they cover, and
 * GetMessagesFor reads them back. GetHoles returns a list of ranges within a given one, and
 * GetEndOfLastLoadedRange returns a single time.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.SystemCache
{
    public interface ISystemMessageFragments : IDisposable
    {
        IEnumerable<ISystemMessage> GetMessagesFor(TimeRange range);

        void Add(TimeRange rangeToAdd, IEnumerable<ISystemMessage> messages);

        IList<TimeRange> GetHoles(TimeRange range);

        DateTime GetEndOfLastLoadedRange();
    }
}
