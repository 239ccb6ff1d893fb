// Stand-in for Axiom.Math.Real of the Axiom 3D engine: the checks the map's render framework calls.
namespace Axiom.Math
{
    public partial struct Real
    {
        public static readonly Real Epsilon = double.Epsilon;

        public static bool IsNaN(Real value) => double.IsNaN(value._value);
    }
}
