/*
 * Metadata item carrying a single double similarity value.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.FaceMetadata
{
    [DataContract]
    public class Similarity : Metadata
    {
        [DataMember]
        public double Value { get; set; }
    }
}
