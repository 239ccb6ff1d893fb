/*
 * Base for face metadata items, each with a Uid; KnownType lists the subclasses the data contract
 * serializer may meet in a Metadata-typed member.
 */
using System;
using System.Runtime.Serialization;
using Drarerex.FaceService.Contract.FaceMetadata;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    [KnownType(typeof(UserProfile))]
    [KnownType(typeof(FaceVector))]
    [KnownType(typeof(Similarity))]
    [KnownType(typeof(Category))]
    [KnownType(typeof(Protocol))]
    [KnownType(typeof(FacePhoto))]
    public class Metadata
    {
        [DataMember]
        public Guid Uid { get; set; }
    }
}
