// Stand-in for Axiom.Math.Vector4 of the Axiom 3D engine: a four-component vector (e.g. a rectangle packed for a shader).
using System;

namespace Axiom.Math
{
    [Serializable]
    public struct Vector4
    {
        public Real x;
        public Real y;
        public Real z;
        public Real w;

        public Vector4(Real x, Real y, Real z, Real w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public override string ToString() => $"Vector4({x}, {y}, {z}, {w})";
    }
}
