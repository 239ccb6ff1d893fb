/*
 * Holds an event board's settings, which are event queries and a strict filtering flag. Unlike the
 * counter and message boards, it takes parsed queries directly rather than filter strings.
 * Equality compares the name, type and queries, but not the strict flag or HidePanel.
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
    public class EventBoardParams : BoardParams, IEventBoardParams
    {
        public override BoardType BoardType => BoardType.Events;

        public bool StrictFilteringFlag { get; private set; }

        public sealed override IEnumerable<EventFilterQuery> EventQueries { get; protected set; }

        [JsonConstructor]
        public EventBoardParams(bool hidePanel, string name, IEnumerable<EventFilterQuery> eventQueries, bool strictFilteringFlag = true)
        {
            HidePanel = hidePanel;
            Name = name;
            // Stored as passed, without a copy or null check, so a null argument leaves
            // EventQueries null.
            EventQueries = eventQueries;
            StrictFilteringFlag = strictFilteringFlag;
        }

        public EventBoardParams()
            : this(false, string.Empty, Enumerable.Empty<EventFilterQuery>(), true) { }

        public override bool Equals(IBoardParams other)
        {
            // The as cast yields null for both a null argument and other board kinds, so either
            // returns false.
            IEventBoardParams otherParams = other as IEventBoardParams;
            if (otherParams == null)
                return false;

            return otherParams.Name == Name &&
                   otherParams.BoardType == BoardType &&
                   EventQueries.CollectionEquals(otherParams.EventQueries);
        }
    }
}
