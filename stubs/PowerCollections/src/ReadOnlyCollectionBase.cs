// Stand-in for Wintellect.PowerCollections.ReadOnlyCollectionBase<T>: a read-only collection whose derived class
// gives Count and the enumerator; everything else is worked out from them, and changes are refused.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    [Serializable]
    public abstract class ReadOnlyCollectionBase<T> : ICollection<T>, ICollection
    {
        public abstract int Count { get; }

        public abstract IEnumerator<T> GetEnumerator();

        public virtual bool Contains(T item)
        {
            IEqualityComparer<T> comparer = EqualityComparer<T>.Default;
            foreach (T element in this)
            {
                if (comparer.Equals(element, item))
                    return true;
            }
            return false;
        }

        public virtual void CopyTo(T[] array, int arrayIndex)
        {
            foreach (T element in this)
                array[arrayIndex++] = element;
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return true; }
        }

        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException("The collection is read-only.");
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException("The collection is read-only.");
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException("The collection is read-only.");
        }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (T element in this)
                array.SetValue(element, index++);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
