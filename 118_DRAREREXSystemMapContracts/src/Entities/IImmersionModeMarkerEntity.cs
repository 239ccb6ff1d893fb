using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Marker entity of an immersion-mode point.
    /// </summary>
    public interface IImmersionModeMarkerEntity : IMarkerEntity<IImmersionModeMarker>
    {
    }
}
