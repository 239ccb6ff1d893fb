/*
 * Creates one adapter asynchronously from any number of archive action requests, and stops an
 * adapter's work.
 */
using System.Threading.Tasks;
using DRAREREX.System.Video.Contracts.Export;

namespace DRAREREX.System.Video.Contracts.Model.Export
{
    public interface IArchiveActionProcessor
    {
        Task<IArchiveActionProcessAdapter> CreateAdapterAsync(params IArchiveActionRequest[] requests);

        void StopAdapterWork(IArchiveActionProcessAdapter adapter);
    }
}
