using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The scene's tracked objects (GlobalTrackingController puts them on the map) and macros (MapSceneBuilder and the
    /// editable map view create them), each on its map's image plane like the other markers; the virtual objects are
    /// in MapScene.VirtualObjects.cs.
    /// </summary>
    public partial class MapScene
    {
        internal TrackingObjectMarkerEntity CreateTrackingObjectMarker(IMap map, ITrackingObjectMarker marker) => addMarkerEntity(map, new TrackingObjectMarkerEntity(this, marker));

        internal MacroMarkerEntity CreateMacro(IMap map, MacroMarker marker) => addMarkerEntity(map, new MacroMarkerEntity(this, marker));
    }
}
