// Stand-in for Axiom.Math.Vector3 of the Axiom 3D engine: the vector arithmetic the map's render framework calls.
namespace Axiom.Math
{
    public partial struct Vector3
    {
        public static readonly Vector3 NegativeUnitX = new Vector3(-1, 0, 0);
        public static readonly Vector3 NegativeUnitY = new Vector3(0, -1, 0);
        public static readonly Vector3 NegativeUnitZ = new Vector3(0, 0, -1);

        public static Vector3 operator -(Vector3 left, Vector3 right) => new Vector3(left.x - right.x, left.y - right.y, left.z - right.z);

        public static Vector3 operator -(Vector3 vector) => new Vector3(-vector.x, -vector.y, -vector.z);

        public static Vector3 operator *(Vector3 vector, Real scalar) => new Vector3(vector.x * scalar, vector.y * scalar, vector.z * scalar);

        public static Vector3 operator *(Real scalar, Vector3 vector) => vector * scalar;

        public static Vector3 operator *(Vector3 left, Vector3 right) => new Vector3(left.x * right.x, left.y * right.y, left.z * right.z);

        public static Vector3 operator /(Vector3 vector, Real scalar) => new Vector3(vector.x / scalar, vector.y / scalar, vector.z / scalar);

        public Real Length => System.Math.Sqrt(x * x + y * y + z * z);

        public Real LengthSquared => x * x + y * y + z * z;

        public Real Dot(Vector3 other) => x * other.x + y * other.y + z * other.z;

        public Vector3 Cross(Vector3 other) => new Vector3(y * other.z - z * other.y, z * other.x - x * other.z, x * other.y - y * other.x);

        /// <summary>
        /// Makes this vector unit length (a zero vector stays zero) and returns its former length.
        /// </summary>
        public Real Normalize()
        {
            Real length = Length;
            if (length > 1e-08)
            {
                x /= length;
                y /= length;
                z /= length;
            }
            return length;
        }

        public Real Distance(Vector3 other) => (this - other).Length;
    }
}
