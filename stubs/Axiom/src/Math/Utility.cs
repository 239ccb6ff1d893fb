// Stand-in for Axiom.Math.Utility of the Axiom 3D engine: angle conversion and ray-triangle intersection.
using System;

namespace Axiom.Math
{
    public static partial class Utility
    {
        public static IntersectResult Intersects(Ray ray, Plane plane) => ray.Intersects(plane);

        public static IntersectResult Intersects(Ray ray, Sphere sphere) => ray.Intersects(sphere);

        public static Real DegreesToRadians(double degrees) => new Real(degrees * System.Math.PI / 180.0);

        public static Real RadiansToDegrees(double radians) => new Real(radians * 180.0 / System.Math.PI);

        /// <summary>
        /// Intersects the ray with the triangle (a, b, c) lying in the plane of the given normal.
        /// positiveSide accepts a ray that meets the front face (against the normal), negativeSide one that
        /// meets the back face.
        /// </summary>
        /// <summary>
        /// Intersects the ray with the triangle (a, b, c), whose normal follows from its winding (b - a) x (c - a).
        /// </summary>
        public static IntersectResult Intersects(Ray ray, Vector3 a, Vector3 b, Vector3 c, bool positiveSide, bool negativeSide)
        {
            var u = subtract(b, a);
            var v = subtract(c, a);
            var normal = new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
            return Intersects(ray, a, b, c, normal, positiveSide, negativeSide);
        }

        public static IntersectResult Intersects(Ray ray, Vector3 a, Vector3 b, Vector3 c, Vector3 normal, bool positiveSide, bool negativeSide)
        {
            double denominator = dot(normal, ray.Direction);
            if (denominator > 1e-9 ? !negativeSide : denominator < -1e-9 ? !positiveSide : true)
                return new IntersectResult(false, 0);

            double t = dot(normal, subtract(a, ray.Origin)) / denominator;
            if (t < 0)
                return new IntersectResult(false, 0);

            var point = new Vector3(new Real(ray.Origin.x + ray.Direction.x * t), new Real(ray.Origin.y + ray.Direction.y * t), new Real(ray.Origin.z + ray.Direction.z * t));
            bool inside = sameSide(a, b, c, point, normal) && sameSide(b, c, a, point, normal) && sameSide(c, a, b, point, normal);
            return new IntersectResult(inside, inside ? new Real(t) : 0);
        }

        // The point lies on the inner side of edge (from, to), where the third vertex lies, or on the edge.
        private static bool sameSide(Vector3 from, Vector3 to, Vector3 third, Vector3 point, Vector3 normal)
        {
            var edge = subtract(to, from);
            double pointSide = dot(cross(edge, subtract(point, from)), normal);
            double thirdSide = dot(cross(edge, subtract(third, from)), normal);
            return pointSide * thirdSide >= -1e-9;
        }

        private static Vector3 subtract(Vector3 left, Vector3 right) => new Vector3(left.x - right.x, left.y - right.y, left.z - right.z);

        private static Vector3 cross(Vector3 left, Vector3 right) =>
            new Vector3(left.y * right.z - left.z * right.y, left.z * right.x - left.x * right.z, left.x * right.y - left.y * right.x);

        private static double dot(Vector3 left, Vector3 right) => left.x * right.x + left.y * right.y + left.z * right.z;
    }
}
