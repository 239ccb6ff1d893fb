// Stand-in for Axiom.Math.Real of the Axiom 3D engine: its constants.
namespace Axiom.Math
{
    public partial struct Real
    {
        public static readonly Real Zero = 0.0;
        public static readonly Real One = 1.0;
    }
}
