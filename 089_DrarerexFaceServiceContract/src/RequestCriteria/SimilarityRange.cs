/*
 * Face filter criterion carrying Min and Max similarity bounds as doubles.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.RequestCriteria
{
    [DataContract]
    public class SimilarityRange : FaceFilter
    {
        [DataMember]
        public double Min {get; set;}

        [DataMember]
        public double Max { get; set; }
    }
}
