/*
 * Describes one face server; Id, Name and Address are serialized as data members.
 */
using System.Runtime.Serialization;
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.FacePlugin.Models.Api
{
    [DataContract]
    public class Server : INamedObject
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Address { get; set; }
    }
}
