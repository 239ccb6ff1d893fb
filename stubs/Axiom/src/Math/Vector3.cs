// Stand-in for Axiom.Math.Vector3 of the Axiom 3D engine: a point or direction in space.
using System;

namespace Axiom.Math
{
    [Serializable]
    public partial struct Vector3 : IEquatable<Vector3>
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

        public bool IsZero => x == 0 && y == 0 && z == 0;

        public static Vector3 operator +(Vector3 left, Vector3 right) => new Vector3(left.x + right.x, left.y + right.y, left.z + right.z);

        /// <summary>
        /// The shortest rotation that turns this direction into the destination direction.
        /// </summary>
        public Quaternion GetRotationTo(Vector3 destination)
        {
            double fromLength = System.Math.Sqrt(x * x + y * y + z * z);
            double toLength = System.Math.Sqrt(destination.x * destination.x + destination.y * destination.y + destination.z * destination.z);
            double ax = x / fromLength, ay = y / fromLength, az = z / fromLength;
            double bx = destination.x / toLength, by = destination.y / toLength, bz = destination.z / toLength;
            double d = ax * bx + ay * by + az * bz;
            if (d >= 1.0 - 1e-9)
                return Quaternion.Identity;
            if (d <= -1.0 + 1e-9)
            {
                // Opposite directions: half a turn about any axis square to this one (X, or Y when this lies along X).
                double px = 0, py = -az, pz = ay;
                if (py * py + pz * pz < 1e-12)
                {
                    px = az;
                    py = 0;
                    pz = -ax;
                }
                double axisLength = System.Math.Sqrt(px * px + py * py + pz * pz);
                return new Quaternion(0, new Real(px / axisLength), new Real(py / axisLength), new Real(pz / axisLength));
            }
            double s = System.Math.Sqrt((1 + d) * 2);
            return new Quaternion(new Real(s / 2), new Real((ay * bz - az * by) / s), new Real((az * bx - ax * bz) / s), new Real((ax * by - ay * bx) / s));
        }

        public static bool operator ==(Vector3 left, Vector3 right) => left.Equals(right);

        public static bool operator !=(Vector3 left, Vector3 right) => !left.Equals(right);

        public bool Equals(Vector3 other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);

        public override bool Equals(object obj) => obj is Vector3 other && Equals(other);

        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 1) ^ (z.GetHashCode() << 2);

        public override string ToString() => $"Vector3({x}, {y}, {z})";
    }
}
