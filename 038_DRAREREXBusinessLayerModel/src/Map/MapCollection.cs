/*
 * Keeps an ordered list of maps, tracks edits against a saved baseline and turns the difference
 * into server requests. The baseline is an XML snapshot of the maps plus their id order and the
 * names of their non-default image resources; SetAsBaseState, SubstituteBy, Update,
 * deserialization and SetOrder with setAsBaseState set it, in full or in part. Mutating methods
 * keep each listed map subscribed to its own status events, so a map or marker edit is merged into
 * the collection's EditingStatus and forwarded as MapEditingStatusChanged. CollectChanges and
 * Revert read the baseline, so SetAsBaseState or one of the other methods above must record one
 * before they are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Maps;

namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// IDeserializationCallback lets the list be rebuilt and resubscribed only after the whole
    /// object graph has been deserialized.
    /// </summary>
    [Serializable]
    public class MapCollection : SerializableObject2, IMapCollection, ISupportEditingStatus, IDeserializationCallback
    {
        const string ENTRY_MAPS = "maps";

        /// <summary>
        /// Carries the map list across serialization: Serialize points it at the live list before
        /// passing it by ref, and OnDeserialization turns it back into _internalMapList.
        /// </summary>
        IEnumerable<IMap> _tempMapsForSerialization;

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            _tempMapsForSerialization = _internalMapList;
            info.Serialize(ENTRY_MAPS, ref _tempMapsForSerialization, () => new List<IMap>());
        }

        public void OnDeserialization(object sender)
        {
            // ToList gives a fresh List; resubscribing and taking a baseline make a freshly loaded
            // collection count as Unchanged.
            _internalMapList = _tempMapsForSerialization.ToList();
            _internalMapList.ForEach(subscribeToMap);
            SetAsBaseState();
        }

        /// <summary>
        /// Builds a new array on each read, in list order, so changing the result does not reorder
        /// the maps.
        /// </summary>
        public Guid[] Order => _internalMapList.Select(m => m.Id).ToArray();

        /// <summary>
        /// When setAsBaseState is false the reorder only marks the collection Changed and raises no
        /// event; when true only the baseline order is updated, not the XML snapshot, so
        /// CollectChanges stops reporting the reorder and CollectionRefreshed receives the
        /// reordered list.
        /// </summary>
        public void SetOrder(Guid[] order, bool setAsBaseState = false)
        {
            if (!Order.CollectionEquals(order))
            {
                _internalMapList = _internalMapList.OrderBy(m => m, new MapSorter(order)).ToList();
                if (!setAsBaseState)
                {
                    setModified();
                }
                else
                {
                    _initialMapOrder = Order.ToArray();
                    onCollectionRefreshed(_internalMapList);
                }
            }
        }

        /// <summary>
        /// Compares maps by Id alone, so CollectChanges can exclude created maps by Id rather than
        /// by reference.
        /// </summary>
        class MapIdEqualityComparer : IEqualityComparer<IMap> 
        {
            public bool Equals(IMap x, IMap y) => x.Id.Equals(y.Id);
            public int GetHashCode(IMap obj) => obj.Id.GetHashCode();
        }

        /// <summary>
        /// Live list; its order is the order sent to the server, and Contains and Remove use IMap's
        /// default equality.
        /// </summary>
        List<IMap> _internalMapList = new List<IMap>();

        MemoryStream _initialMaps = new MemoryStream();
        Guid[] _initialMapOrder = Array.Empty<Guid>();
        List<string> _initialImageResources = new List<string>();

        public MapCollection() 
        {
        }

        protected MapCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public event DataEventHandler<IMap> MapAdded;
        /// <summary>
        /// Carries the removed map and a copy of the list taken before the removal.
        /// </summary>
        public event KeyValueDataEventHandler<IMap, IEnumerable<IMap>> MapRemoved;
        /// <summary>
        /// The payload varies: Replace and UpdateMap pass the previous list, SetOrder the current
        /// list, Update the replaced or removed map instances.
        /// </summary>
        public event DataEventHandler<IEnumerable<IMap>> CollectionRefreshed;
        public event DataEventHandler<IMap> MapEditingStatusChanged;
        public event DataEventHandler<IMap> MapRenamed;

        /// <summary>
        /// No duplicate check: adding an already listed map lists it twice, though subscribeToMap
        /// still leaves a single handler.
        /// </summary>
        public void Add(IMap map)
        {
            Guard.ArgumentNotNull(map, nameof(map));

            addAndSubscribe(map);
            setModified();
            MapAdded.Call(this, map);
        }

        public void Clear()
        {
            // Goes through Replace, so it raises CollectionRefreshed and marks the collection
            // Changed instead of raising MapRemoved per map.
            Replace(Array.Empty<IMap>());
        }

        public bool Contains(IMap map)
        {
            return _internalMapList.Contains(map);
        }

        public void CopyTo(IMap[] array, int arrayIndex)
        {
            _internalMapList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// The copy is taken before removing so MapRemoved handlers see the old contents; a map not
        /// in the list returns false with no event or status change.
        /// </summary>
        public bool Remove(IMap map)
        {
            var oldCollection = _internalMapList.ToList();
            var result = remove(map);
            if (result)
            {
                setModified();
                MapRemoved.Call(this, map, oldCollection);
            }

            return result;
        }

        public int Count => _internalMapList.Count;

        public void Replace(IEnumerable<IMap> maps)
        {
            // Iterates a copy because remove shrinks _internalMapList; a null maps argument leaves
            // the collection empty, and the collection is marked Changed even if the same maps
            // come back.
            var oldCollection = _internalMapList.ToList();
            foreach (var map in oldCollection)
            {
                remove(map);
            }

            maps?.ForEach(addAndSubscribe);
            setModified();
            onCollectionRefreshed(oldCollection);
        }

        /// <summary>
        /// Replace marks the collection Changed; SetAsBaseState then resets it and every map to
        /// Unchanged and takes the new maps as the baseline.
        /// </summary>
        public void SubstituteBy(IEnumerable<IMap> maps)
        {
            Replace(maps);
            SetAsBaseState();
        }

        /// <summary>
        /// An unknown id is ignored; the collection does not mark itself modified here, and
        /// MapRenamed is raised even if the name is unchanged.
        /// </summary>
        public void Rename(Guid mapId, string name)
        {
            var binary = _internalMapList.FirstOrDefault(m => m.Id == mapId);
            if (binary != null)
            {
                binary.Name = name;
                onMapRenamed(binary);
            }
        }

        void addAndSubscribe(IMap map)
        {
            _internalMapList.Add(map);
            subscribeToMap(map);
        }

        bool remove(IMap map)
        {
            // Unsubscribes only when the map was actually in the list.
            var result = _internalMapList.Remove(map);
            if (result)
            {
                unsubscribeFromMap(map);
            }

            return result;
        }

        void onCollectionRefreshed(IEnumerable<IMap> oldCollection)
        {
            CollectionRefreshed.Call(this, oldCollection);
        }

        void onMapRenamed(IMap map)
        {
            MapRenamed.Call(this, map);
        }

        DRAREREX.Framework.UI.Utility.EditingStatus _editingStatus;

        public DRAREREX.Framework.UI.Utility.EditingStatus EditingStatus
        {
            get => _editingStatus;
            // Raises EditingStatusChanged only on a real change, so setting the same status twice
            // is silent.
            set
            {
                if (_editingStatus != value)
                {
                    _editingStatus = value;
                    EditingStatusChanged.Call(this);
                }
            }
        }

        public event EventHandler EditingStatusChanged;

        #region // Cancelation management //

        public void SetAsBaseState() 
        {
            setInitialMaps(_internalMapList);
            resetModified();
        }

        void setInitialMaps(List<IMap> maps) 
        {
            _initialMaps = maps.SerializeObject(SerializationFormat.Xml);
            // r?.IsDefault == false drops both null and default resources, so only named custom
            // images are tracked for GetRemovedMapImageNames.
            _initialImageResources = maps.Select(map => map.ImageResource).Where(r => r?.IsDefault == false).Select(r => r.Name).ToList();
            _initialMapOrder = maps.Select(m => m.Id).ToArray();
        }

        /// <summary>
        /// Loads fresh copies from the snapshot and hands them to onLoaded before Replace puts them
        /// in the list; resetModified then turns Replace's Changed back into Unchanged, and the
        /// snapshot is kept, so each revert starts from the same baseline.
        /// </summary>
        public void Revert(Action<IEnumerable<IMap>> onLoaded) 
        {
            var restoredMaps = _initialMaps.DeserializeObject<List<IMap>>(SerializationFormat.Xml);
            onLoaded(restoredMaps);
            Replace(restoredMaps);
            resetModified();
        }

        public IEnumerable<string> GetRemovedMapImageNames() 
        {
            // Deferred query read against the list at enumeration time; with baseline images "a"
            // and "b" and only "b" still referenced, it yields "a".
            return _initialImageResources.Where(isImageResourceRemoved);
        }
        bool isImageResourceRemoved(string resource) 
        {
            return !_internalMapList.Any(map => map.ImageResource?.Name == resource);
        }

        /// <summary>
        /// Swaps the map in place so its position and Order stay the same; an unknown id does
        /// nothing, and MapRenamed is raised only when the names differ.
        /// </summary>
        public void UpdateMap(Guid editableMapId, IMap newMap)
        {
            var editingMap = _internalMapList.FirstOrDefault(m => m.Id == editableMapId);
            if (editingMap == null)
            {
                return;
            }

            var oldCollection = _internalMapList.ToList();
            var editingMapName = editingMap.Name;

            unsubscribeFromMap(editingMap);

            var index = _internalMapList.IndexOf(editingMap);

            _internalMapList[index] = newMap;
            subscribeToMap(newMap);

            if (editingMapName != newMap.Name) {
                onMapRenamed(newMap);
            }

            setModified();
            onCollectionRefreshed(oldCollection);
        }

        #endregion

        /// <summary>
        /// Merges server-side changes into both the baseline and the live list: changed maps
        /// replace entries with the same Id or are appended, then removed ids are dropped from
        /// both, so an id in both lists ends up removed.
        /// </summary>
        public void Update(IList<IMap> changed, IList<Guid> removed) 
        {
            var maps = _initialMaps.DeserializeObject<List<IMap>>(SerializationFormat.Xml);
            var changedMaps = new HashSet<IMap>();

            foreach (var map in changed) 
            {
                var index = maps.FindIndex(m => m.Id == map.Id);
                if (index >= 0)
                {
                    maps[index] = map;
                }
                else
                {
                    maps.Add(map);
                }

                index = _internalMapList.FindIndex(m => m.Id == map.Id);
                if (index >= 0) 
                {
                    var oldMap = _internalMapList[index];
                    unsubscribeFromMap(oldMap);
                    // Only the old replaced or removed instances go into changedMaps; maps
                    // appended as new are not reported in the event.
                    changedMaps.Add(oldMap);

                    _internalMapList[index] = map;
                    subscribeToMap(map);
                } 
                else 
                {
                    addAndSubscribe(map);
                }
            }
 
            maps.RemoveAll(m => removed.Contains(m.Id));

            _internalMapList.RemoveAll(m => 
            {
                if (removed.Contains(m.Id))
                {
                    unsubscribeFromMap(m);
                    changedMaps.Add(m);
                    return true;
                }
                return false;
            });
 
            // Also sets the baseline order from the rebuilt baseline maps.
            setInitialMaps(maps);
            // The collection's EditingStatus is not reset here, so local edits to other maps keep
            // it Changed.
            onCollectionRefreshed(changedMaps);
        }

        /// <summary>
        /// Compares the live list with the baseline: ids only in the baseline are removed, maps
        /// whose id is not in the baseline are created, and the remaining maps with status Changed
        /// are updated and also get a sharing update.
        /// </summary>
        public ChangeMapsRequest CollectChanges(IDictionary<string, Stream> mapImagesToSave) 
        {
            var mapIdComparer = new MapIdEqualityComparer();
            var order = Order;

            var removedIds = _initialMapOrder.Except(order);

            // Deferred query, evaluated again each time it is enumerated below and in Except.
            var createdMaps = _internalMapList.Where(map => !_initialMapOrder.Contains(map.Id));

            var updatedMaps = _internalMapList
                                .Except(createdMaps, mapIdComparer)
                                .Where(map => map.EditingStatus == EditingStatus.Changed)
                                .ToList();

            // Null means nothing to send; an order change alone counts, so a reorder with
            // no other change is still sent. An unchanged order also means no map was removed
            // or created.
            if 
            (
                mapImagesToSave.IsNullOrEmpty() && 
                order.SequenceEqual(_initialMapOrder) && 
                !updatedMaps.Any()
            )
            {
                return null;
            }

            var changes = new ChangeMapsRequest();

            // Always sends the full order with zero-based positions; for order [B, A] that is (B,
            // 0) and (A, 1).
            var updatedOrder = order.Select((id, pos) => new UpdateMapsOrder { MapId = id.ToString(), Position = pos });
            changes.UpdatedOrders.Add(updatedOrder);

            changes.Created.Add(createdMaps.Select(map => new CreateMap { Id = map.Id.ToString(), Map = new Norvivio.Bl.Maps.Map(map), Sharing = new Sharing(map.Sharing) }));
            changes.Updated.Add(updatedMaps.Select(map => new UpdateMap { MapId = map.Id.ToString(), Map = new Norvivio.Bl.Maps.Map(map), Etag = map.Etag }));
            changes.Removed.Add(removedIds.Select(id => id.ToString()));
            changes.UpdatedSharing.Add(updatedMaps.Select(map => new UpdateMapSharing { MapId = map.Id.ToString(), Sharing = new Sharing(map.Sharing), Etag = map.Etag }));

            // A null dictionary is treated as empty; each key is matched against the first map
            // whose image resource has that name, and unmatched keys are logged and dropped.
            var updateImages = (mapImagesToSave ?? Enumerable.Empty<KeyValuePair<string, Stream>>()).Select(img => 
            {
                var map = _internalMapList.FirstOrDefault(m => m.ImageResource != null && m.ImageResource.Name == img.Key);
                if (map == null)
                {
                    Log.Warn("No map with image key " + img.Key);
                    return null;
                }
                // Reads the whole stream, and SizeBytes is taken from the bytes actually read.
                var data = Google.Protobuf.ByteString.FromStream(img.Value);
                var meta = new MapImageMeta(map.ImageResource)
                {
                    SizeBytes = (ulong)data.Length
                };
                return new UpdateMapImage 
                {
                    Etag = map.Etag, 
                    MapId = map.Id.ToString(),
                    Image = new Norvivio.Bl.Maps.MapImage 
                    {
                        Data = data,
                        Etag = map.ImageResource.Etag, 
                        Meta = meta
                    }
                };
            }).Where(img => img != null).ToList();

            // A created map's image travels inside its create message and is taken out of the
            // update list so it is not sent twice.
            changes.Created.ForEach(created => 
            {
                var image = updateImages.FirstOrDefault(img => img.MapId == created.Id);
                if (image != null) 
                {
                    created.ImageData = image.Image.Data;
                    created.Map.ImageMeta = image.Image.Meta;

                    updateImages.Remove(image);
                }
            });

            changes.UpdatedImages.Add(updateImages);
            return changes;
        }

        /// <summary>
        /// Only maps with removed markers or a valid modified marker are asked for changes, and
        /// empty results are dropped; the request is never null, but its Changed list may be empty.
        /// </summary>
        public UpdateMarkersRequest CollectChangedMarkers()
        {
            var updatedMarkers = 
                _internalMapList
                    .Where(o => o.HasRemovedMarkers || o.Markers.Any(m => m.IsValid() && m.IsModified()))
                    .Select(oo => oo.CollectChangedMarkers())
                    .Where(updates => updates.Updated.Any() || updates.Removed.Any());

            var request = new UpdateMarkersRequest { Changed = { updatedMarkers } };
            return request;
        }

        void resetModified()
        {
            // Resets the collection first, then each map.
            EditingStatus = DRAREREX.Framework.UI.Utility.EditingStatus.Unchanged;
            _internalMapList?.ForEach(map => map.ResetModified());
        }

        void setModified()
        {
            EditingStatus = DRAREREX.Framework.UI.Utility.EditingStatus.Changed;
        }

        void subscribeToMap(IMap map) 
        {
            // Removing before adding leaves exactly one handler per event even when a map is
            // subscribed again.
            map.EditingStatusChanged -= map_EditingStatusChanged;
            map.EditingStatusChanged += map_EditingStatusChanged;

            map.MarkerEditingStatusChanged -= map_MarkerEditingStatusChanged;
            map.MarkerEditingStatusChanged += map_MarkerEditingStatusChanged;
        }

        void unsubscribeFromMap(IMap map) 
        {
            map.EditingStatusChanged -= map_EditingStatusChanged;
            map.MarkerEditingStatusChanged -= map_MarkerEditingStatusChanged;
        }

        void map_EditingStatusChanged(object sender, EventArgs e) 
        {
            // Senders that are not maps are ignored; the map's status is combined into the
            // collection's status through Merge.
            if (sender is IMap map) 
            {
                EditingStatus = EditingStatus.Merge(map.EditingStatus);
                onMapEditingStatusChanged(map);
            }
        }

        void map_MarkerEditingStatusChanged(object sender, DataEventArgs<IMarker> e) 
        {
            // Marker events without a marker are ignored.
            if (sender is IMap map && e.Data != null) 
            {
                EditingStatus = EditingStatus.Merge(e.Data.EditingStatus);
                onMapEditingStatusChanged(map);
            }
        }

        void onMapEditingStatusChanged(IMap map) 
        {
            MapEditingStatusChanged.Call(this, map);
        }

        /// <summary>
        /// Exposes the live list rather than a copy, so changing the collection while enumerating
        /// it throws.
        /// </summary>
        public IEnumerable<IMap> Maps => _internalMapList;
    }
}
