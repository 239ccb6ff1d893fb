/*
 * Holds a message board's settings, which are event queries and rules. Queries are parsed from
 * filter strings when a list is given and taken as passed otherwise. Rules are stored, but
 * equality ignores them, comparing only the name, type and queries.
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
    public class MessageBoardParams : BoardParams, IMessageBoardParams
    {
        public sealed override IEnumerable<EventFilterQuery> EventQueries { get; protected set; }
        public MessageBoardRulesParams Rules { get; private set; }

        public override BoardType BoardType => BoardType.Messages;

        /// <summary>
        /// The empty string list is non-null, so the constructor parses zero strings into an empty
        /// list and never uses the empty query argument.
        /// </summary>
        public MessageBoardParams()
            : this(false, string.Empty, new List<string>(), Enumerable.Empty<EventFilterQuery>(), new MessageBoardRulesParams())
        {
        }

        [JsonConstructor]
        public MessageBoardParams(
            bool hidePanel,
            string name,
            IList<string> selectedFilters,
            IEnumerable<EventFilterQuery> eventQueries,
            MessageBoardRulesParams rules)
        {
            HidePanel = hidePanel;
            Name = name;
            // A non-null selectedFilters, even an empty one, replaces eventQueries. Only a null
            // list falls back to eventQueries, which FullBoardSettings passes as null.
            EventQueries = selectedFilters?.Select(EventFilterQuery.FromString).ToList() ?? eventQueries;
            Rules = rules;
        }

        public override bool Equals(IBoardParams other)
        {
            IMessageBoardParams otherParams = other as IMessageBoardParams;
            if (otherParams == null)
                return false;

            // HidePanel and Rules are not part of equality, so boards differing only in rules
            // compare equal.
            return otherParams.Name == Name && otherParams.BoardType == BoardType && EventQueries.CollectionEquals(otherParams.EventQueries);
        }
    }
}
