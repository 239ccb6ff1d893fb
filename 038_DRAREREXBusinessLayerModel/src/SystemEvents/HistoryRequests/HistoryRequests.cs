/*
 * Defines queued history requests. Each one builds a history enumerator, gathers its events into a
 * list, and settles its TaskCompletionSource with the result, a cancellation or the exception. A
 * shared SemaphoreSlim passed to ProcessAsync limits how many histories are read at once. System
 * and alert requests split ranges longer than one hour into hourly sub-requests that run
 * concurrently and each take their own semaphore slot. The request-based subclasses pass their
 * request and range separator to the history and always run as one read.
 */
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
    internal abstract class BaseHistoryRequest<TSystemEvent, THistory> : IHistoryRequest
        where THistory : IPagingSupportSystemEventsHistory<TSystemEvent>
    {
        /// <summary>
        /// Checked before and during the read, and used for every cancellation of the completion
        /// source.
        /// </summary>
        public CancellationToken CancellationToken { get; set; }

        public TaskCompletionSource<IEnumerable<TSystemEvent>> CompletionSource { get; set; }

        /// <summary>
        /// Only settles the completion source. A ProcessAsync that is already running stops only
        /// once the CancellationToken itself is cancelled.
        /// </summary>
        public void Cancel()
        {
            CompletionSource.TrySetCanceled(CancellationToken);
        }

        protected abstract THistory CreateHistory();

        /// <summary>
        /// When this is true, GetTimeRange and CreateSubRequest must be overridden. Otherwise both
        /// throw NotImplementedException.
        /// </summary>
        protected virtual bool ShouldSplitByTime => false;

        protected virtual (DateTime from, DateTime to) GetTimeRange()
        {
            throw new NotImplementedException("Override GetTimeRange for time-based splitting");
        }

        protected virtual BaseHistoryRequest<TSystemEvent, THistory> CreateSubRequest(DateTime from, DateTime to)
        {
            throw new NotImplementedException("Override CreateSubRequest for time-based splitting");
        }

        /// <summary>
        /// A cancel requested at any point, even after all events were read, turns the result into
        /// a cancelled task instead of a result. OperationCanceledException maps to cancelled, and
        /// any other exception faults the task.
        /// </summary>
        public async Task ProcessAsync(SemaphoreSlim semaphore)
        {
            try
            {
                IEnumerable<TSystemEvent> eventsEnum;

                if (ShouldSplitByTime)
                {
                    eventsEnum = await processWithRangeSplittingAsync(semaphore);
                }
                else
                {
                    eventsEnum = await processSingleAsync(semaphore);
                }

                if (CancellationToken.IsCancellationRequested)
                {
                    CompletionSource.TrySetCanceled(CancellationToken);
                    return;
                }
                CompletionSource.SetResult(eventsEnum);
            }
            catch (OperationCanceledException)
            {
                CompletionSource.TrySetCanceled(CancellationToken);
            }
            catch (Exception ex)
            {
                CompletionSource.SetException(ex);
            }
        }

        private async Task<IEnumerable<TSystemEvent>> processWithRangeSplittingAsync(SemaphoreSlim semaphore)
        {
            var (fromTime, toTime) = GetTimeRange();
            var totalDuration = toTime - fromTime;
            // A total of exactly one hour or less is read as a single request.
            var maxRangeDuration = TimeSpan.FromHours(1);

            if (totalDuration <= maxRangeDuration)
            {
                return await processSingleAsync(semaphore);
            }

            // Split into hourly ranges
            var ranges = new List<(DateTime from, DateTime to)>();
            // The range is cut into whole hours from fromTime, with the last piece trimmed to
            // toTime. For example, 09:00 to 11:30 gives 09:00–10:00, 10:00–11:00 and 11:00–11:30.
            var currentStart = fromTime;
            while (currentStart < toTime)
            {
                var currentEnd = currentStart.AddHours(1);
                if (currentEnd > toTime)
                    currentEnd = toTime;
                ranges.Add((currentStart, currentEnd));
                currentStart = currentEnd;
            }

            CancellationToken.ThrowIfCancellationRequested();

            // The sub-requests' processSingleAsync is called directly, and this method holds no
            // semaphore slot itself. The semaphore's count therefore alone decides how many hours
            // are read in parallel.
            var tasks = ranges.Select(r => CreateSubRequest(r.Item1, r.Item2))
                .Select(r => r.processSingleAsync(semaphore))
                .ToArray();

            try
            {
                // We use Task.Run to ensure that the subsequent WaitAll is not blocking the current thread.
                await Task.Run(() => Task.WaitAll(tasks, CancellationToken), CancellationToken)
                    .ConfigureAwait(false);
            }
            catch (AggregateException ex) when
                (ex.InnerExceptions.All(e => e is OperationCanceledException))
            {
                throw new OperationCanceledException(CancellationToken);
            }

            // Results are joined in range order, earliest hour first. Within each hour, the order
            // is the one the history yielded.
            return tasks.SelectMany(t => t.Result).ToList();
        }

        private async Task<IEnumerable<TSystemEvent>> processSingleAsync(SemaphoreSlim semaphore)
        {
            // The slot is acquired before the try block, so a wait that is cancelled releases
            // nothing. Once acquired, the finally block always releases it.
            await semaphore.WaitAsync(CancellationToken);
            try
            {
                CancellationToken.ThrowIfCancellationRequested();

                var result = new List<TSystemEvent>();
                // await using disposes the history even when a cancellation check throws during
                // the read.
                await using (var eventsHistory = CreateHistory())
                {
                    while (await eventsHistory.MoveNextAsync().ConfigureAwait(false))
                    {
                        CancellationToken.ThrowIfCancellationRequested();
                        // Null items from the history are dropped, so the result holds only
                        // non-null events.
                        if (eventsHistory.Current != null)
                        {
                            result.Add(eventsHistory.Current);
                        }
                    }
                }

                return result;
            }
            finally
            {
                semaphore.Release();
            }
        }
    }

    internal abstract class BaseRequestBasedHistoryRequest<TRequest, TSystemEvent, THistory>
        : BaseHistoryRequest<TSystemEvent, THistory>
        where TRequest : ITrackRequest
        where THistory : IPagingSupportSystemEventsHistory<TSystemEvent>
    {
        public TRequest Request { get; set; }

        /// <summary>
        /// Passed unchanged to the history constructor.
        /// </summary>
        public TimeSpan RangeSeparator { get; set; }
    }

    internal class SystemHistoryRequest : BaseHistoryRequest<ISystemEvent, SystemEventsHistory>
    {
        public IRootContainer Root { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public Norvivio.Bl.Events.SearchFilterArray Filters { get; set; }

        /// <summary>
        /// Ranges longer than one hour are split into hourly sub-requests.
        /// </summary>
        protected override bool ShouldSplitByTime => true;

        protected override (DateTime from, DateTime to) GetTimeRange()
        {
            return (From, To);
        }

        /// <summary>
        /// Each sub-request copies Root, Filters and the token, and differs from this request only
        /// in From and To. Its own completion source is never settled, because the parent calls
        /// processSingleAsync on it directly.
        /// </summary>
        protected override BaseHistoryRequest<ISystemEvent, SystemEventsHistory> CreateSubRequest(DateTime from, DateTime to)
        {
            return new SystemHistoryRequest
            {
                Root = Root,
                From = from,
                To = to,
                Filters = Filters,
                CancellationToken = CancellationToken,
                CompletionSource = new TaskCompletionSource<IEnumerable<ISystemEvent>>()
            };
        }

        protected override SystemEventsHistory CreateHistory()
        {
            return new SystemEventsHistory(Root, From, To, Filters, CancellationToken);
        }
    }

    internal class AlertHistoryRequest : BaseHistoryRequest<AlertSystemEvent, AlertSystemEventsHistory>
    {
        public IRootContainer Root { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public Norvivio.Bl.Events.SearchFilterArray Filters { get; set; }

        /// <summary>
        /// Ranges longer than one hour are split into hourly sub-requests.
        /// </summary>
        protected override bool ShouldSplitByTime => true;

        protected override (DateTime from, DateTime to) GetTimeRange()
        {
            return (From, To);
        }

        /// <summary>
        /// Each sub-request copies Root, Filters and the token, and differs from this request only
        /// in From and To. Its own completion source is never settled, because the parent calls
        /// processSingleAsync on it directly.
        /// </summary>
        protected override BaseHistoryRequest<AlertSystemEvent, AlertSystemEventsHistory> CreateSubRequest(DateTime from, DateTime to)
        {
            return new AlertHistoryRequest
            {
                Root = Root,
                From = from,
                To = to,
                Filters = Filters,
                CancellationToken = CancellationToken,
                CompletionSource = new TaskCompletionSource<IEnumerable<AlertSystemEvent>>()
            };
        }

        protected override AlertSystemEventsHistory CreateHistory()
        {
            return new AlertSystemEventsHistory(Root, From, To, Filters, CancellationToken);
        }
    }

    /// <summary>
    /// Like the other request-based subclasses below, it keeps the default ShouldSplitByTime of
    /// false. It is therefore always read as a single history, and any slicing is left to
    /// RangeSeparator inside that history.
    /// </summary>
    internal class FaceHistoryRequest : BaseRequestBasedHistoryRequest<IFaceRequest, FaceDetectedInfo, FaceSystemEventsHistory>
    {
        protected override FaceSystemEventsHistory CreateHistory()
        {
            return new FaceSystemEventsHistory(Request, RangeSeparator, CancellationToken);
        }
    }

    internal class FaceContactHistoryRequest : BaseRequestBasedHistoryRequest<IFaceRequest, IDetectorSystemEvent, FaceContactEventsHistory>
    {
        protected override FaceContactEventsHistory CreateHistory()
        {
            return new FaceContactEventsHistory(Request, RangeSeparator, CancellationToken);
        }
    }

    internal class BlipHistoryRequest : BaseRequestBasedHistoryRequest<IBlipRequest, BlipInfo, BlipSystemEventsHistory>
    {
        protected override BlipSystemEventsHistory CreateHistory()
        {
            return new BlipSystemEventsHistory(Request, RangeSeparator, CancellationToken);
        }
    }

    internal class BarcodeHistoryRequest : BaseRequestBasedHistoryRequest<IBarcodeRequest, IDetectorSystemEvent, BarcodeSystemEventsHistory>
    {
        protected override BarcodeSystemEventsHistory CreateHistory()
        {
            return new BarcodeSystemEventsHistory(Request, RangeSeparator, CancellationToken);
        }
    }

    internal class VehicleHistoryRequest : BaseRequestBasedHistoryRequest<IVehicleRequest, IDetectorSystemEvent, VehicleSystemEventsHistory>
    {
        protected override VehicleSystemEventsHistory CreateHistory()
        {
            return new VehicleSystemEventsHistory(Request, RangeSeparator, CancellationToken);
        }
    }

    internal class TemperatureHistoryRequest : BaseRequestBasedHistoryRequest<ITemperatureRequest, IDetectorSystemEvent, TemperatureSystemEventsHistory>
    {
        protected override TemperatureSystemEventsHistory CreateHistory()
        {
            return new TemperatureSystemEventsHistory(Request, RangeSeparator, CancellationToken);
        }
    }

    internal class PARHistoryRequest : BaseRequestBasedHistoryRequest<IPARRequest, IDetectorSystemEvent, PARSystemEventsHistory>
    {
        protected override PARSystemEventsHistory CreateHistory()
        {
            return new PARSystemEventsHistory(Request, RangeSeparator, CancellationToken);
        }
    }

    internal class TamperingHistoryRequest : BaseRequestBasedHistoryRequest<ITamperingRequest, IDetectorSystemEvent, TamperingSystemEventsHistory>
    {
        protected override TamperingSystemEventsHistory CreateHistory()
        {
            return new TamperingSystemEventsHistory(Request, RangeSeparator, CancellationToken);
        }
    }
}
