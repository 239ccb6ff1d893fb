/*
 * An enumerable collection of reference-type named objects: add, remove by instance or by name,
 * clear, copy out, and look up or check existence by name.
 */
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface INamedObjectContainer<T> : IEnumerable<T> where T : class, INamedObject
    {
        int Count { get; }

        void Add(T objectToAdd);

        bool Remove(T objectToRemove);

        bool Remove(string name);

        void Clear();

        void CopyTo(T[] array);

        T Lookup(string objectName);

        bool Exists(string objectName);
    }
}
