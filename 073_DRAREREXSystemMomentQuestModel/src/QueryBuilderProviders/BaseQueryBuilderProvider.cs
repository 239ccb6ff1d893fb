/*
 * Maps each supported criterion type to a factory method and hands out a new query builder for a
 * given criterion. A subclass passes in the factory, and the constructor fills the table from it
 * once. GetBuilder then finds the entry for the criterion's runtime type and calls that method
 * with the criterion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Contract.Criterion.QueryBuilders;
using DRAREREX.System.MomentQuest.Model.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.QueryBuilders;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilderProviders
{
    public abstract class BaseQueryBuilderProvider : IMqQueryBuilderProvider
    {
        /// <summary>
        /// Keyed by exact criterion type; each value builds the builder for one kind of criterion.
        /// </summary>
        private readonly Dictionary<Type, Func<ICriterion, IMqQueryBuilder>> _storage;

        protected BaseQueryBuilderProvider(IQueryBuilderFactory queryBuilderFactory)
        {
            Guard.ArgumentNotNull(queryBuilderFactory, nameof(queryBuilderFactory));

            _storage = new Dictionary<Type, Func<ICriterion, IMqQueryBuilder>>
            {
                { typeof(MoveInZoneCriterion), queryBuilderFactory.CreateMoveInZoneQueryBuilder },
                { typeof(MoveBetweenTwoZonesCriterion), queryBuilderFactory.CreateMoveBetweenTwoZonesQueryBuilder },
                { typeof(ManyObjectsInZoneCriterion), queryBuilderFactory.CreateManyObjectsInZoneQueryBuilder },
                { typeof(LongStayInZoneCriterion), queryBuilderFactory.CreateLongStayInZoneQueryBuilder },
                { typeof(LineIntersectionCriterion), queryBuilderFactory.CreateLineIntersectionQueryBuilder }
            };
        }

        public IMqQueryBuilder GetBuilder(ICriterion criterion)
        {
            Guard.ArgumentNotNull(criterion, nameof(criterion));

            // Types are compared for equality, so a subclass of a listed criterion finds no entry.
            var builderFactoryMethod =
                _storage.Where(pair => pair.Key == criterion.GetType()).Select(pair => pair.Value).FirstOrDefault();

            // An unlisted type yields a null delegate, so the method returns null instead of
            // throwing.
            return builderFactoryMethod?.Invoke(criterion);
        }
    }
}
