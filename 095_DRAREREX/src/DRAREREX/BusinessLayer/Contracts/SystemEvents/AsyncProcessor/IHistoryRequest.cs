using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// A queued history read: processed under a shared semaphore that bounds the reads running at once, or cancelled.
    /// </summary>
    public interface IHistoryRequest
    {
        CancellationToken CancellationToken { get; set; }

        Task ProcessAsync(SemaphoreSlim semaphore);

        void Cancel();
    }
}
