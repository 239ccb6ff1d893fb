namespace DRAREREX.System.Map.Contracts
{
    /// <summary>
    /// Style of a map place marker.
    /// </summary>
    public interface IMapPlaceStyle : IMarkerEntityStyle
    {
    }
}
