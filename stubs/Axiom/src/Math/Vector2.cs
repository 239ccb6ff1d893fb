// Stand-in for Axiom.Math.Vector2 of the Axiom 3D engine: a point or direction in the plane.
using System;

namespace Axiom.Math
{
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public Real x;
        public Real y;

        public Vector2(Real x, Real y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(Vector2 other) => x.Equals(other.x) && y.Equals(other.y);

        public override bool Equals(object obj) => obj is Vector2 other && Equals(other);

        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 1);

        public override string ToString() => $"Vector2({x}, {y})";

        public Real LengthSquared => x * x + y * y;

        public static Vector2 operator -(Vector2 left, Vector2 right) => new Vector2(left.x - right.x, left.y - right.y);

        public static bool operator ==(Vector2 left, Vector2 right) => left.Equals(right);

        public static bool operator !=(Vector2 left, Vector2 right) => !left.Equals(right);
    }
}
