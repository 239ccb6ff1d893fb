/*
 * Fault type with no members beyond FaceServiceFault's inherited Reason.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.FaceExceptions
{
    [DataContract]
    public class RequestFault : FaceServiceFault
    {}
}
