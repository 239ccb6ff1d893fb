/*
 * Speeds up scheduling for testing. While enabled, a background thread wakes every interval, reads
 * the earliest task from the provider, and points Clock's time-passage strategy at that task's
 * start time, so time jumps forward to the next run. The manual-reset event serves as both the
 * stop signal and the Enabled state: signaled means stopped. Disabling or disposing stops the
 * thread and restores Clock's default strategy.
 */
using System;
using System.Linq;
using System.Threading;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling.Mock
{
    public class ClockAccelerator : IDisposable
    {
        public ClockAccelerator(ITaskProvider taskProvider, TimeSpan interval)
        {
            Guard.ArgumentNotNull(taskProvider, "taskProvider");

            _taskProvider = taskProvider;
            _interval = interval;

            Enabled = true;
        }

        public bool Enabled
        {
            // WaitOne(0) tests the event without blocking: signaled means stopped, so Enabled is
            // its negation.
            get { return !_stop.WaitOne(0); }
            set
            {
                // Setting the same value again, or any value after disposal, does nothing, so a
                // second thread is never started.
                if (Enabled == value || _disposed)
                    return;

                if (value)
                {
                    _stop.Reset();
                    _thread = new Thread(threadProc);
                    _thread.Name = "ClockAccelerator";
                    _thread.Start();
                }
                else
                {
                    _stop.Set();
                    // Join waits for the loop to notice the signaled event, which ends the wait at
                    // once, before the default clock is restored.
                    _thread.Join();
                    _thread = null;
                    Clock.SetTimePassageStrategy(Clock.DefaultTimePassageStrategy);
                }
            }
        }

        private void threadProc(object stateInfo)
        {
            // The timed wait doubles as the sleep between checks and returns true as soon as the
            // event is set, which ends the loop.
            while (!_stop.WaitOne(Convert.ToInt32(_interval.TotalMilliseconds)))
            {
                var nextTask = _taskProvider.GetNextTasks().FirstOrDefault();

                if (nextTask != null)
                {
                    var nextDateTime = nextTask.StartDateTime;

                    // The clock is only moved forward, and DateTime.MaxValue is skipped so a task
                    // with no real next start does not push time to the end of the calendar.
                    if (nextDateTime != DateTime.MaxValue && nextDateTime > DateTime.Now)
                    {
                        // The lambda captures the loop's local copy, so the clock stays fixed at
                        // that moment until the next change.
                        Clock.SetTimePassageStrategy(() => nextDateTime);
                    }
                }
            }
        }

        private readonly ITaskProvider _taskProvider;
        private readonly TimeSpan _interval;
        private Thread _thread;
        /// <summary>
        /// The event starts signaled, so Enabled reads false until the constructor enables it and
        /// starts the thread.
        /// </summary>
        private ManualResetEvent _stop = new ManualResetEvent(true);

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
                    // Disposing turns the accelerator off, which joins the thread and resets the
                    // clock strategy.
                    Enabled = false;
                }
                _disposed = true;
            }
        }
        private bool _disposed;
    }
}
