using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The global tracking's object markers (GlobalTrackingController puts them on the map).
    /// </summary>
    public partial class MapScene
    {
        internal TrackingObjectMarkerEntity CreateTrackingObjectMarker(IMap map, ITrackingObjectMarker marker) => addMarkerEntity(map, new TrackingObjectMarkerEntity(this, marker));
    }
}
