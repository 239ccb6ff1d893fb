/*
 * Holds the editable set of maps together with their display order and editing status. It raises
 * events when maps are added, removed, renamed or refreshed, or when their editing status changes.
 * CollectChanges and CollectChangedMarkers turn pending edits into business layer requests.
 * SetAsBaseState marks every map unchanged, and Revert undoes the edits and passes the resulting
 * maps to a callback.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Maps;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IMapCollection: ISupportEditingStatus
    {
        #region == Properties ==

        Guid[] Order { get; }

        #endregion

        #region == Events ==

        event DataEventHandler<IMap> MapAdded;

        /// <summary>
        /// MapRemoved pairs the removed map with a collection of maps.
        /// </summary>
        event KeyValueDataEventHandler<IMap, IEnumerable<IMap>> MapRemoved;

        event DataEventHandler<IEnumerable<IMap>> CollectionRefreshed;

        event DataEventHandler<IMap> MapEditingStatusChanged;
        event DataEventHandler<IMap> MapRenamed;

        #endregion
        
        #region == Methods ==
        /// <summary>
        /// Passing true for setAsBaseState makes the new order count as the base state rather than
        /// as a change.
        /// </summary>
        void SetOrder(Guid[] order, bool setAsBaseState = false);

        void Replace(IEnumerable<IMap> collection);

        void SubstituteBy(IEnumerable<IMap> maps);

        void Rename(Guid mapId, string name);

        /// <summary>
        /// Make all maps unchanged.
        /// Reset changed on deff.
        /// </summary>
        void SetAsBaseState();

        /// <summary>
        /// Undo all changes.
        /// </summary>
        void Revert(Action<IEnumerable<IMap>> onLoaded);

        void UpdateMap(Guid editableMapId, IMap newMap);

        void Update(IList<IMap> changed, IList<Guid> removed);

        /// <summary>
        /// Prepare BL request for maps.
        /// </summary>
        ChangeMapsRequest CollectChanges(IDictionary<string, System.IO.Stream> mapImagesToSave);

        /// <summary>
        /// Marker changes are gathered apart from the map changes, into their own
        /// UpdateMarkersRequest.
        /// </summary>
        UpdateMarkersRequest CollectChangedMarkers();
        #endregion

        int Count { get; }

        IEnumerable<IMap> Maps { get; }

        void Add(IMap map);

        bool Remove(IMap map);
    }
}
