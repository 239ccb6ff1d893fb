using System;
using System.Collections;
using System.Collections.Generic;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// A DynamicData source list that can also be enumerated directly (a snapshot of its items), as
    /// the connection strategies keep their roots and alive roots and the root collection hands them out.
    /// </summary>
    public class EnumerableSourceList<T> : ISourceList<T>, IExtendedObservableList<T>
    {
        private readonly SourceList<T> _source = new SourceList<T>();

        public int Count => _source.Count;

        public IObservable<int> CountChanged => _source.CountChanged;

        public IEnumerable<T> Items => _source.Items;

        public IObservable<IChangeSet<T>> Connect(Func<T, bool> predicate = null) => _source.Connect(predicate);

        public IObservable<IChangeSet<T>> Preview(Func<T, bool> predicate = null) => _source.Preview(predicate);

        public void Edit(Action<IExtendedList<T>> updateAction) => _source.Edit(updateAction);

        /// <summary>
        /// Removes the item in one edit; false when it was not in the list (already taken out).
        /// </summary>
        public bool Remove(T item)
        {
            var removed = false;
            _source.Edit(list => removed = list.Remove(item));
            return removed;
        }

        public IEnumerator<T> GetEnumerator() => _source.Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose() => _source.Dispose();
    }
}
