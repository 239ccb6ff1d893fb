// Stand-in for Axiom.Core.Entity of the Axiom 3D engine: a mesh instance placed in a scene, in a render queue group.
// Plain: no rendering here.
namespace Axiom.Core
{
    public class Entity
    {
        public RenderQueueGroupID RenderQueueGroup { get; set; }
    }
}
