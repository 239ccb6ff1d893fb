using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// Queues history requests for system events to the servers and hands back the events found.
    /// </summary>
    public interface ISystemEventsHistoryManager
    {
        /// <summary>
        /// Events of one domain between begin and end that match any of the filters.
        /// </summary>
        Task<IEnumerable<ISystemEvent>> RequestEventsAsync(IRootContainer root, DateTime begin, DateTime end, SearchFilterArray filters, CancellationToken token);

        /// <summary>
        /// Alerts of one domain raised between begin and end that match any of the filters.
        /// </summary>
        Task<IEnumerable<IAlertSystemEvent>> RequestAlertEventsAsync(IRootContainer root, DateTime begin, DateTime end, SearchFilterArray filters, CancellationToken token);

        /// <summary>
        /// Detector events of the request's camera and range, matching its query; the range is searched in
        /// parts of rangeSeparator length. Likewise for each kind of request below.
        /// </summary>
        Task<IEnumerable<IDetectorSystemEvent>> RequestVehicleEventsAsync(IVehicleRequest request, TimeSpan rangeSeparator, CancellationToken token);

        Task<IEnumerable<IDetectorSystemEvent>> RequestPAREventsAsync(IPARRequest request, TimeSpan rangeSeparator, CancellationToken token);

        Task<IEnumerable<IDetectorSystemEvent>> RequestTamperingEventsAsync(ITamperingRequest request, TimeSpan rangeSeparator, CancellationToken token);

        Task<IEnumerable<IDetectorSystemEvent>> RequestTemperatureEventsAsync(ITemperatureRequest request, TimeSpan rangeSeparator, CancellationToken token);

        Task<IEnumerable<IDetectorSystemEvent>> RequestBarcodeEventsAsync(IBarcodeRequest request, TimeSpan rangeSeparator, CancellationToken token);

        Task<IEnumerable<IDetectorSystemEvent>> RequestFaceContactEventsAsync(IFaceRequest request, TimeSpan rangeSeparator, CancellationToken token);

        Task<IEnumerable<FaceDetectedInfo>> RequestFaceEventsAsync(IFaceRequest request, TimeSpan rangeSeparator, CancellationToken token);

        Task<IEnumerable<BlipInfo>> RequestBlipEventsAsync(IBlipRequest request, TimeSpan rangeSeparator, CancellationToken token);

        /// <summary>
        /// Cancels the requests that wait in the queue.
        /// </summary>
        void CancelQueuedRequests();
    }
}
