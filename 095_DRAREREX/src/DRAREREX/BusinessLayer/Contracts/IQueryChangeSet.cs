/*
 * Sorted DynamicData change set that also carries the query response.
 */
using DynamicData;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IQueryChangeSet<TObject, TKey> : ISortedChangeSet<TObject, TKey>
    {
        IQueryResponse Response { get; }
    }

}
