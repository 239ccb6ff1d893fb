using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Marker entity of a transition to a linked map.
    /// </summary>
    public interface ITransitionToLinkedMap : IMarkerEntity<ITransitionToLinkedMapMarker>
    {
    }
}
