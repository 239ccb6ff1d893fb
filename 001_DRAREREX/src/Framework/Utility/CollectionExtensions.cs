/*
 * Extension helpers for sequences, lists and dictionaries. They cover emptiness checks, appending,
 * null-tolerant iteration, lookups that supply or insert defaults, picking the minimum, chained
 * ordering and binary search. The two LowerBound overloads with extra arguments each build a
 * single comparison delegate and pass it to the core LowerBound loop. The methods keep no state
 * between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.Utility
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            // A null sequence counts as empty; Any() stops after the first element, so a lazy
            // sequence is only started.
            return enumerable == null || !enumerable.Any();
        }

        public static void AddRange<T>(this IList<T> dest, IEnumerable<T> collection)
        {
            // Unlike ForEach, there is no null check here, so a null collection makes the foreach
            // throw.
            foreach (var value in collection)
            {
                dest.Add(value);
            }
        }

        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            // A null collection is skipped silently and the action is never called.
            if (collection != null)
            {
                foreach (var iter in collection)
                {
                    action(iter);
                }
            }
        }

        public static void ForEach<T>(this IEnumerable<T> collection, Action<T, int> action)
        {
            if (collection != null)
            {
                // The index counts from 0 in enumeration order, e.g. items a, b give calls (a,0),
                // (b,1).
                int i = 0;
                foreach (var iter in collection)
                {
                    action(iter, i);
                    ++i;
                }
            }
        }

        public static void ForEach(this IEnumerable collection, Action<object> action)
        {
            if (collection != null)
            {
                foreach (var iter in collection)
                {
                    action(iter);
                }
            }
        }

        public static Dictionary<T1, T2> ToDictionary<T1, T2>(this IEnumerable<Tuple<T1, T2>> collection)
        {
            return collection.ToDictionary(t => t.Item1, t => t.Item2);
        }

        public static int LowerBound<T1, T2>(this IList<T1> sorted, T2 value, Func<T1, T2, int> compare)
        {
            return sorted.LowerBound(element => compare(element, value));
        }

        /// <summary>
        /// Finds the first index whose compare result is &gt;= 0, assuming results never decrease
        /// along the list. Example with [1,3,3,5] searching for 3: mid=2 sets last=2, mid=1 sets
        /// last=1, mid=0 sets first=1, so it returns 1.
        /// </summary>
        public static int LowerBound<T1>(this IList<T1> sorted, Func<T1, int> compare)
        {
            int first = 0;
            int last = sorted.Count;
            while (last > first)
            {
                var mid = (first + last) / 2;
                if (compare(sorted[mid]) >= 0)
                {
                    last = mid;
                }
                else
                {
                    first = mid + 1;
                }
            }
            // The loop ends with first == last, so the result lies in 0..Count; Count means every
            // element compared negative.
            return last;
        }

        public static int LowerBound<T1, T2>(this IList<T1> sorted, Func<T1, T2> select, T2 value) where T2 : IComparable, IEquatable<T2>
        {
            // Comparer<T2>.Default compares each selected key against value, which gives the
            // delegate that the core overload needs.
            var comparer = Comparer<T2>.Default;
            return sorted.LowerBound(element => comparer.Compare(select(element), value));
        }

        public static string ToKeyValueString<TKey, TValue>(this IDictionary<TKey, TValue> dict)
        {
            // Pairs come in the dictionary's enumeration order, e.g. "a='1'; b='2'".
            return string.Join("; ", dict.Select(x => string.Format("{0}='{1}'", x.Key.ToString(), x.Value)));
        }

        public static bool TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue defaultValue, out TValue value)
        {
            var found = dict.TryGetValue(key, out value);
            if (!found)
            {
                // The out value is overwritten with the fallback, while the return value still
                // reports whether the key was present.
                value = defaultValue;
            }
            return found;
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key) where TValue : new()
        {
            TValue value;
            if (dict.TryGetValue(key, out value))
            {
                return value;
            }
            // A missing key gets a new instance that is stored in the dictionary, so later calls
            // return that same object.
            value = new TValue();
            dict.Add(key, value);
            return value;
        }

        public static T GetMinElement<T>(this IEnumerable<T> collection, Func<T, double> selector)
        {
            T result = default(T);
            // An empty sequence returns default(T). Ties keep the first element, and values not
            // below double.MaxValue, including NaN, are never chosen.
            double minValue = double.MaxValue;
            foreach (T iter in collection)
            {
                double curValue = selector(iter);
                if (curValue < minValue)
                {
                    minValue = curValue;
                    result = iter;
                }
            }
            return result;
        }

        public static IOrderedEnumerable<TSource> OrderBy<TSource, TKey>(this IEnumerable<TSource> collection, Func<TSource, TKey> keySelector, bool descending)
        {
            // An already ordered input gets this key as a secondary ThenBy key, so the earlier
            // ordering stays primary.
            if (collection is IOrderedEnumerable<TSource> temp)
            {
                return descending ? temp.ThenByDescending(keySelector) : temp.ThenBy(keySelector);
            }
            else
            {
                return descending ? collection.OrderByDescending(keySelector) : collection.OrderBy(keySelector);
            }
        }

        public static IEnumerable<T> Concat<T>(this IEnumerable<T> collection, T value)
        {
            // The value is wrapped in a one-element array so Enumerable.Concat can append it
            // lazily.
            return collection.Concat(new T[] { value });
        }

        /// <summary>
        /// A sequence of the one item.
        /// </summary>
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        /// <summary>
        /// The items from the last to the first, read by index as the loop goes.
        /// </summary>
        public static IEnumerable<T> CreateReverseIterator<T>(this IList<T> list)
        {
            // Nothing runs until enumeration starts, and Count is read once at that point.
            for (var i = list.Count - 1; i >= 0; --i)
            {
                yield return list[i];
            }
        }

        /// <summary>
        /// HashCodeUtility.GetHashForObjects called on the array.
        /// </summary>
        public static int GetHashForObjects(this object[] args)
        {
            return HashCodeUtility.GetHashForObjects(args);
        }
    }
}
