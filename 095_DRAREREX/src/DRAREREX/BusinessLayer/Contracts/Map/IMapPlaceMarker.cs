namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Marker of a named place on the map.
    /// </summary>
    public interface IMapPlaceMarker : IMarker
    {
    }
}
