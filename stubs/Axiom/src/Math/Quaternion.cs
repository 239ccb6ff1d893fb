// Stand-in for Axiom.Math.Quaternion of the Axiom 3D engine: a rotation in space.
using System;

namespace Axiom.Math
{
    [Serializable]
    public partial struct Quaternion : IEquatable<Quaternion>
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

        /// <summary>
        /// The rotation undone: the conjugate over the squared norm (a zero quaternion stays zero).
        /// </summary>
        /// <summary>
        /// Scales the quaternion to unit length; returns the length it had.
        /// </summary>
        public Real Normalize()
        {
            double length = System.Math.Sqrt((double)w * w + (double)x * x + (double)y * y + (double)z * z);
            if (length > 0)
            {
                w = new Real(w / length);
                x = new Real(x / length);
                y = new Real(y / length);
                z = new Real(z / length);
            }
            return length;
        }

        public Quaternion Inverse()
        {
            double n = (double)w * w + (double)x * x + (double)y * y + (double)z * z;
            if (n <= 0)
                return new Quaternion(0, 0, 0, 0);
            return new Quaternion(new Real(w / n), new Real(-x / n), new Real(-y / n), new Real(-z / n));
        }

        /// <summary>
        /// The two rotations one after the other (Hamilton product: right operand applied first).
        /// </summary>
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            double aw = a.w, ax = a.x, ay = a.y, az = a.z, bw = b.w, bx = b.x, by = b.y, bz = b.z;
            return new Quaternion(
                new Real(aw * bw - ax * bx - ay * by - az * bz),
                new Real(aw * bx + ax * bw + ay * bz - az * by),
                new Real(aw * by + ay * bw + az * bx - ax * bz),
                new Real(aw * bz + az * bw + ax * by - ay * bx));
        }

        public bool Equals(Quaternion other) => w.Equals(other.w) && x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);

        public override bool Equals(object obj) => obj is Quaternion other && Equals(other);

        public static bool operator ==(Quaternion left, Quaternion right) => left.Equals(right);

        public static bool operator !=(Quaternion left, Quaternion right) => !left.Equals(right);

        public override int GetHashCode() => w.GetHashCode() ^ (x.GetHashCode() << 1) ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() << 3);

        public override string ToString() => $"Quaternion({w}, {x}, {y}, {z})";
    }
}
