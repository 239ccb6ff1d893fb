using System;
using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer.Global
{
    /// <summary>
    /// A read-only copy of the global objects of one kind, taken at one moment; disposed when read.
    /// </summary>
    public interface ISnapshot<T> : IDisposable
    {
        IEnumerable<T> Get();

        /// <summary>
        /// The objects of the given identifier (the groups manager's 0: the root group).
        /// </summary>
        IEnumerable<T> Get(int id);

        /// <summary>
        /// The objects included in parent.
        /// </summary>
        IEnumerable<T> Children(T parent);
    }
}
