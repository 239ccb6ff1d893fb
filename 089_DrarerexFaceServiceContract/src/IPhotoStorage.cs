/*
 * WCF contract that returns FacePhoto metadata for a batch of photo Uids, faulting with
 * ServiceIsNotReadyFault.
 */
using System;
using System.ServiceModel;
using Drarerex.FaceService.Contract.FaceExceptions;
using Drarerex.FaceService.Contract.FaceMetadata;

namespace Drarerex.FaceService.Contract
{
    [ServiceContract]
    public interface IPhotoStorage
    {
        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        FacePhoto[] GetPhotos(Guid[] photoUids);
    }
}
