using System;

namespace garvito.ngp.BusinessLayer.Global
{
    /// <summary>
    /// Changes to the global objects of one kind, applied together by Commit or dropped by Rollback.
    /// </summary>
    public interface ITransaction<T> : IDisposable
    {
        void Add(T item);

        void Modify(T item);

        void Remove(T item);

        /// <summary>
        /// Puts child into parent.
        /// </summary>
        void Include(T parent, T child);

        /// <summary>
        /// Takes child out of parent.
        /// </summary>
        void Exclude(T parent, T child);

        void Commit();

        void Rollback();
    }
}
