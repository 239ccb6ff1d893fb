using System;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// CallHelper.Continue for a task without a result (133 CounterInfo waits for several requests at once).
    /// </summary>
    public static class TaskContinueExtensions
    {
        /// <summary>
        /// Runs the action once the task has finished successfully: on the user interface thread, or with toUiThread
        /// false on the thread pool.
        /// </summary>
        public static Task Continue(this Task task, Action action, bool toUiThread)
        {
            return task.ContinueWith(_ => action(), CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion,
                toUiThread ? CallHelper.MainTaskScheduler : TaskScheduler.Default).AddTaskExceptionLogging();
        }
    }
}
