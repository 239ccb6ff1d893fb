/*
 * A fake periodic task for scheduler tests. Its next start is always the last start plus the
 * interval. Start logs a trace line, moves the last start to the latest interval boundary counted
 * from the begin time that is not after now, and then invokes the optional completion callback.
 */
using System;
using System.Diagnostics;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling.Mock
{
    public class Task : ITask
    {
        public delegate void TaskCompleted(Task sender);

        public Task(int id, DateTime beginDateTime, TimeSpan timeInterval, TaskCompleted taskCompleted)
        {
            ID = id;
            _taskCompleted = taskCompleted;
            _beginDateTime = beginDateTime;
            _timeInterval = timeInterval;
            // The last start begins one interval before beginDateTime, so the first StartDateTime
            // equals beginDateTime.
            _lastStartDateTime = beginDateTime - timeInterval;
        }

        public Task(int id, DateTime beginDateTime, TimeSpan timeInterval) : this(id, beginDateTime, timeInterval, null)
        {
        }

        public int ID { get; private set; }

        public DateTime StartDateTime
        {
            get { return _lastStartDateTime + _timeInterval; }
        }

        public void Start()
        {
            var currentDateTime = DateTime.Now;
            Trace.WriteLine(string.Format("Task.{0:00} started at {1}", ID, currentDateTime));

            // Перемещение дат очередного запуска задачи (_lastStartDateTime и StartDateTime) в будущее от настоящего момента:
            TimeSpan cycleInterval = currentDateTime - _beginDateTime;
            // The tick remainder rounds down to a whole interval: begin 10:00, interval 15 min,
            // now 10:37 gives 37 min minus 7 min, so the last start becomes 10:30 and
            // StartDateTime 10:45.
            _lastStartDateTime = _beginDateTime + new TimeSpan(cycleInterval.Ticks - cycleInterval.Ticks % _timeInterval.Ticks);

            if (_taskCompleted != null)
                _taskCompleted(this);
        }

        /// <summary>
        /// Nothing is persisted for this task, so this stays empty.
        /// </summary>
        public void UpdateTaskStart()
        {
        }

        public DateTime LastStartDateTime
        {
            get { return _lastStartDateTime; }
        }

        DateTime _beginDateTime;
        TimeSpan _timeInterval;
        DateTime _lastStartDateTime; // LastStartDateTime + _timeInterval = StartDateTime
        TaskCompleted _taskCompleted;
    }
}
