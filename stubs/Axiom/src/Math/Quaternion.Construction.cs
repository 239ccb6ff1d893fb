// Stand-in for Axiom.Math.Quaternion of the Axiom 3D engine: building a rotation from an angle about an axis.
namespace Axiom.Math
{
    public partial struct Quaternion
    {
        /// <summary>
        /// The rotation by angle (radians) about the unit axis.
        /// </summary>
        public static Quaternion FromAngleAxis(Real angle, Vector3 axis)
        {
            double half = 0.5 * angle;
            double sin = System.Math.Sin(half);
            return new Quaternion(System.Math.Cos(half), axis.x * sin, axis.y * sin, axis.z * sin);
        }
    }
}
