// Stand-in for Axiom.Math.Vector3 of the Axiom 3D engine: Floor and Ceil, which lower (raise) each component to the
// other vector's where that is smaller (larger), as for the corners of a bounding box.
namespace Axiom.Math
{
    public partial struct Vector3
    {
        public void Floor(Vector3 compare)
        {
            if (compare.x < x) x = compare.x;
            if (compare.y < y) y = compare.y;
            if (compare.z < z) z = compare.z;
        }

        public void Ceil(Vector3 compare)
        {
            if (compare.x > x) x = compare.x;
            if (compare.y > y) y = compare.y;
            if (compare.z > z) z = compare.z;
        }
    }
}
