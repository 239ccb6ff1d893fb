// Stand-in for Axiom.Math.Sphere of the Axiom 3D engine: a sphere by centre and radius, and the intersection of a ray
// with it (Ray.Intersects(Sphere)).
namespace Axiom.Math
{
    public class Sphere
    {
        public Sphere(Vector3 center, Real radius)
        {
            Center = center;
            Radius = radius;
        }

        public Vector3 Center { get; set; }

        public Real Radius { get; set; }
    }

    public partial class Ray
    {
        /// <summary>
        /// The nearest point of the sphere along the ray: 0 when the ray starts inside it, no hit when the ray passes
        /// by or the sphere lies behind it.
        /// </summary>
        public IntersectResult Intersects(Sphere sphere)
        {
            var toOrigin = Origin - sphere.Center;
            double radius = sphere.Radius;
            if (toOrigin.LengthSquared <= radius * radius)
                return new IntersectResult(true, 0);

            double a = Direction.Dot(Direction);
            double b = 2 * toOrigin.Dot(Direction);
            double c = toOrigin.Dot(toOrigin) - radius * radius;
            double d = b * b - 4 * a * c;
            if (d < 0)
                return new IntersectResult(false, 0);

            double t = (-b - System.Math.Sqrt(d)) / (2 * a);
            if (t < 0)
                t = (-b + System.Math.Sqrt(d)) / (2 * a);
            return t < 0 ? new IntersectResult(false, 0) : new IntersectResult(true, t);
        }
    }
}
