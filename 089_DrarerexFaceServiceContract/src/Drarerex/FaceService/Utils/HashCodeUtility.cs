/*
 * Combines values into one hash: starting from 23, each value turns the running seed into 37 ×
 * seed + its hash code, and a null adds only 37 × seed. Enumerables, strings included, are walked
 * element by element recursively, so an empty one leaves the seed unchanged; e.g. a single int 5
 * gives 37 × 23 + 5 = 856.
 */
using System.Collections;

namespace Drarerex.FaceService.Utils
{
    public static class HashCodeUtility
    {
        public static readonly int SEED = 23;
        static readonly int ODD_PRIME_NUMBER = 37;

        public static int Hash(int seed, object obj)
        {
            if (obj == null) return ODD_PRIME_NUMBER * seed;

            if (!(obj is IEnumerable)) 
                return ODD_PRIME_NUMBER * seed + obj.GetHashCode();
            
            foreach (object o in 
                (IEnumerable)obj)
            {
                seed = Hash(seed, o); 
            }

            return seed;
        }

        public static int GetHashForObjects(params object[] args)
        {
            int hash = SEED;

            foreach (object obj in args)
            {
                hash = Hash(hash, obj);
            }

            return hash;
        }

    }
}
