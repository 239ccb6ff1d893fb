// Stand-in for Axiom.Core.ColorEx of the Axiom 3D engine: a colour of a rendered object, its components from 0 to 1.
namespace Axiom.Core
{
    public struct ColorEx
    {
        public float a;
        public float r;
        public float g;
        public float b;

        public static readonly ColorEx Transparent = new ColorEx(0, 0, 0, 0);
        public static readonly ColorEx Black = new ColorEx(1, 0, 0, 0);
        public static readonly ColorEx White = new ColorEx(1, 1, 1, 1);

        public ColorEx(float a, float r, float g, float b)
        {
            this.a = a;
            this.r = r;
            this.g = g;
            this.b = b;
        }

        /// <summary>
        /// An opaque colour.
        /// </summary>
        public ColorEx(float r, float g, float b) : this(1, r, g, b)
        {
        }

        public override string ToString() => $"ColorEx({a}, {r}, {g}, {b})";
    }
}
