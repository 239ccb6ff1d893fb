/*
 * WCF contract for reading a request's faces a page at a time, sorted and filtered, with only the
 * asked-for metadata kinds returned, and for setting or removing one metadata item on a face by
 * ids. Every operation can fault with ServiceIsNotReadyFault.
 */
using System;
using System.ServiceModel;
using Drarerex.FaceService.Contract.Options;
using Drarerex.FaceService.Contract.FaceExceptions;

namespace Drarerex.FaceService.Contract
{
    [ServiceContract]
    public interface IFaces
    {
        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        FaceGetResponse GetFaces(
            Guid requestId,
            MetadataTypes[] requiredMetadata,
            int pageIndex,
            int pageSize,
            FaceSortOptions sort,
            FaceFilterOptions filter);

        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        void SetMetadata(Guid faceId, Metadata metadata);

        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        void RemoveMetadata(Guid faceId, Guid metadataId);
    }
}
