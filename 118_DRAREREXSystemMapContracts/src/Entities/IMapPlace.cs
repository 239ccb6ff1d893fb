using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Marker entity of a named place on the map.
    /// </summary>
    public interface IMapPlace : IMarkerEntity<IMapPlaceMarker>
    {
    }
}
