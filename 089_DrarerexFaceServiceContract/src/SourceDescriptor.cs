/*
 * Serializable record that pairs a source's Name and Uid with a connection string.
 */
using System;
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    public class SourceDescriptor
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string ConnectionString { get; set; }

    }
}
