/*
 * Request criterion carrying an array of user Guids in Ids.
 */
using System;
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.RequestCriteria
{
    [DataContract]
    public class UserId : Criterion
    {
        [DataMember]
        public Guid[] Ids { get; set; }
        
    }
}
