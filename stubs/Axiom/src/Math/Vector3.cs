// Stand-in for Axiom.Math.Vector3 of the Axiom 3D engine: a point or direction in space.
using System;

namespace Axiom.Math
{
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public Real x;
        public Real y;
        public Real z;

        public static readonly Vector3 Zero = new Vector3(0, 0, 0);
        public static readonly Vector3 UnitX = new Vector3(1, 0, 0);
        public static readonly Vector3 UnitY = new Vector3(0, 1, 0);
        public static readonly Vector3 UnitZ = new Vector3(0, 0, 1);
        public static readonly Vector3 UnitScale = new Vector3(1, 1, 1);

        public Vector3(Real x, Real y, Real z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static bool operator ==(Vector3 left, Vector3 right) => left.Equals(right);

        public static bool operator !=(Vector3 left, Vector3 right) => !left.Equals(right);

        public bool Equals(Vector3 other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);

        public override bool Equals(object obj) => obj is Vector3 other && Equals(other);

        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 1) ^ (z.GetHashCode() << 2);

        public override string ToString() => $"Vector3({x}, {y}, {z})";
    }
}
