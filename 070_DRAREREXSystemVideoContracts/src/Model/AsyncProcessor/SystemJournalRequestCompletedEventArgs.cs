/*
 * Event data for a system journal request: the request it answers, the list of time ranges
 * returned, and a separate real range.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public class SystemJournalRequestCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// All three fields are readonly and set once by the constructor.
        /// </summary>
        public readonly ISystemJournalRequest Request;
        public readonly IList<TimeRange> Data;
        public readonly TimeRange RealRange;

        public SystemJournalRequestCompletedEventArgs(ISystemJournalRequest request, IList<TimeRange> data, TimeRange realRange)
        {
            Request = request;
            Data = data;
            RealRange = realRange;
        }
    }
}
