// Stand-in for Axiom.Math.Plane of the Axiom 3D engine: the plane Normal . p + D = 0.
using System;

namespace Axiom.Math
{
    [Serializable]
    public struct Plane
    {
        public Vector3 Normal;
        public Real D;

        public Plane(Vector3 normal, Real d)
        {
            Normal = normal;
            D = d;
        }

        /// <summary>
        /// The plane of the given normal through the given point.
        /// </summary>
        public Plane(Vector3 normal, Vector3 point)
        {
            Normal = normal;
            D = -normal.Dot(point);
        }

        /// <summary>
        /// The side of the plane the point lies on (the normal points to the positive one).
        /// </summary>
        public PlaneSide GetSide(Vector3 point)
        {
            double distance = Normal.Dot(point) + D;
            return distance < 0 ? PlaneSide.Negative : distance > 0 ? PlaneSide.Positive : PlaneSide.None;
        }
    }

    public enum PlaneSide
    {
        None,
        Positive,
        Negative,
        Both,
    }
}
