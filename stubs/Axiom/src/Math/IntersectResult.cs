// Stand-in for Axiom.Math.IntersectResult of the Axiom 3D engine: whether a ray hit, and at what distance along it.
namespace Axiom.Math
{
    public struct IntersectResult
    {
        public IntersectResult(bool hit, Real distance)
        {
            Hit = hit;
            Distance = distance;
        }

        public bool Hit { get; set; }

        public Real Distance { get; set; }
    }
}
