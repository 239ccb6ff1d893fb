/*
 * Abstract serializable request; KnownType lets ProtocolSearch and Recognition travel wherever a
 * Request is declared. It carries identity, author, start time, criteria, a bookmark and a status.
 */
using System;
using System.Runtime.Serialization;
using Drarerex.FaceService.Contract.Requests;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    [KnownType(typeof(ProtocolSearch))]
    [KnownType(typeof(Recognition))]
    public abstract class Request
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string Author { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Still a DataMember, so it is serialized; the attribute points callers to
        /// Status.Duration.
        /// </summary>
        [Obsolete("Теперь будет использоваться Status.Duration")]
        [DataMember]
        public TimeSpan Duration { get; set; }

        [DataMember]
        public bool IsPersistent { get; set; }

        [DataMember]
        public Criterion[] Criteria { get; set; }

        [DataMember]
        public Bookmark Bookmark { get; set; }

        [DataMember]
        public RequestStatus Status { get; set; }
    }
}
