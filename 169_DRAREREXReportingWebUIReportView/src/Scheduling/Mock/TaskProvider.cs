/*
 * An in-memory task provider for scheduler tests. It exposes its task list directly, raises
 * Changed whenever that list is modified, and reports the next tasks as every task that shares the
 * earliest StartDateTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling.Mock
{
    public class TaskProvider : ITaskProvider
    {
        public TaskProvider()
        {
            _tasks = new TaskCollection(() => onChanged());
        }

        public IList<ITask> Tasks
        {
            get { return _tasks; }
        }

        public event EventHandler Changed;

        public IEnumerable<ITask> GetNextTasks()
        {
            // The query is deferred and recomputes the minimum for each element as it is
            // enumerated; tasks at 10:00, 10:00 and 11:00 give the two 10:00 tasks, and an empty
            // list gives an empty result without calling Min.
            var nextTasks = from t in _tasks
                        select new {t, minimumDateTime = (from t1 in _tasks select t1.StartDateTime).Min()} into c
                        where c.t.StartDateTime == c.minimumDateTime
                        select c.t;

            return nextTasks;
        }

        public ITask GetTask(int id)
        {
            var tasks = from t in _tasks where t.ID == id select t;
            // Returns null when no task has the ID.
            return tasks.FirstOrDefault();
        }

        private void onChanged()
        {
            // Copying the handler first keeps a concurrent unsubscribe from leaving a null to
            // invoke.
            var handler = Changed;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private TaskCollection _tasks;
    }
}
