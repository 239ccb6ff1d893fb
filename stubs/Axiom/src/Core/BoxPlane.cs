// Stand-in for Axiom.Core.BoxPlane of the Axiom 3D engine: a face of a box. Plain: no rendering here.
namespace Axiom.Core
{
    public enum BoxPlane
    {
    }
}
