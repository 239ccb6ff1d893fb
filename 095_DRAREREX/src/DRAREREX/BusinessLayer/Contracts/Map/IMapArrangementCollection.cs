/*
 * Stores map arrangements keyed by the pair of a layout id and a map id. It can remove every entry
 * for one map, or every entry for a layout outside a given set of layout ids.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IMapArrangementCollection
    {
        #region == Attributes ==

        bool TryGetValue(Guid layoutId, Guid mapId, out MapArrangement value);

        #endregion
        MapArrangement this[Guid layoutId, Guid mapId] { get; set; }

        #region == Methods ==

        void RemoveItemsBy(Guid mapId);

        void RemoveExceptLayouts(IEnumerable<Guid> layoutIds);

        #endregion
    }
}
