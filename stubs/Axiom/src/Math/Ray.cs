// Stand-in for Axiom.Math.Ray of the Axiom 3D engine: a half-line from Origin along Direction.
namespace Axiom.Math
{
    public partial class Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            Origin = origin;
            Direction = direction;
        }

        public Vector3 Origin { get; set; }

        public Vector3 Direction { get; set; }

        public Vector3 GetPoint(Real distance) => Origin + Direction * distance;

        /// <summary>
        /// Where the ray meets the plane (Normal . p + D = 0): no hit when it runs parallel to it or the plane lies
        /// behind it.
        /// </summary>
        public IntersectResult Intersects(Plane plane)
        {
            double denominator = plane.Normal.Dot(Direction);
            if (System.Math.Abs(denominator) < double.Epsilon)
                return new IntersectResult(false, 0);
            double t = -(plane.Normal.Dot(Origin) + plane.D) / denominator;
            return t < 0 ? new IntersectResult(false, 0) : new IntersectResult(true, t);
        }
    }
}
