using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Model.SystemEvents.HistoryRequests;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary>
    /// Queues the history requests of the whole client: each becomes its history request, and at most
    /// <see cref="ParallelReads"/> histories read from the servers at once (the semaphore the requests share).
    /// </summary>
    public class SystemEventsHistoryManager : ISystemEventsHistoryManager, IDisposable
    {
        /// <summary>
        /// Chosen here: nothing in the callers fixes the number of reads running at once.
        /// </summary>
        private const int ParallelReads = 4;

        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(ParallelReads);
        private readonly ConcurrentDictionary<IHistoryRequest, CancellationTokenSource> _queued = new ConcurrentDictionary<IHistoryRequest, CancellationTokenSource>();

        public Task<IEnumerable<ISystemEvent>> RequestEventsAsync(IRootContainer root, DateTime begin, DateTime end, SearchFilterArray filters, CancellationToken token)
            => enqueueAsync(new SystemHistoryRequest { Root = root, From = begin, To = end, Filters = filters }, token);

        public async Task<IEnumerable<IAlertSystemEvent>> RequestAlertEventsAsync(IRootContainer root, DateTime begin, DateTime end, SearchFilterArray filters, CancellationToken token)
            => await enqueueAsync(new AlertHistoryRequest { Root = root, From = begin, To = end, Filters = filters }, token).ConfigureAwait(false);

        public Task<IEnumerable<IDetectorSystemEvent>> RequestVehicleEventsAsync(IVehicleRequest request, TimeSpan rangeSeparator, CancellationToken token)
            => enqueueAsync(new VehicleHistoryRequest { Request = request, RangeSeparator = rangeSeparator }, token);

        public Task<IEnumerable<IDetectorSystemEvent>> RequestPAREventsAsync(IPARRequest request, TimeSpan rangeSeparator, CancellationToken token)
            => enqueueAsync(new PARHistoryRequest { Request = request, RangeSeparator = rangeSeparator }, token);

        public Task<IEnumerable<IDetectorSystemEvent>> RequestTamperingEventsAsync(ITamperingRequest request, TimeSpan rangeSeparator, CancellationToken token)
            => enqueueAsync(new TamperingHistoryRequest { Request = request, RangeSeparator = rangeSeparator }, token);

        public Task<IEnumerable<IDetectorSystemEvent>> RequestTemperatureEventsAsync(ITemperatureRequest request, TimeSpan rangeSeparator, CancellationToken token)
            => enqueueAsync(new TemperatureHistoryRequest { Request = request, RangeSeparator = rangeSeparator }, token);

        public Task<IEnumerable<IDetectorSystemEvent>> RequestBarcodeEventsAsync(IBarcodeRequest request, TimeSpan rangeSeparator, CancellationToken token)
            => enqueueAsync(new BarcodeHistoryRequest { Request = request, RangeSeparator = rangeSeparator }, token);

        public Task<IEnumerable<IDetectorSystemEvent>> RequestFaceContactEventsAsync(IFaceRequest request, TimeSpan rangeSeparator, CancellationToken token)
            => enqueueAsync(new FaceContactHistoryRequest { Request = request, RangeSeparator = rangeSeparator }, token);

        public Task<IEnumerable<FaceDetectedInfo>> RequestFaceEventsAsync(IFaceRequest request, TimeSpan rangeSeparator, CancellationToken token)
            => enqueueAsync(new FaceHistoryRequest { Request = request, RangeSeparator = rangeSeparator }, token);

        public Task<IEnumerable<BlipInfo>> RequestBlipEventsAsync(IBlipRequest request, TimeSpan rangeSeparator, CancellationToken token)
            => enqueueAsync(new BlipHistoryRequest { Request = request, RangeSeparator = rangeSeparator }, token);

        /// <summary>
        /// Every request not yet answered ends as cancelled; one waiting for the semaphore never reads.
        /// </summary>
        public void CancelQueuedRequests()
        {
            foreach (var queued in _queued.ToList())
            {
                queued.Value.Cancel();
                queued.Key.Cancel();
            }
        }

        public void Dispose()
        {
            CancelQueuedRequests();
        }

        private async Task<IEnumerable<TSystemEvent>> enqueueAsync<TSystemEvent, THistory>(BaseHistoryRequest<TSystemEvent, THistory> request, CancellationToken token)
            where THistory : IPagingSupportSystemEventsHistory<TSystemEvent>
        {
            var cancellation = CancellationTokenSource.CreateLinkedTokenSource(token);
            request.CancellationToken = cancellation.Token;
            request.CompletionSource = new TaskCompletionSource<IEnumerable<TSystemEvent>>();
            _queued[request] = cancellation;
            try
            {
                // A request cancelled while it reads ends its read at the next event; its outcome is then only logged.
                CallHelper.AddTaskExceptionLogging(request.ProcessAsync(_semaphore));
                return await request.CompletionSource.Task.ConfigureAwait(false);
            }
            finally
            {
                _queued.TryRemove(request, out _);
            }
        }
    }
}
