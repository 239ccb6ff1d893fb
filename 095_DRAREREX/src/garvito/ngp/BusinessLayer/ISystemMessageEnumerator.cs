using System;
using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Reads a query's system messages portion by portion; a null or empty portion ends it.
    /// </summary>
    public interface ISystemMessageEnumerator : IDisposable
    {
        IEnumerable<ISystemMessage> GetNextPortion();
    }
}
