using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The map view that shows the scene (101's MapView, which references this part): the map view controller
    /// hands it the scene and the map manager once the scene is built.
    /// </summary>
    public interface IMapSceneView
    {
        void SetMapScene(IMapScene scene, IMapManager mapManager);
    }
}
