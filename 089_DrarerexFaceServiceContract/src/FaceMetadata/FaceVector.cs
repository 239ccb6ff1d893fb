/*
 * Metadata item carrying face vector data as raw bytes.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.FaceMetadata
{
    [DataContract]
    public class FaceVector : Metadata
    {
        [DataMember]
        public byte[] Data { get; set; }
    }
}
