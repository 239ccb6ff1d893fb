/*
 * A disposable source of system messages: live ones arrive through NewEvent. History for a range
 * is requested with QueryHistory and delivered by HistoryRequestCompleted as that range paired
 * with its messages.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.SystemCache
{
    public interface ISystemMessageCache : IDisposable
    {
        event DataEventHandler<ISystemMessage> NewEvent;

        event DataEventHandler<Pair<TimeRange, IEnumerable<ISystemMessage>>> HistoryRequestCompleted;

        void QueryHistory(TimeRange rangeToRequest);
    }
}
