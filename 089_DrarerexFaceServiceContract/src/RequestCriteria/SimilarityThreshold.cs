/*
 * Request criterion carrying a single double similarity threshold value.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.RequestCriteria
{
    [DataContract]
    public class SimilarityThreshold : Criterion
    {
        [DataMember]
        public double Value { get; set; }

    }
}
