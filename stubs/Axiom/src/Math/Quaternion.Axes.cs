// Stand-in for Axiom.Math.Quaternion of the Axiom 3D engine: conversion to and from axes and rotation matrices.
namespace Axiom.Math
{
    public partial struct Quaternion
    {
        /// <summary>
        /// The rotated unit axes (the columns of the rotation matrix).
        /// </summary>
        public void ToAxes(out Vector3 xAxis, out Vector3 yAxis, out Vector3 zAxis)
        {
            xAxis = this * Vector3.UnitX;
            yAxis = this * Vector3.UnitY;
            zAxis = this * Vector3.UnitZ;
        }

        /// <summary>
        /// The rotation whose rotated unit axes are the given ones (the columns of its rotation matrix).
        /// </summary>
        public static Quaternion FromAxes(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis) =>
            FromRotationMatrix(new Matrix3(xAxis.x, yAxis.x, zAxis.x, xAxis.y, yAxis.y, zAxis.y, xAxis.z, yAxis.z, zAxis.z));

        /// <summary>
        /// The rotation of a rotation matrix (Shoemake's method).
        /// </summary>
        public static Quaternion FromRotationMatrix(Matrix3 m)
        {
            double trace = m.m00 + m.m11 + m.m22;
            if (trace > 0)
            {
                double root = System.Math.Sqrt(trace + 1.0);
                double w = 0.5 * root;
                root = 0.5 / root;
                return new Quaternion(w, (m.m21 - m.m12) * root, (m.m02 - m.m20) * root, (m.m10 - m.m01) * root);
            }

            int[] next = { 1, 2, 0 };
            int i = 0;
            if (m[1, 1] > m[0, 0]) i = 1;
            if (m[2, 2] > m[i, i]) i = 2;
            int j = next[i], k = next[j];
            double r = System.Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1.0);
            var xyz = new double[3];
            xyz[i] = 0.5 * r;
            r = 0.5 / r;
            double qw = (m[k, j] - m[j, k]) * r;
            xyz[j] = (m[j, i] + m[i, j]) * r;
            xyz[k] = (m[k, i] + m[i, k]) * r;
            return new Quaternion(qw, xyz[0], xyz[1], xyz[2]);
        }
    }
}
