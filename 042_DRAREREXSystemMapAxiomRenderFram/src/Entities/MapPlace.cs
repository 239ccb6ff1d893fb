using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// A place the map's address search found (written from its caller, ControllableMapViewController): a pin on its
    /// point drawn with MapPlaceStyle's material; the scene removes the pins with RemoveAllMapPlace.
    /// </summary>
    internal sealed class MapPlace : BillboardMarkerEntity
    {
        public MapPlace(MapScene scene, IMapPlaceMarker marker)
            : base(scene, marker, new MapPlaceStyle())
        {
            Link.CreateEntity();
        }
    }
}
