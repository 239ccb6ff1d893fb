/*
 * Request criterion carrying a FaceVector metadata item as its pattern value.
 */
using System.Runtime.Serialization;
using Drarerex.FaceService.Contract.FaceMetadata;

namespace Drarerex.FaceService.Contract.RequestCriteria
{
    [DataContract]
    public class VectorPattern : Criterion
    {
        [DataMember]
        public FaceVector Value { get; set; }
        
    }
}
