/*
 * Abstract base for service fault types, each carrying a textual Reason.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    public abstract class FaceServiceFault
    {
        [DataMember]
        public string Reason { get; set; }
    }
}
