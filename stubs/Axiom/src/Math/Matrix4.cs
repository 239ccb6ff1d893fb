// Stand-in for Axiom.Math.Matrix4 of the Axiom 3D engine: a 4x4 transformation matrix.
namespace Axiom.Math
{
    public struct Matrix4
    {
    }
}
