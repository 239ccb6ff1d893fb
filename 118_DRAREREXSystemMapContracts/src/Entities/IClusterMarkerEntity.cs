/*
 * Marker that groups other markers, which Pin adds and Unpin removes.
 */
namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IClusterMarkerEntity : IMarkerEntity
    {
        void Pin(IMarkerEntity markerEntity);

        void Unpin(IMarkerEntity markerEntity, bool disposing = false);
    }
}
