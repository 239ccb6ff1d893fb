/*
 * Keys a client can sort faces by: time, similarity or camera.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.Options
{
    [DataContract]
    public enum FaceSortCriteria
    {
        [EnumMember]
        Time,

        [EnumMember]
        Similarity,

        [EnumMember]
        Camera
    }
}
