// Stand-in for Axiom.Math.Quaternion of the Axiom 3D engine: a rotation in space.
using System;

namespace Axiom.Math
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public Real w;
        public Real x;
        public Real y;
        public Real z;

        public static readonly Quaternion Identity = new Quaternion(1, 0, 0, 0);

        public Quaternion(Real w, Real x, Real y, Real z)
        {
            this.w = w;
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public bool Equals(Quaternion other) => w.Equals(other.w) && x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);

        public override bool Equals(object obj) => obj is Quaternion other && Equals(other);

        public override int GetHashCode() => w.GetHashCode() ^ (x.GetHashCode() << 1) ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() << 3);

        public override string ToString() => $"Quaternion({w}, {x}, {y}, {z})";
    }
}
