/*
 * WCF contract that lists source descriptors, faulting with ServiceIsNotReadyFault.
 */
using System.ServiceModel;
using Drarerex.FaceService.Contract.FaceExceptions;

namespace Drarerex.FaceService.Contract
{
    [ServiceContract]
    public interface ISettings
    {
        [OperationContract]
        [FaultContract(typeof(ServiceIsNotReadyFault))]
        SourceDescriptor[] GetSourceDescriptors();
    }
}
