/*
 * Contract for a provider that ConnectTo binds to a given map and map scene.
 */
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.Contracts.CustomUIA
{
    public interface IMapView_UIAProvider
    {
        void ConnectTo(IMap map, IMapScene scene);

    }
}
