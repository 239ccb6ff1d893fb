/*
 * Serializable states of a request: in progress, completed, canceled or in error.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    public enum RequestState
    {
        [EnumMember]
        InProgress,

        [EnumMember]
        Completed,

        [EnumMember]
        Canceled,

        [EnumMember]
        Error,
    }
}
