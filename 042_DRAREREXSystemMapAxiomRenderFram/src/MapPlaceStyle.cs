/*
 * Gives every scene entity the same material name, the base name joined to the normal state; the
 * entity argument is ignored.
 */
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class MapPlaceStyle : IMapPlaceStyle
    {
        private const string DEFAULT_MATERIAL_BASE_NAME = "MapPlace";

        private const string NAMESPACE_DELIMITЕR = "/";

        private const string STATE_NORMAL = "Normal";

        public string GetMaterialName(ISceneEntity entity)
        {
            return DEFAULT_MATERIAL_BASE_NAME + NAMESPACE_DELIMITЕR + STATE_NORMAL;
        }
    }
}
