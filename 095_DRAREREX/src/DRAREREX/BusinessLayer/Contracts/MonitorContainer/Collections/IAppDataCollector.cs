/*
 * A data collector that also exposes the struct objects it holds, covariant in their type.
 */
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections
{
    public interface IAppDataCollector<out T> : IDataCollector where T:struct
    {
        IEnumerable<T> Objects { get; }
    }
}
