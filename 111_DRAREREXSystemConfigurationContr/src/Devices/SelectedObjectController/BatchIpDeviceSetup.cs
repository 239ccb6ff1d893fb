/*
 * Collects camera property commands into batches and applies each batch as one configuration
 * transaction, then reports success or failure to every command in it. The queue subject and its
 * Rx pipeline are created lazily on the first OnNext. Batches run strictly one after another.
 * Dispose tears the pipeline down, and does nothing if nothing was ever queued.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using global::System.Reactive.Subjects;
    using global::System.Reactive.Threading.Tasks;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices;

    using DynamicData;

    public class BatchIpDeviceSetup : IDisposable
    {
        private readonly IRootContainer _root;
        /// <summary>
        /// Lazy defers building the pipeline and _cleanup until the first command arrives.
        /// </summary>
        private readonly Lazy<Subject<InstallerCameraPropertiesCommand>> _queue;

        private CompositeDisposable _cleanup;

        public BatchIpDeviceSetup(IRootContainer root)
        {
            _root = root;
            _queue = new Lazy<Subject<InstallerCameraPropertiesCommand>>(this.createQueue);
        }

        private Subject<InstallerCameraPropertiesCommand> createQueue()
        {
            var subject = new Subject<InstallerCameraPropertiesCommand>();
            // A batch closes after 100 ms or 100 commands, whichever comes first, so 250 commands
            // queued together arrive as batches of 100, 100 and 50. Empty time windows are
            // dropped. FromAsync plus Concat starts the next batch only after the previous one
            // completes.
            var cleanup = subject.Buffer(TimeSpan.FromMilliseconds(100), 100)
                .Where(commands => commands.Count > 0)
                .Select(commands => Observable.FromAsync(() => this.processCommandsAsync(commands)))
                .Concat()
                .Subscribe();
            // The subscription is disposed before the subject. After Dispose, a further OnNext
            // reaches a disposed Subject, which Rx rejects with ObjectDisposedException.
            _cleanup = new CompositeDisposable(cleanup, subject);
            return subject;
        }

        private async Task processCommandsAsync(IList<InstallerCameraPropertiesCommand> commands)
        {
            // All commands in the batch share one change scope, and it is committed only if every
            // Execute succeeds.
            using (this._root.ConfigurationService.BeginChanges(false))
            {
                try
                {
                    await Task.WhenAll(commands.Select(c => c.Execute())).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    DRAREREX.Framework.BaseUtils.Logging.Log.Error(e);
                    // One failing command fails the whole batch, and nothing is committed.
                    commands.ForEach(command => command.SetResult(false));
                    return;
                }

                try
                {
                    await this._root.ConfigurationService.CommitChanges();
                }
                catch (Exception e)
                {
                    DRAREREX.Framework.BaseUtils.Logging.Log.Error(e);
                    commands.ForEach(command => command.SetResult(false));
                    return;
                }
            }
            // Success is reported only after the change scope has been disposed.
            commands.ForEach(command => command.SetResult(true));
        }

        public void OnNext(InstallerCameraPropertiesCommand command)
        {
            _queue.Value.OnNext(command);
        }

        public void Dispose()
        {
            _cleanup?.Dispose();
        }
    }
}
