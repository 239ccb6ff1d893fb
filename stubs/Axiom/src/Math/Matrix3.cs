// Stand-in for Axiom.Math.Matrix3 of the Axiom 3D engine: a 3x3 matrix (rotation, or a plane homography).
using System;

namespace Axiom.Math
{
    [Serializable]
    public partial struct Matrix3
    {
        public Real m00, m01, m02;
        public Real m10, m11, m12;
        public Real m20, m21, m22;

        public static readonly Matrix3 Zero = new Matrix3(0, 0, 0, 0, 0, 0, 0, 0, 0);
        public static readonly Matrix3 Identity = new Matrix3(1, 0, 0, 0, 1, 0, 0, 0, 1);

        public Matrix3(Real m00, Real m01, Real m02, Real m10, Real m11, Real m12, Real m20, Real m21, Real m22)
        {
            this.m00 = m00; this.m01 = m01; this.m02 = m02;
            this.m10 = m10; this.m11 = m11; this.m12 = m12;
            this.m20 = m20; this.m21 = m21; this.m22 = m22;
        }

        public static Vector3 operator *(Matrix3 m, Vector3 v) =>
            new Vector3(m.m00 * v.x + m.m01 * v.y + m.m02 * v.z, m.m10 * v.x + m.m11 * v.y + m.m12 * v.z, m.m20 * v.x + m.m21 * v.y + m.m22 * v.z);
    }
}
