/*
 * Supplies scheduler tasks from the repository. GetNextTasks takes the active tasks and finds the
 * earliest computed start time among them. It wraps in a ScheduleTask each task with exactly that
 * start, but only when that time is not later than Clock.Now; otherwise it returns an empty list.
 * GetTask wraps a single stored task. Dispose only sets a flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.DbUtility;
using DRAREREX.Reporting.WebUI.ReportViewer.Scheduling;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.DbUtility.Entities;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    public class TaskProvider : ITaskProvider
    {
        private readonly IReportRepository _reportProvider;

        public TaskProvider(IReportRepository reportProvider)
        {
            _reportProvider = Guard.ArgumentNotNull(reportProvider, "reportProvider");
        }

        #region ITaskProvider Members
        public IEnumerable<ITask> GetNextTasks()
        {
            IEnumerable<Task> tasks = _reportProvider.GetActiveTasks();
            // Returning early also keeps Min from throwing on an empty sequence.
            if (!tasks.Any()) return new ITask[0];

            DateTime now = Clock.Now;

            DateTime minimumDateTime = tasks.Min(c => Task.Helper.StartDateTime(c));
        
            // Example: starts at 10:00, 10:00 and 11:00 with now 10:05 give two tasks; with now
            // 09:59 none are returned, although tasks exist.
            List<ITask> result = tasks.Where(c => Task.Helper.StartDateTime(c) == minimumDateTime && minimumDateTime <= now)
                .Select(c => new ScheduleTask(c.TaskId, Task.Helper.StartDateTime(c), _reportProvider)).Cast<ITask>().ToList();
            Log.Debug("TaskProvider GetNextTasks() now: " + now.ToString() + " minDateTime = " + minimumDateTime.ToString() + " tasks count = " + result.Count, new object[] {});

            return result.ToList();
        }

        public ITask GetTask(int id)
        {
            Task task = _reportProvider.GetTask(id);
            if (task == null) return null;
            // The wrapper's start time is the current moment, not the task's scheduled start.
            return new ScheduleTask(task.TaskId, Clock.Now, _reportProvider);
        }
        #endregion

        #region IDisposable Members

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
                _disposed = true;
            }
        }
        #endregion

    }
}
