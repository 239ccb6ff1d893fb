using System.Collections;
using System.Collections.Generic;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Utility class for calculating a hash code.
    /// </summary>
    public static class HashCodeUtility
    {
        private static readonly int ODD_PRIME_NUMBER = 37;

        /// <summary>
        /// Better use a value other than 0
        /// </summary>
        public static readonly int SEED = 23;

        /// <summary>
        /// Hashes internal object order-dependent.
        /// Works for enumerable objects and simple objects as well.
        /// </summary>
        public static int Hash(this int seed, object obj)
        {
            if (obj == null)
            {
                return ODD_PRIME_NUMBER * seed;
            }

            var enumer = obj as IEnumerable;
            if (enumer == null)
            {
                // For example, Hash(23, 5) = 37 * 23 + 5 = 856. Overflow wraps in the default
                // unchecked context.
                return ODD_PRIME_NUMBER * seed + obj.GetHashCode();
            }

            // Order-dependent. An empty collection returns the seed unchanged, while null gives 37
            // * seed. Strings are hashed char by char.
            foreach (var o in enumer)
            {
                seed = Hash(seed, o);
            }

            return seed;
        }

        /// <summary>
        /// Hashes array of objects - to be used in one-liner overrides GetHashCode()
        /// </summary>
        public static int GetHashForObjects(params object[] args)
        {
            int hash = SEED;
            foreach (var arg in args)
            {
                hash = Hash(hash, arg);
            }

            return hash;
        }

        /// <summary>
        /// The id as 32 hex digits, the form the archive image requests are logged with.
        /// </summary>
        public static string ToHexString(this global::System.Guid id)
        {
            return id.ToString("N");
        }
    }
}
