/*
 * Stores a float for each pair of a map id and a map view mode, and can drop every entry of one
 * map or keep only the listed maps.
 */
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IVideoTransparencyCollection : IDictionary<Pair<System.Guid, MapViewMode>, float>
    {
        void RemoveItemsBy(System.Guid mapId);
        void RemoveExceptMaps(IEnumerable<System.Guid> mapIds);
    }
}
