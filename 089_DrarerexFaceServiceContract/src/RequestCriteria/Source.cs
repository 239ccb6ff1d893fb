/*
 * Request criterion listing camera names as an array of strings.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.RequestCriteria
{
    [DataContract]
    public class Source : Criterion
    {
        [DataMember]
        public string[] Cameras { get; set; }

    }
}
