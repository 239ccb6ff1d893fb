/*
 * Metadata item holding a first and last name attached to a face.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.FaceMetadata
{
    [DataContract]
    public class UserProfile : Metadata
    {
        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

    }
}
