/*
 * Empty abstract base for request filters; KnownType lets both listed subclasses deserialize.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    [KnownType(typeof(RequestFilters.BookmarkRequestFilter))]
    [KnownType(typeof(RequestFilters.PeriodRequestFilter))]
    
    public abstract class RequestFilter
    { }

}
