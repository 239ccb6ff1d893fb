// Stand-in for Axiom.Math.Utility of the Axiom 3D engine: its constants and trigonometry.
namespace Axiom.Math
{
    public static partial class Utility
    {
        public static readonly Real PI = System.Math.PI;
        public static readonly Real TWO_PI = 2 * System.Math.PI;
        public static readonly Real HALF_PI = System.Math.PI / 2;

        public static Real Sin(Radian angle) => System.Math.Sin((Real)angle);

        public static Real Cos(Radian angle) => System.Math.Cos((Real)angle);

        public static Real Tan(Radian angle) => System.Math.Tan((Real)angle);

        public static Radian ATan(Real value) => System.Math.Atan(value);

        public static Real Abs(Real value) => System.Math.Abs(value);

        /// <summary>
        /// Equal within the tolerance (the engine's default is a millionth).
        /// </summary>
        public static bool RealEqual(Real a, Real b, double tolerance = 1e-06) => System.Math.Abs(a - b) <= tolerance;
    }
}
