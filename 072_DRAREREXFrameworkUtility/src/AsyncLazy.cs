using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// A task started by the first await and shared by every later await, until Reset: then the
    /// next await starts it again.
    /// </summary>
    public class AsyncLazy
    {
        private readonly Func<Task> _taskFactory;
        private Lazy<Task> _task;

        public AsyncLazy(Func<Task> taskFactory)
        {
            _taskFactory = taskFactory;
            _task = new Lazy<Task>(_taskFactory);
        }

        public AsyncLazy(Func<CancellationToken, Task> taskFactory, CancellationToken token)
            : this(() => taskFactory(token))
        {
        }

        /// <summary>
        /// Whether the task was started since it was made or last reset.
        /// </summary>
        public bool IsValueCreated => _task.IsValueCreated;

        public void Reset()
        {
            _task = new Lazy<Task>(_taskFactory);
        }

        public TaskAwaiter GetAwaiter()
        {
            return _task.Value.GetAwaiter();
        }

        public ConfiguredTaskAwaitable ConfigureAwaitFalse()
        {
            return _task.Value.ConfigureAwait(false);
        }
    }
}
