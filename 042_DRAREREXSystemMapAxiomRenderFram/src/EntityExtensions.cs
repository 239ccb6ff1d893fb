using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal static class EntityExtensions
    {
        /// <summary>
        /// Returns the nearest MapImagePlane ancestor, or null when the entity is null.
        /// </summary>
        public static MapImagePlane GetImagePlane(this IMouseSupport entity, bool includeSelf = false) => entity?.FindAncestor<MapImagePlane>(includeSelf);
    }
}
