/*
 * Metadata item carrying a face image as raw bytes.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.FaceMetadata
{
    [DataContract]
    public class FacePhoto : Metadata
    {
        [DataMember]
        public byte[] Image { get; set; }

    }
}
