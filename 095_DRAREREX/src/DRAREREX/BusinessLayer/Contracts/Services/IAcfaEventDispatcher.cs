using System;
using System.Collections.Generic;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// Represents event dispatcher which can help to track ACFA events easily
    /// </summary>
    /// <remarks>If client makes more than 2 ACFA ListEvents subscriptions, it will create many Listen streams between client and master node. For better performance this class can be used</remarks>
    public interface IAcfaEventDispatcher : IDisposable
    {
        /// <summary>
        /// Generates observable sequence of ACFA events (only new events) batched by BatchingPeriod
        /// </summary>
        /// <param name="accessPoint">Access point to object</param>
        /// <returns>Observable sequence of events</returns>
        IObservable<IList<ACFAEvent>> WatchBatched(string accessPoint);
    }
}
