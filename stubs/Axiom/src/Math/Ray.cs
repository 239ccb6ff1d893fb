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
    }
}
