/*
 * Request criterion holding a From and To DateTime; no ordering between them is enforced here.
 */
using System;
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.RequestCriteria
{
    [DataContract]
    public class TimeRange : Criterion
    {
        [DataMember]
        public DateTime From { get; set; }

        [DataMember]
        public DateTime To { get; set; }
    }
}
