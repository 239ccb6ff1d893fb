using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// Reads the events of a history request page by page; disposing it ends the reading.
    /// </summary>
    public interface IPagingSupportSystemEventsHistory<out TSystemEvent> : IAsyncEnumerator<TSystemEvent>
    {
    }
}
