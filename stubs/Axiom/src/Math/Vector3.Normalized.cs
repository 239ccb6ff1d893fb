// Stand-in for Axiom.Math.Vector3 of the Axiom 3D engine: the unit-length copy of a vector.
namespace Axiom.Math
{
    public partial struct Vector3
    {
        public Vector3 ToNormalized()
        {
            var copy = this;
            copy.Normalize();
            return copy;
        }
    }
}
