// Stand-in for Axiom.Math.Matrix3 of the Axiom 3D engine: element access and transposition.
namespace Axiom.Math
{
    public partial struct Matrix3
    {
        public Real this[int row, int column]
        {
            get
            {
                switch (row * 3 + column)
                {
                    case 0: return m00; case 1: return m01; case 2: return m02;
                    case 3: return m10; case 4: return m11; case 5: return m12;
                    case 6: return m20; case 7: return m21; case 8: return m22;
                    default: throw new System.IndexOutOfRangeException();
                }
            }
        }

        public Vector3 GetColumn(int column) => new Vector3(this[0, column], this[1, column], this[2, column]);

        public Matrix3 Transpose() => new Matrix3(m00, m10, m20, m01, m11, m21, m02, m12, m22);
    }
}
