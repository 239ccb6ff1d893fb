/*
 * Request sort keys; Default is an alias sharing StartTime's value, not a separate key.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.Options
{
    [DataContract]
    public enum RequestSortCriteria
    {
        [EnumMember]
        StartTime,

        [EnumMember]
        Author,

        [EnumMember]
        Comment,

        [EnumMember]
        Default = StartTime
    }
}
