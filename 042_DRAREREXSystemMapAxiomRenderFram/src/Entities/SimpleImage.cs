/*
 * Places a textured image entity in the scene, in the render queue group 40 below Main, so it
 * renders before main-queue content.
 */
using Axiom.Core;
using Axiom.Graphics;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    class SimpleImage : ImageBase
    {
        public SimpleImage(MapScene scene, string imageName) : base(scene)
        {
            var material = MaterialManager.Instance.GetTexturedMaterial(imageName, false);
            CreateEntity(material, RenderQueueGroupID.Main - 40);
        }
    }
}
