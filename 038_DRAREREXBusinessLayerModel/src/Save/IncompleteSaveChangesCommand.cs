/*
 * Waits until no configuration storage of the business-layer provider reports incomplete deferred
 * save changes, then raises Completed. Apart from the two status properties, the only state it
 * keeps is a disposal flag.
 */
namespace DRAREREX.BusinessLayer.Model.Save
{
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Save;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Contracts;
    using global::System;
    using global::System.Linq;
    using global::System.Reactive.Disposables;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    /// <summary>
    /// Implements save-command, waiting until deferred save changes of <see cref="IBusinessLayerProvider.ConfigurationStorages"/> are completed.
    /// </summary>
    public class IncompleteSaveChangesCommand : ISaveCommand
    {
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly BooleanDisposable _cleanup;

        public IncompleteSaveChangesCommand(IBusinessLayerProvider businessLayerProvider)
        {
            _businessLayerProvider = businessLayerProvider;
            _cleanup = new BooleanDisposable();
        }

        /// <summary>
        /// Checks every storage, and between checks waits on the token's wait handle for up to 100
        /// ms, so a cancel ends the wait at once. A cancelled run leaves the loop without raising
        /// Completed. If nothing is pending on the first check, Completed is raised at once.
        /// </summary>
        public async Task ExecuteAsync(CancellationToken token = default)
        {
            do
            {
                if (!_businessLayerProvider.ConfigurationStorages.Any(storage => storage.AnyIncompleteDeferredSaveChanges()))
                {
                    onSaveProcessCompleted();
                    return;
                }

                token.WaitHandle.WaitOne(100);
            }
            while (!token.IsCancellationRequested);
        }

        public bool IsEmpty { get; private set; }

        public bool ErrorOccurred { get; private set; }

        public event EventHandler<SaveProcessCompletedEventArgs> Completed;

        private void onSaveProcessCompleted()
        {
            CallHelper.Call(Completed, this, new SaveProcessCompletedEventArgs(!ErrorOccurred));
        }

        /// <summary>
        /// Disposing only sets this flag. ExecuteAsync never reads it, so disposal does not stop a
        /// poll that is already running.
        /// </summary>
        public bool IsDisposed => _cleanup.IsDisposed;

        public void Dispose()
        {
            _cleanup.Dispose();
        }
    }
}
