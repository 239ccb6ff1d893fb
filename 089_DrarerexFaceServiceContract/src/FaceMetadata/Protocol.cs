/*
 * Metadata item recording a DateTime and a camera string for a face.
 */
using System;
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.FaceMetadata
{
    [DataContract]
    public class Protocol : Metadata
    {
        [DataMember]
        public DateTime Time { get; set; }

        [DataMember]
        public string Camera { get; set; }
    }
}
