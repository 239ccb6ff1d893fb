/*
 * Serializable reply carrying an array of faces, a total filtered face count and an incomplete
 * flag.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    public class FaceGetResponse
    {
        [DataMember]
        public bool IsIncomplete { get; set; }

        [DataMember]
        public Face[] Faces { get; set; }

        [DataMember]
        public int TotalFilteredFaceCount { get; set; }
    }
}
