// Stand-in for Axiom.Math.Pair<T> of the Axiom 3D engine: two values of one type.
namespace Axiom.Math
{
    public class Pair<T>
    {
        public Pair(T first, T second)
        {
            First = first;
            Second = second;
        }

        public T First { get; set; }

        public T Second { get; set; }
    }
}
