/*
 * Empty base for request criteria; its KnownType list names the subclasses the data contract
 * serializer accepts wherever a Criterion is declared, as in Request.Criteria.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    [KnownType(typeof(RequestCriteria.Source))]
    [KnownType(typeof(RequestCriteria.TimeRange))]
    [KnownType(typeof(RequestCriteria.SimilarityThreshold))]
    [KnownType(typeof(RequestCriteria.FromCategories))]
    [KnownType(typeof(RequestCriteria.UserId))]
    [KnownType(typeof(RequestCriteria.SimilarityRange))]
    [KnownType(typeof(RequestCriteria.PhotoPattern))]
    public class Criterion
    {
    }
}
