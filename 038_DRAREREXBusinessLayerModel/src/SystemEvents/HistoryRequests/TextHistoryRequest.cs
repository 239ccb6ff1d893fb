using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.BusinessLayer.Model.SystemEvents.HistoryRequests
{
    internal class TextHistoryRequest : BaseHistoryRequest<ITextEvent, TextSystemEventsHistory>
    {
        public IRootContainer Root { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public Norvivio.Bl.Events.SearchTextFilterArray Filters { get; set; }
        public bool LocalTime { get; set; }

        protected override bool ShouldSplitByTime => true;

        protected override (DateTime from, DateTime to) GetTimeRange()
        {
            return (From, To);
        }

        protected override BaseHistoryRequest<ITextEvent, TextSystemEventsHistory> CreateSubRequest(DateTime from, DateTime to)
        {
            return new TextHistoryRequest
            {
                Root = Root,
                From = from,
                To = to,
                Filters = Filters,
                LocalTime = LocalTime,
                CancellationToken = CancellationToken,
                CompletionSource = new TaskCompletionSource<IEnumerable<ITextEvent>>()
            };
        }

        protected override TextSystemEventsHistory CreateHistory()
        {
            return new TextSystemEventsHistory(Root, From, To, Filters, CancellationToken, LocalTime);
        }
    }
}
