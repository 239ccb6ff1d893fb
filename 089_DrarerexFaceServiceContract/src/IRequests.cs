/*
 * WCF contract for the request lifecycle: creating, cancelling, paging, deleting, bookmarking and
 * checking the status of requests, each operation able to fault with ServiceIsNotReadyFault.
 */
using System;
using System.ServiceModel;
using Drarerex.FaceService.Contract.Options;
using Drarerex.FaceService.Contract.FaceExceptions;
using Drarerex.FaceService.Contract.RequestFilters;

namespace Drarerex.FaceService.Contract
{
    [ServiceContract]
    public interface IRequests
    {
        /// <summary>
        /// Only Create also declares RequestFault and InvalidLicenceFault, so clients meet those
        /// faults from this call alone.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RequestFault))]
        [FaultContract(typeof(InvalidLicenceFault))]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        void Create(Request request);
        
        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        void Cancel(Guid requestId);
        
        /// <summary>
        /// The known-type attributes let the serializer accept BookmarkRequestFilter and
        /// PeriodRequestFilter instances inside the filters argument; another filter type needs its
        /// own attribute here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        [ServiceKnownType(typeof(BookmarkRequestFilter))]
        [ServiceKnownType(typeof(PeriodRequestFilter))]
        RequestPage GetRequests(
            int pageIndex,
            int pageSize,
            RequestSortOptions sort,
            RequestFilterOptions filters);

        /// <summary>
        /// Takes an array, so several requests are deleted in one call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        void Delete(Guid[] requestId);

        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        void SetBookmark(Guid requestId, string[] tags, string comment);

        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        void DeleteBookmark(Guid requestId);

        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        RequestStatus GetStatus(Guid requestId);
    }
}
