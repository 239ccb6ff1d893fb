// Stand-in for Axiom.Math.Radian of the Axiom 3D engine: an angle in radians.
namespace Axiom.Math
{
    public struct Radian
    {
    }
}
