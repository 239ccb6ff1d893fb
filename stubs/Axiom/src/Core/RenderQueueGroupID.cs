// Stand-in for Axiom.Core.RenderQueueGroupID of the Axiom 3D engine: the render queue group of an object. Plain: no rendering here.
namespace Axiom.Core
{
    public enum RenderQueueGroupID
    {
    }
}
