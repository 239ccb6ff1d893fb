/*
 * Adds one shared value under each given key that the dictionary lacks, so keys already present
 * keep their existing value.
 */
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.NblServices
{
    internal static class AcfaServiceProxyExtensions
    {
        public static void AddFor<TKey, TValue>(this IDictionary<TKey, TValue> result, IEnumerable<TKey> keys, TValue value)
        {
            foreach (var key in keys)
            {
                if (!result.ContainsKey(key))
                    result.Add(key, value);
            }
        }
    }
}
