/*
 * Declares a disposable export panel controller. It takes export requests asynchronously with an
 * allInOne flag, exposes the current requests, and can cancel all exports.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IExportPanelController : IDisposable
    {
        IEnumerable<IExportToFileRequest> Requests { get; }
        Task AddRequestAsync(IEnumerable<IExportToFileRequest> requests, bool allInOne);
        void CancelAllExports();
    }
}
