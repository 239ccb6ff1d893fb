using System.Collections.Concurrent;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Runs queued commands one after another, in the order they were queued, on its own named
    /// background thread. A queued removable command that a newer command can replace is skipped.
    /// A failing command is passed to OnCommandExecutionError and the next one runs.
    /// </summary>
    public class AsyncCommandProcessor : IDisposable
    {
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<AsyncCommandProcessor>();

        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private readonly Thread _thread;
        private readonly int _stopTimeout;
        private volatile bool _isExecuting;

        public AsyncCommandProcessor()
            : this(nameof(AsyncCommandProcessor))
        {
        }

        public AsyncCommandProcessor(string name)
            : this(name, 0)
        {
        }

        /// <param name="name">Name of the worker thread.</param>
        /// <param name="stopTimeout">Milliseconds Dispose waits for the running command to end; 0 does not wait.</param>
        public AsyncCommandProcessor(string name, int stopTimeout)
        {
            _stopTimeout = stopTimeout;
            _thread = new Thread(processQueue) { Name = name, IsBackground = true };
            _thread.Start();
        }

        protected BlockingCollection<QueueEntry> Queue { get; } = new BlockingCollection<QueueEntry>();

        /// <summary>
        /// The commands still waiting, oldest first.
        /// </summary>
        public IEnumerable<ICommand> QueueCommands => Queue.Select(entry => entry.Command).ToList();

        /// <summary>
        /// True while a command runs or waits.
        /// </summary>
        public bool IsBusy => _isExecuting || Queue.Count > 0;

        public void Enqueue(Action action)
        {
            Enqueue(new SimpleCommand(action));
        }

        /// <summary>
        /// Marks every waiting removable command that the new one replaces as removed, then queues
        /// the new one.
        /// </summary>
        public void Enqueue(ICommand command)
        {
            foreach (var entry in Queue)
            {
                if (entry.Command is IRemovableCommand removable && removable.CanRemove(command))
                    removable.IsRemoved = true;
            }

            Queue.Add(new QueueEntry(command));
        }

        /// <summary>
        /// Yields the commands to run, waiting for new ones; each yielded command runs before the
        /// next one is asked for.
        /// </summary>
        protected virtual IEnumerable<ICommand> TakeCommands(CancellationToken token)
        {
            while (Queue.TryTake(out var entry, Timeout.Infinite, token))
            {
                if (SkipCommand(entry))
                    continue;

                yield return entry.Command;
            }
        }

        protected virtual bool SkipCommand(QueueEntry entry)
        {
            return entry.Command is IRemovableCommand removable && removable.IsRemoved;
        }

        protected virtual Task ExecuteCommand(ICommand command)
        {
            return command.ExecuteAsync(_cancellation.Token);
        }

        protected virtual void OnCommandExecutionError(ICommand command, Exception ex)
        {
            Log.Error(ex, $"[{_thread.Name}]: command {command.GetType().Name} failed");
        }

        private void processQueue()
        {
            try
            {
                foreach (var command in TakeCommands(_cancellation.Token))
                {
                    _isExecuting = true;
                    try
                    {
                        // Awaited on this thread, so commands never overlap.
                        ExecuteCommand(command).GetAwaiter().GetResult();
                    }
                    catch (Exception ex)
                    {
                        OnCommandExecutionError(command, ex);
                    }
                    finally
                    {
                        _isExecuting = false;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Disposed: commands still queued are dropped.
            }
        }

        /// <summary>
        /// Stops the worker; commands still queued do not run.
        /// </summary>
        public void Dispose()
        {
            _cancellation.Cancel();

            if (_stopTimeout > 0)
                _thread.Join(_stopTimeout);
        }

        protected sealed class QueueEntry
        {
            public QueueEntry(ICommand command)
            {
                Command = command;
            }

            public ICommand Command { get; }
        }
    }
}
