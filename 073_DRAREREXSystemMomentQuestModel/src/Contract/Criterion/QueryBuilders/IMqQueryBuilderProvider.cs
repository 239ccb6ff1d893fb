using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.MomentQuest.Contract.Criterion.QueryBuilders
{
    /// <summary>
    /// Gives the query builder for a criterion, or null when its type has none.
    /// </summary>
    public interface IMqQueryBuilderProvider
    {
        IMqQueryBuilder GetBuilder(ICriterion criterion);
    }
}
