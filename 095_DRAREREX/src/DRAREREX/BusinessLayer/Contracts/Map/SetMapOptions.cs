/*
 * Flags set together when a map is set; each is false by default.
 */
namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public struct SetMapOptions
    {
        public bool ForceMapReload;
        public bool ApplyArrangementFromLayout;
        public bool ApplyMapViewModeFromScene;
    }
}
