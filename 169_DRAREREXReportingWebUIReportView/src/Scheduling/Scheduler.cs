/*
 * Polls a task provider and runs due batches of tasks on the thread pool. A timer ticks every 30
 * seconds, starting immediately. Each tick refills the queue from the provider, but only when no
 * task is still running. It then moves every queued task into the active list, stamps its start
 * and starts it. When the last active task finishes, the queue is refilled at once, and that batch
 * starts on the next tick. Both lists are guarded by the lock on _tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DRAREREX.Logging;
using DRAREREX.Reporting.WebUI.ReportViewer.Scheduling;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling
{
    public class Scheduler : IDisposable
    {
        private readonly ITaskProvider _taskProvider;
        private readonly System.Threading.Timer _timer;
        private readonly List<ITask> _tasks = new List<ITask>();
        private readonly List<ITask> _activeTasks = new List<ITask>();

        public Scheduler(ITaskProvider taskProvider)
        {
            Guard.ArgumentNotNull(taskProvider, "taskProvider");
            _taskProvider = taskProvider;
            // A due time of 0 makes the first tick fire immediately, and later ticks follow every
            // 30000 ms.
            _timer = new System.Threading.Timer(x => timerOccurred(), null, 0, Convert.ToInt32(TimeSpan.FromSeconds(30).TotalMilliseconds));
        }

        private void timerOccurred()
        {
            Log.Debug("timerOccured");
            // The refill runs before the lock here; updateTasksQueue takes the same lock itself
            // and returns without refilling while tasks are still active.
            updateTasksQueue();

            lock (_tasks)
            {
                foreach (var task in _tasks)
                {
                    _activeTasks.Add(task);
                    // The start is recorded before the task is queued, so the record shows the run
                    // even if the work item is delayed.
                    task.UpdateTaskStart();
                    // The task is passed as the work item's state, so each work item gets its own
                    // task.
                    ThreadPool.QueueUserWorkItem(state => performTask((ITask) state), task);
                }

                // Clearing the queue ensures each queued task is started only once.
                _tasks.Clear();
            }
        }

        private void performTask(ITask task)
        {
            Log.Debug("performTask " + task.ID);
            try
            {
                task.Start();
            }
            catch (Exception e)
            {
                // The exception is swallowed so the removal below always runs; a task left in the
                // active list would block every later refill.
                Log.Error(e, "The task threw exception.");
            }

            Log.Debug("performTask " + task.ID + "complete");

            bool needUpdate;

            lock (_tasks)
            {
                _activeTasks.Remove(task);
                // The count is read inside the lock, but the refill happens outside it;
                // updateTasksQueue checks the count again under the lock.
                needUpdate = _activeTasks.Count == 0;
            }

            if (needUpdate)
            {
                Log.Info("Scheduler: All active tasks performed.");
                updateTasksQueue();
            }
        }

        private void updateTasksQueue()
        {
            Log.Debug("Scheduler updateTasksQueue start");
            try
            {
                lock (_tasks)
                {
                    // No refill happens while any task is running, so batches never overlap.
                    if (_activeTasks.Count != 0)
                        return;

                    // ToList evaluates the provider's query once, inside the lock, so logging and
                    // queueing use the same snapshot.
                    var nextTasks = _taskProvider.GetNextTasks().ToList();
                    Log.Debug("Scheduler updateTasksQueue Added tasks: " + string.Join(",", nextTasks.Select(t => t.ID.ToString()).ToArray()));
                    if (nextTasks != null)
                        _tasks.AddRange(nextTasks);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "updateTasksQueue - failed.");
            }
        }

        private bool _disposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only the timer is disposed; tasks already on the thread pool keep running to
                    // completion.
                    _timer.Dispose();
                }
                _disposed = true;
            }

        }
    }
}
