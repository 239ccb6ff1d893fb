// Stand-in for Axiom.Math.AxisAlignedBox of the Axiom 3D engine: a box given by its minimum and maximum corners.
namespace Axiom.Math
{
    public class AxisAlignedBox
    {
        public AxisAlignedBox(Vector3 min, Vector3 max)
        {
            Minimum = min;
            Maximum = max;
        }

        public Vector3 Minimum { get; }

        public Vector3 Maximum { get; }
    }
}
