/*
 * Kinds of face metadata a client can ask for; GetMetadataArray matches member names against
 * metadata type names, and FacePhotoWithoutImage asks for a photo's Uid only.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    public enum MetadataTypes
    {
        [EnumMember]
        FacePhoto,

        [EnumMember]
        FacePhotoWithoutImage,

        [EnumMember]
        FaceVector,

        [EnumMember]
        Category,

        [EnumMember]
        Protocol,

        [EnumMember]
        Similarity,

        [EnumMember]
        UserProfile
    }
}
