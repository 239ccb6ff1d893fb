using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The scene's virtual objects (MapSceneBuilder and the editable map view create them), on their map's image plane
    /// like the other markers.
    /// </summary>
    public partial class MapScene
    {
        internal VirtualObjectEntity CreateVirtualObject(IMap map, VirtualObjectMarker marker) => addMarkerEntity(map, new VirtualObjectEntity(this, marker));
    }
}
