/*
 * Waits on a thread-pool thread for a set date and time and raises Occurred once Clock.Now reaches
 * it. Setting Enabled to true starts the worker and blocks until the worker is running; setting it
 * to false signals a stop and blocks until the worker has finished. After firing, the worker exits
 * on its own, so Enabled turns false and must be set again to rearm.
 */
using System;
using System.Threading;

using DRAREREX.Reporting.Utility;
using DRAREREX.Logging;


namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling
{
    public class Timer : ITimer
    {
        private bool _disposed;

        /// <summary>
        /// _stop asks the worker to quit, and _started is set while a worker runs and backs
        /// Enabled. _stopped is set whenever no worker runs, which is why it starts signaled.
        /// </summary>
        private AutoResetEvent _stop = new AutoResetEvent(false);
        private ManualResetEvent _started = new ManualResetEvent(false);
        private ManualResetEvent _stopped = new ManualResetEvent(true);

        private DateTime _dateTime = DateTime.MaxValue;
        private object _argsCriticalSection = new object();

        private void threadProc(object stateInfo)
        {
            // Copied only for the final log line. The loop rereads _dateTime on each poll, so a
            // new DateTime takes effect while the timer is running.
            DateTime expectedDateTime = _dateTime;
            Log.Info("Timer {0}: started waiting ...", _dateTime);

            _stopped.Reset();
            _started.Set();
            bool hasOccurred;
            // Polls every 50 ms, so Occurred can be raised up to that much after the target time.
            while (!_stop.WaitOne(50/*ms*/, false))
            {

                lock (_argsCriticalSection)
                {
                    hasOccurred = Clock.Now >= _dateTime;
                }

                if (hasOccurred)
                {
                    Log.Info("Timer {0}: expected date and time occurred at {1}.", _dateTime, Clock.Now);
                    // Handlers run on this worker thread while _started is still set and _stopped
                    // is not, so Enabled still reads true inside them.
                    onOccurred(Clock.Now);
                    break;
                }
            }

            _started.Reset();
            _stopped.Set();  
            Log.Info("Timer {0}: stopped waiting ...", expectedDateTime);
        }

        public event EventHandler<OccurredEventArgs> Occurred;

        public bool Enabled
        {
            get
            {
                return _started.WaitOne(0, false);
            }
            set
            {
                if (Enabled != value && !_disposed)
                {
                    if (value == false)
                    {
                        _stop.Set();
                        _stopped.WaitOne();
                    }
                    else
                    {
                        _stop.Reset();
                        ThreadPool.QueueUserWorkItem(threadProc);
                        _started.WaitOne();
                    }
                }
            }
        }

        public DateTime DateTime
        {
            get
            {
                return _dateTime;
            }
            set
            {
                lock (_argsCriticalSection)//For safety
                {
                    _dateTime = value;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Enabled = false;
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Raises the <see cref="Occurred"/> event.
        /// </summary>
        /// <param name="signalTime"></param>
        private void onOccurred(DateTime signalTime)
        {
            EventHandler<OccurredEventArgs> args = Occurred;
            if (args != null)
                args(this, new OccurredEventArgs(signalTime));
        }
    }
}
