// Stand-in for Axiom.Math.Plane of the Axiom 3D engine: a plane in space.
namespace Axiom.Math
{
    public struct Plane
    {
    }
}
