namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Marker of an immersion-mode point on the map.
    /// </summary>
    public interface IImmersionModeMarker : IMarker
    {
    }
}
