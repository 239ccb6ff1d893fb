// Stand-in for Axiom.Core.Camera of the Axiom 3D engine: the viewpoint a scene is rendered from. Plain: no rendering here.
namespace Axiom.Core
{
    public class Camera : Frustum
    {
    }
}
