using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Map;


namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// Используется для определения порядка карт при подчитывании карт из файла. Первая карта отображается первой, последняя - последней.
    /// </summary>
    public class MapSorter : IComparer<IMap>
    {
        #region Constructor

        /// <summary>
        /// Создание нового объекта типа MapSorter
        /// </summary>
        /// <param name="order">Порядок id карт</param>
        public MapSorter(Guid[] order)
        {
            // The array is stored as given, so later changes to it alter the sort order.
            _order = order;
        }

        #endregion

        #region Interface implementation

        /// <summary>
        /// Compare 2 maps
        /// </summary>
        /// <param name="map1">first map</param>
        /// <param name="map2">second map</param>
        /// <returns>1 if first has id order more, (-1) if second has id order more, 0 if orders are equal</returns>
        public int Compare(IMap map1, IMap map2)
        {
            // Identical references or any null return 0, so a null map ties with every map.
            if ((map1 == map2) || (map1 == null) || (map2 == null))
            {
                return 0;
            }
            int i1 = Array.IndexOf(_order, map1.Id);
            int i2 = Array.IndexOf(_order, map2.Id);
            // IndexOf gives -1 for an Id absent from the order, so unlisted maps sort before every
            // listed map; e.g. indices -1 and 3 compare as -1.
            return i1.CompareTo(i2);
        }

        #endregion

        #region Private methods & static properties & fields

        private readonly Guid[] _order;

        #endregion
    }
}
