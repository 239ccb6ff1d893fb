using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Contract.Criterion.QueryBuilders;

namespace DRAREREX.System.MomentQuest.Model.Criterion.QueryBuilders
{
    /// <summary>
    /// Query builders factory interface.
    /// </summary>
	public interface IQueryBuilderFactory
    {
        /// <summary>
        /// Creates line intersection query builder.
        /// </summary>
        /// <param name="criterion">Criterion.</param>
        /// <returns>Query builder.</returns>
        IMqQueryBuilder CreateLineIntersectionQueryBuilder(ICriterion criterion);

        /// <summary>
        /// Creates long stay in zone query builder.
        /// </summary>
        /// <param name="criterion">Criterion.</param>
        /// <returns>Query builder.</returns>
        IMqQueryBuilder CreateLongStayInZoneQueryBuilder(ICriterion criterion);

        /// <summary>
        /// Creates many objects in zone query builder.
        /// </summary>
        /// <param name="criterion">Criterion.</param>
        /// <returns>Query builder.</returns>
        IMqQueryBuilder CreateManyObjectsInZoneQueryBuilder(ICriterion criterion);

        /// <summary>
        /// Creates move between 2 zones query builder.
        /// </summary>
        /// <param name="criterion">Criterion.</param>
        /// <returns>Query builder.</returns>
        IMqQueryBuilder CreateMoveBetweenTwoZonesQueryBuilder(ICriterion criterion);
    
        /// <summary>
        /// Creates move in zone query builder.
        /// </summary>
        /// <param name="criterion">Criterion.</param>
        /// <returns>Query builder.</returns>
        IMqQueryBuilder CreateMoveInZoneQueryBuilder(ICriterion criterion);
    }
}
