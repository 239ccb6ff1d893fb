/*
 * Base for processors that turn archive action requests into running adapters. CreateAdapterAsync
 * hands the requests to the subclass's CreateAdapterAndExecuteAsync. Adapters kept in _adapters
 * are stopped one by one through StopAdapterWork, or all together on Dispose.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.Export;
using DRAREREX.System.Video.Contracts.Export;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace DRAREREX.System.Video.OpenGL.Export
{
    public abstract class ArchiveActionProcessor : IArchiveActionProcessor, IDisposable
    {
        /// <summary>
        /// Protected so subclasses can register adapters; Dispose stops every adapter still listed
        /// here.
        /// </summary>
        protected readonly List<IArchiveActionProcessAdapter> _adapters = new List<IArchiveActionProcessAdapter>();
        private CancellationDisposable _cancellationToken;

        public void Dispose()
        {
            _cancellationToken?.Dispose();
            _cancellationToken = null;

            // ToList takes a copy because StopAdapterWork removes each adapter from _adapters
            // during the walk.
            foreach (var adapter in _adapters.ToList())
                StopAdapterWork(adapter);
        }

        protected abstract Task<IArchiveActionProcessAdapter> CreateAdapterAndExecuteAsync(
            IArchiveActionRequest[] requests);

        public async Task<IArchiveActionProcessAdapter> CreateAdapterAsync(params IArchiveActionRequest[] requests)
        {
            return await CreateAdapterAndExecuteAsync(requests);
        }

        public void StopAdapterWork(IArchiveActionProcessAdapter adapter)
        {
            // List.Remove returns false for an adapter not in the list, and Stop is still called
            // on it.
            _adapters.Remove(adapter);
            adapter.Stop();
        }
    }
}
