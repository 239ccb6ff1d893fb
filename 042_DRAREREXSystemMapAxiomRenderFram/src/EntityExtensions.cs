/*
 * Walks up a scene entity's parent chain to the nearest enclosing MapImagePlane, returning null if
 * none is found.
 */
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal static class EntityExtensions
    {
        public static MapImagePlane GetImagePlane(this SceneEntityBase entity, bool includeSelf = false)
        {
            // Without includeSelf the entity itself is skipped; a null entity gives null.
            for (var current = includeSelf ? entity : entity?.Parent; current != null; current = current.Parent)
                if (current is MapImagePlane imagePlane)
                    return imagePlane;
            return null;
        }
    }
}
