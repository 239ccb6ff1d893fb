using Norvivio.Bl.Vmda;

namespace DRAREREX.System.MomentQuest.Contract.Criterion.QueryBuilders
{
    /// <summary>
    /// Builds the search request of one criterion, as a query description or as a text query.
    /// </summary>
    public interface IMqQueryBuilder
    {
        QueryDescription GetQueryDescription();

        string GetTextQuery();
    }
}
