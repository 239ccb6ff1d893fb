/*
 * Holds a slice of requests together with a separate total count.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
    public class RequestPage
    {
        [DataMember]
        public int TotalCount { get; set; }
        [DataMember]
        public Request[] Requests { get; set; }
    }
}
