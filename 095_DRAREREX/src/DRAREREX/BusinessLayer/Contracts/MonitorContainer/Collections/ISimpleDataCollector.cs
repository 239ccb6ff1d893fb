/*
 * Updates a single struct value from a raw native buffer and its length.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections
{
    public interface ISimpleDataCollector<out T> where T:struct
    {
        void Update(IntPtr buf, int len);
        T Object { get; }
    }
}
