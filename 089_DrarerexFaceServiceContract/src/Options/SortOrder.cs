/*
 * Sort direction; Descending is value zero and so the default.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.Options
{
    [DataContract]
    public enum SortOrder
    {
        [EnumMember]
        Descending,

        [EnumMember]
        Ascending
    }
}
