// Stand-in for Axiom.Core.SceneNode of the Axiom 3D engine: a node of the scene graph. Plain: no rendering here.
namespace Axiom.Core
{
    public class SceneNode : Node
    {
    }
}
