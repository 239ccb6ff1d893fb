using System.Collections.Generic;

namespace DRAREREX.Framework.Utility
{
    public static class DictionaryHelper
    {
        /// <summary>
        /// Compares by reference because V is a class and == is not overloaded here; returns null
        /// when nothing matches, or the first matching key in enumeration order.
        /// </summary>
        public static K FindKeyByValue<K, V>(IDictionary<K, V> dictionary, V existingValue)
            where K : class
            where V : class
        {
            foreach (var pair in dictionary)
            {
                if (pair.Value == existingValue)
                    return pair.Key;
            }

            return default(K);
        }

        /// <summary>
        /// A copy of the dictionary as it is now: changing either one leaves the other as it was.
        /// </summary>
        public static IDictionary<TKey, TValue> CreateBufferedDictionary<TKey, TValue>(this IDictionary<TKey, TValue> source)
        {
            return source == null ? null : new Dictionary<TKey, TValue>(source);
        }
    }
}
