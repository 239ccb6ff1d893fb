/*
 * Holds an alarm board's settings, which are a name and a list of alarm filter queries.
 * Newtonsoft.Json builds it through the marked constructor, and the parameterless constructor
 * creates an empty board. The assignment to EventQueries reaches the base property, which discards
 * it, so alarm boards always report no event queries.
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
    public class AlarmBoardParams : BoardParams, IAlarmBoardParams
    {
        public override BoardType BoardType => BoardType.Alarms;
        public IEnumerable<AlarmFilterQuery> Filters { get; private set; }

        [JsonConstructor]
        public AlarmBoardParams(string name, IEnumerable<AlarmFilterQuery> filters)
        {
            Name = name;
            EventQueries = Enumerable.Empty<EventFilterQuery>();
            // Copies the sequence into a list, so a lazy Select, such as the one FullBoardSettings
            // passes, runs once here. A null argument throws.
            Filters = filters.ToList();
        }

        public AlarmBoardParams()
            : this(string.Empty, Enumerable.Empty<AlarmFilterQuery>()) { }

        public override bool Equals(IBoardParams other)
        {
            if (!(other is IAlarmBoardParams otherParams))
                return false;

            // Equality covers the name, board type and filters. HidePanel and OpenLayoutFlag are
            // ignored.
            return otherParams.Name == Name &&
                   otherParams.BoardType == BoardType &&
                   Filters.CollectionEquals(otherParams.Filters);

        }
    }
}
