/*
 * Declares a disposable panel controller that takes one replication request per asynchronous call.
 */
using System;
using System.Threading.Tasks;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IReplicationPanelController : IDisposable
    {
        Task AddRequestAsync(IReplicationRequest request);
    }
}
