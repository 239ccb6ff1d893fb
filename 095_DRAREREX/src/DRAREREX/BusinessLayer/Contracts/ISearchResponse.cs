/*
 * A query response that also carries the filter it answered, covariant in the filter type.
 */
using DynamicData;
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface ISearchResponse<out T> : IQueryResponse, IEquatable<IQueryResponse>
    {
        T Filter { get; }
    }
}
