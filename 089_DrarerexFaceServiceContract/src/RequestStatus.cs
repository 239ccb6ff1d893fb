/*
 * Serializable progress snapshot stored in Request.Status: state, face counters, the last checked
 * face time and a duration. The Obsolete attribute on Request.Duration points to this Duration.
 */
using System;
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    public class RequestStatus
    {
        [DataMember]
        public RequestState State { get; set; }

        [DataMember]
        public int TotalFoundFaces { get; set; }

        [DataMember]
        public int CheckedFaces { get; set; }

        [DataMember]
        public int TotalFaces { get; set; }

        [DataMember]
        public DateTime LastCheckedFaceTime { get; set; }

        [DataMember]
        public TimeSpan Duration { get; set; }
    }
}
