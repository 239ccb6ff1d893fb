// Stand-in for Axiom.Math.Quaternion of the Axiom 3D engine: the rotation as an angle about an axis.
namespace Axiom.Math
{
    public partial struct Quaternion
    {
        /// <summary>
        /// The angle (radians) and unit axis of the rotation; no rotation gives angle 0 about the X axis.
        /// </summary>
        public void ToAngleAxis(ref Real angle, ref Vector3 axis)
        {
            double sqrLength = (double)x * x + (double)y * y + (double)z * z;
            if (sqrLength > 0)
            {
                angle = 2.0 * System.Math.Acos(System.Math.Max(-1.0, System.Math.Min(1.0, (double)w)));
                double invLength = 1.0 / System.Math.Sqrt(sqrLength);
                axis = new Vector3(x * invLength, y * invLength, z * invLength);
            }
            else
            {
                angle = 0;
                axis = Vector3.UnitX;
            }
        }
    }
}
