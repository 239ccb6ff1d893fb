/*
 * Request criterion carrying a FacePhoto metadata item as its pattern value.
 */
using System.Runtime.Serialization;
using Drarerex.FaceService.Contract.FaceMetadata;

namespace Drarerex.FaceService.Contract.RequestCriteria
{
    [DataContract]
    public class PhotoPattern : Criterion
    {
        [DataMember]
        public FacePhoto Value { get; set; }
    }
}
