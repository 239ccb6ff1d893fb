namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Two values kept together. Pairs with equal members are equal, so a pair can be a dictionary
    /// key; the members stay writable.
    /// </summary>
    [Serializable]
    public class Pair<TFirst, TSecond>
    {
        public Pair()
        {
        }

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public TFirst First { get; set; }

        public TSecond Second { get; set; }

        public override bool Equals(object obj)
        {
            return obj is Pair<TFirst, TSecond> other
                   && EqualityComparer<TFirst>.Default.Equals(First, other.First)
                   && EqualityComparer<TSecond>.Default.Equals(Second, other.Second);
        }

        public override int GetHashCode()
        {
            return (EqualityComparer<TFirst>.Default.GetHashCode(First) * 397) ^ EqualityComparer<TSecond>.Default.GetHashCode(Second);
        }
    }
}
