using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class MapArrangementCollection : IMapArrangementCollection, IDeserializationCallback, ISerializable
    {
        private const string ENTRY_MAP_ARRANGEMENT = "map_arrangement";

        private IDictionary<Pair<Guid, Guid >, MapArrangement > _collection;

        [NonSerialized]
        private SerializationInfo _serializationInfo;

        /// <summary>
        /// конструктор
        /// </summary>
        public MapArrangementCollection()
        {
            _collection = new Dictionary<Pair<Guid, Guid> , MapArrangement >();
        }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="info">информация сериализации</param>
        /// <param name="context">контекст сериализации</param>
        public MapArrangementCollection(SerializationInfo info, StreamingContext context)
            : this()
        {
            // Only stores the info here; the dictionary inside it may not be fully rebuilt until
            // the whole object graph is deserialized, so reading happens in OnDeserialization.
            _serializationInfo = info;
        }

        /// <summary>
        /// Writes the whole dictionary as one entry under ENTRY_MAP_ARRANGEMENT, recorded with the
        /// IDictionary type, so OnDeserialization must read it back under the same name and type.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(
                ENTRY_MAP_ARRANGEMENT,
                _collection,
                typeof(IDictionary<Pair<Guid, Guid> , MapArrangement >));
        }

        public void OnDeserialization(object sender)
        {
            // Null when the object was built with the parameterless constructor, or after a first
            // callback has already run.
            if (_serializationInfo == null)
            {
                return;
            }

            // A stream without the entry yields an empty dictionary instead of failing, so older
            // or partial saves still load.
            _collection = _serializationInfo.TryGetValue<IDictionary<Pair<Guid, Guid>, MapArrangement>>(ENTRY_MAP_ARRANGEMENT, () => new Dictionary<Pair<Guid, Guid> , MapArrangement >());

            // Cleared so a second callback leaves the restored collection untouched.
            _serializationInfo = null;
        }

        /// <summary>
        /// возвращает факт наличия указаной иконки
        /// </summary>
        /// <param name="layoutId">идентификатор экранной формы</param>
        /// <param name="mapId">идентификатор карты</param>
        /// <param name="item">расположение иконки на карте</param>
        /// <returns>факт наличия иконки с указанными параметрами</returns>
        public bool Contains(Guid layoutId, Guid mapId, MapArrangement item)
        {
            MapArrangement result;

            // Compares with ==, so unless MapArrangement overloads it this is true only for the
            // very instance stored under that pair.
            return _collection.TryGetValue(newKey(layoutId, mapId), out result) && result == item;
        }

        /// <summary>
        /// прочитать координаты размещения виджетов на конкреной карте в графическом представлении в конкретной экранной форме
        /// </summary>
        /// <param name="layoutId">идентификатор экранной формы</param>
        /// <param name="mapId">идентификатор карты</param>
        /// <param name="value">координаты размещения виджетов на конкреной карте в графическом представлении в конкретной экранной форме</param>
        /// <returns>факт существования заданных координат на карте</returns>
        public bool TryGetValue(Guid layoutId, Guid mapId, out MapArrangement value)
        {
            return _collection.TryGetValue(newKey(layoutId, mapId), out value);
        }

        /// <summary>
        /// прочитать или задать координаты размещения виджетов на конкреной карте в графическом представлении в конкретной экранной форме
        /// </summary>
        /// <param name="layoutId">идентификатор экранной формы</param>
        /// <param name="mapId">идентификатор карты</param>
        /// <returns>координаты размещения виджетов на конкреной карте в графическом представлении в конкретной экранной форме</returns>
        public MapArrangement this[Guid layoutId, Guid mapId]
        {
            // Never returns null: a missing pair gets a new empty MapArrangement that stays
            // stored, so a read also grows the collection.
            get
            {
                Pair<Guid, Guid> key = newKey(layoutId, mapId);

                MapArrangement result;

                if (!_collection.TryGetValue(key, out result))
                {
                    result = new MapArrangement();

                    _collection.Add(key, result);
                }

                return result;
            }
            // Replaces any existing entry for the pair; a null value is stored as given.
            set { _collection[newKey(layoutId, mapId)] = value; }
        }

        /// <summary>
        /// удаление связанных с картой требований
        /// </summary>
        /// <param name="mapId">идентификатор карты</param>
        public void RemoveItemsBy(Guid mapId)
        {
            // ToList copies the matches first, because removing entries while the Where query
            // still enumerates the dictionary would throw.
            removeItems(_collection.Where(item => item.Key.Second == mapId).ToList());
        }

        /// <summary>
        /// удаление связанных требований за исключением экранных форм
        /// </summary>
        /// <param name="layoutIds">идентификаторы экранных форм, которые необходимо оставить</param>
        public void RemoveExceptLayouts(IEnumerable<Guid> layoutIds)
        {
            // layoutIds is scanned once per entry; an empty sequence removes every entry.
            removeItems(_collection.Where(item => !layoutIds.Contains(item.Key.First)).ToList());
        }

        private void removeItems(IEnumerable<KeyValuePair<Pair<Guid, Guid> , MapArrangement >> listToRemove)
        {
            // The combined result of the removals is discarded; Aggregate serves only to run
            // Remove for each item.
            listToRemove.Aggregate(false, (current, item) => current | _collection.Remove(item.Key));
        }

        private Pair<Guid, Guid> newKey(Guid layoutId, Guid mapId)
        {
            return new Pair<Guid, Guid>(layoutId, mapId);
        }
    }
}
