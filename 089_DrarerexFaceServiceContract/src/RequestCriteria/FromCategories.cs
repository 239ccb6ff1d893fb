/*
 * Face filter criterion that carries an array of category Guids.
 */
using System;
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.RequestCriteria
{
    [DataContract]
    public class FromCategories : FaceFilter
    {
        [DataMember]
        public Guid[] Categories { get; set; }
        
    }
}
