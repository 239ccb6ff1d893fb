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

        /// <summary>
        /// Rotates the vector: v + 2w(q x v) + 2 q x (q x v), q being the vector part.
        /// </summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 vector)
        {
            double qx = rotation.x, qy = rotation.y, qz = rotation.z, qw = rotation.w;
            double tx = 2 * (qy * vector.z - qz * vector.y);
            double ty = 2 * (qz * vector.x - qx * vector.z);
            double tz = 2 * (qx * vector.y - qy * vector.x);
            return new Vector3(
                new Real(vector.x + qw * tx + (qy * tz - qz * ty)),
                new Real(vector.y + qw * ty + (qz * tx - qx * tz)),
                new Real(vector.z + qw * tz + (qx * ty - qy * tx)));
        }

        public bool Equals(Quaternion other) => w.Equals(other.w) && x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);

        public override bool Equals(object obj) => obj is Quaternion other && Equals(other);

        public override int GetHashCode() => w.GetHashCode() ^ (x.GetHashCode() << 1) ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() << 3);

        public override string ToString() => $"Quaternion({w}, {x}, {y}, {z})";
    }
}
