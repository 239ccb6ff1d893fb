/*
 * Creates the basic query builders, one method per criterion kind, each builder bound to the
 * criterion passed in.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Contract.Criterion.QueryBuilders;
using DRAREREX.System.MomentQuest.Model.Criterion.QueryBuilders;
using DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic
{
	internal class BasicQueryBuilderFactory : IQueryBuilderFactory
	{
		/// <summary>
		/// Created once in the constructor and passed to every builder this factory makes, so all
		/// of its builders share one formatter factory instance.
		/// </summary>
		private readonly IQueryConditionFormatterFactory _formatterFactory;

		public BasicQueryBuilderFactory()
		{
			_formatterFactory = new BasicQueryConditionFormatterFactory();
		}

		/// <summary>
		/// Each call returns a new builder; nothing is cached per criterion.
		/// </summary>
		public IMqQueryBuilder CreateLineIntersectionQueryBuilder(ICriterion criterion)
		{
			return new LineIntersectionQueryBuilder(_formatterFactory, criterion);
		}

		public IMqQueryBuilder CreateLongStayInZoneQueryBuilder(ICriterion criterion)
		{
			return new LongStayInZoneQueryBuilder(_formatterFactory, criterion);
		}

		public IMqQueryBuilder CreateManyObjectsInZoneQueryBuilder(ICriterion criterion)
		{
			return new ManyObjectsInZoneQueryBuilder(_formatterFactory, criterion);
		}

		public IMqQueryBuilder CreateMoveBetweenTwoZonesQueryBuilder(ICriterion criterion)
		{
			return new MoveBetweenTwoZonesQueryBuilder(_formatterFactory, criterion);
		}

		public IMqQueryBuilder CreateMoveInZoneQueryBuilder(ICriterion criterion)
		{
			return new MoveInZoneQueryBuilder(_formatterFactory, criterion);
		}
	}
}
