// Stand-in for Wintellect.PowerCollections.ReadOnlyDictionaryBase<TKey, TValue>: a read-only dictionary whose
// derived class gives Count, the enumerator and TryGetValue; lookups, keys and values are worked out from them,
// and changes are refused.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    [Serializable]
    public abstract class ReadOnlyDictionaryBase<TKey, TValue> : ReadOnlyCollectionBase<KeyValuePair<TKey, TValue>>, IDictionary<TKey, TValue>
    {
        public abstract bool TryGetValue(TKey key, out TValue value);

        public virtual bool ContainsKey(TKey key)
        {
            TValue value;
            return TryGetValue(key, out value);
        }

        public override bool Contains(KeyValuePair<TKey, TValue> item)
        {
            TValue value;
            return TryGetValue(item.Key, out value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
        }

        public virtual TValue this[TKey key]
        {
            get
            {
                TValue value;
                if (!TryGetValue(key, out value))
                    throw new KeyNotFoundException("The key was not found in the dictionary.");
                return value;
            }
            set
            {
                throw new NotSupportedException("The dictionary is read-only.");
            }
        }

        public virtual ICollection<TKey> Keys
        {
            get
            {
                List<TKey> keys = new List<TKey>(Count);
                foreach (KeyValuePair<TKey, TValue> pair in this)
                    keys.Add(pair.Key);
                return keys.AsReadOnly();
            }
        }

        public virtual ICollection<TValue> Values
        {
            get
            {
                List<TValue> values = new List<TValue>(Count);
                foreach (KeyValuePair<TKey, TValue> pair in this)
                    values.Add(pair.Value);
                return values.AsReadOnly();
            }
        }

        void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
        {
            throw new NotSupportedException("The dictionary is read-only.");
        }

        bool IDictionary<TKey, TValue>.Remove(TKey key)
        {
            throw new NotSupportedException("The dictionary is read-only.");
        }
    }
}
