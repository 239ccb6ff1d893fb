/*
 * Abstract base for every board's settings. It holds the name, the panel and layout flags, and the
 * board type that each subclass supplies. EventQueries returns an empty sequence and drops
 * assignments unless a subclass overrides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using Newtonsoft.Json;

namespace DRAREREX.BusinessLayer.LogicalObjects.BoardParams
{
    [Serializable]
    public abstract class BoardParams : IBoardParams
    {
        public BoardParams()
        {
            Name = string.Empty;
        }

        public abstract BoardType BoardType { get; }

        public bool HidePanel { get; set; }

        public bool OpenLayoutFlag { get; set; }

        [JsonProperty(ItemTypeNameHandling = TypeNameHandling.None)]
        public virtual IEnumerable<EventFilterQuery> EventQueries
        {
            // Both accessors ignore stored state, so subclasses that need real queries override
            // this with an auto-property.
            get => Enumerable.Empty<EventFilterQuery>();
            protected set { }
        }

        public string Name { get; set; }

        public virtual bool Equals(IBoardParams other)
        {
            // Compares only the type and the name. The ! operator only suppresses nullable
            // analysis, so a null other throws here.
            return BoardType == other!.BoardType && Name == other.Name;
        }
    }
}
