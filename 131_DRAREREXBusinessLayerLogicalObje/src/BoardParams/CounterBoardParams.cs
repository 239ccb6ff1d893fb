/*
 * Holds a counter board's settings, which are event queries, a factor and an averaging interval.
 * Queries come either from filter strings parsed one by one or from a ready-made query sequence.
 * Equality adds the factor and the interval to the name and type, but ignores HidePanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.Utility;
using Newtonsoft.Json;

namespace DRAREREX.BusinessLayer.LogicalObjects.BoardParams
{
    [Serializable]
    public class CounterBoardParams : BoardParams, ICounterBoardParams
    {
        /// <summary>
        /// The sealed auto-property gives the queries real storage, replacing the base property
        /// that discards assignments.
        /// </summary>
        public sealed override IEnumerable<EventFilterQuery> EventQueries { get; protected set; }
        public int Factor { get; set; }
        public AveragingIntervalType AveragingIntervalType { get; set; }

        /// <summary>
        /// Defaults are: panel shown, no filter strings, no queries, factor 1, averaging per
        /// minute, and an empty name.
        /// </summary>
        public CounterBoardParams()
            : this(
                false,
                null,
                Enumerable.Empty<EventFilterQuery>(),
                1,
                AveragingIntervalType.Minute,
                string.Empty)
        {
        }

        [JsonConstructor]
        public CounterBoardParams(
            bool hidePanel,
            IList<string> selectedFilters,
            IEnumerable<EventFilterQuery> eventQueries,
            int factor,
            AveragingIntervalType averagingIntervalType,
            string name)
        {
            HidePanel = hidePanel;
            // A non-null selectedFilters wins even when empty: each string is parsed with
            // EventFilterQuery.FromString and eventQueries is ignored. Two strings yield two
            // parsed queries, whatever eventQueries holds. Only a null list falls back to
            // eventQueries, and if both are null, EventQueries is null.
            EventQueries = selectedFilters?.Select(EventFilterQuery.FromString).ToList() ?? eventQueries;
            Factor = factor;
            AveragingIntervalType = averagingIntervalType;
            Name = name;
        }

        public override BoardType BoardType => BoardType.Counter;

        public override bool Equals(IBoardParams other)
        {
            if (!(other is ICounterBoardParams otherParams))
                return false;

            return otherParams.Name == Name
                && otherParams.BoardType == BoardType
                && otherParams.Factor == Factor
                && otherParams.AveragingIntervalType == AveragingIntervalType
                && EventQueries.CollectionEquals(otherParams.EventQueries)
                ;
        }
    }
}
