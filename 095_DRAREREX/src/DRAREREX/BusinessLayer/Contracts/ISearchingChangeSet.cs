/*
 * A sorted DynamicData change set that carries the search response it came from.
 */
using DynamicData;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface ISearchingChangeSet<TObject, TKey, TFilter> : ISortedChangeSet<TObject, TKey>
    {
        ISearchResponse<TFilter> Response { get; }
    }
}
