/*
 * Serializable holder for an array of FaceFilter criteria.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.Options
{
    [DataContract]
    public class FaceFilterOptions
    {
        [DataMember]
        public FaceFilter[] Filters { get; set; }
    }
}
