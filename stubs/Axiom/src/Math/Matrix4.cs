// Stand-in for Axiom.Math.Matrix4 of the Axiom 3D engine: a 4x4 transformation matrix (row-major, column vectors).
using System;

namespace Axiom.Math
{
    [Serializable]
    public partial struct Matrix4
    {
        public Real m00, m01, m02, m03;
        public Real m10, m11, m12, m13;
        public Real m20, m21, m22, m23;
        public Real m30, m31, m32, m33;

        public static readonly Matrix4 Identity = new Matrix4(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);

        public Matrix4(Real m00, Real m01, Real m02, Real m03, Real m10, Real m11, Real m12, Real m13,
            Real m20, Real m21, Real m22, Real m23, Real m30, Real m31, Real m32, Real m33)
        {
            this.m00 = m00; this.m01 = m01; this.m02 = m02; this.m03 = m03;
            this.m10 = m10; this.m11 = m11; this.m12 = m12; this.m13 = m13;
            this.m20 = m20; this.m21 = m21; this.m22 = m22; this.m23 = m23;
            this.m30 = m30; this.m31 = m31; this.m32 = m32; this.m33 = m33;
        }

        /// <summary>
        /// The point transformed with the perspective divide by the resulting w.
        /// </summary>
        public static Vector3 operator *(Matrix4 m, Vector3 v)
        {
            Real inverseW = 1.0 / (m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33);
            return new Vector3(
                (m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03) * inverseW,
                (m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13) * inverseW,
                (m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23) * inverseW);
        }

        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            var r = new Matrix4();
            for (int row = 0; row < 4; row++)
                for (int column = 0; column < 4; column++)
                {
                    Real sum = 0;
                    for (int k = 0; k < 4; k++)
                        sum += a[row, k] * b[k, column];
                    r[row, column] = sum;
                }
            return r;
        }

        /// <summary>
        /// The point transformed by the affine part only (no perspective row).
        /// </summary>
        public Vector3 TransformAffine(Vector3 v) => new Vector3(
            m00 * v.x + m01 * v.y + m02 * v.z + m03,
            m10 * v.x + m11 * v.y + m12 * v.z + m13,
            m20 * v.x + m21 * v.y + m22 * v.z + m23);

        public Real this[int row, int column]
        {
            get
            {
                switch (row * 4 + column)
                {
                    case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
                    case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
                    case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
                    case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (row * 4 + column)
                {
                    case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
                    case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
                    case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
                    case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// The transform that takes a point by rotation, then translation.
        /// </summary>
        public static Matrix4 FromRotationAndTranslation(Quaternion rotation, Vector3 translation)
        {
            var x = rotation * Vector3.UnitX;
            var y = rotation * Vector3.UnitY;
            var z = rotation * Vector3.UnitZ;
            return new Matrix4(x.x, y.x, z.x, translation.x, x.y, y.y, z.y, translation.y, x.z, y.z, z.z, translation.z, 0, 0, 0, 1);
        }
    }
}
