// Stand-in for Axiom.Math.Vector3 of the Axiom 3D engine: the component indexer (0 = x, 1 = y, 2 = z).
namespace Axiom.Math
{
    public partial struct Vector3
    {
        public Real this[int index]
        {
            get => index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new global::System.IndexOutOfRangeException();
            set
            {
                if (index == 0) x = value;
                else if (index == 1) y = value;
                else if (index == 2) z = value;
                else throw new global::System.IndexOutOfRangeException();
            }
        }
    }
}
