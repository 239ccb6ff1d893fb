/*
 * Runs notification jobs on one shared pool with one thread per processor. The pool is built with
 * the first job and drops itself once no live jobs remain. All state sits behind g_monitor, which
 * every job also receives, so adding, scanning and running jobs happen under that one lock.
 * Threads sleep in Monitor.Wait when no job has work, and a Pulse from AddJob or from a finished
 * step wakes them.
 */
using System.Collections.Generic;
using System.Threading;


namespace CommonNotification
{
    internal class NotificationWorker
    {
        private static object g_monitor = new object();
        private static NotificationWorkerImpl g_impl = null;

        private class NotificationWorkerImpl
        {
            private object _mon;
            private LinkedList<INotificationJobImpl> _jobs;
            /// <summary>
            /// Counts live jobs, including those taken out of _jobs while they run, so it stays
            /// above zero during work.
            /// </summary>
            private int _jobsCount;
            private List<Thread> _workerThreads;

            public NotificationWorkerImpl(object mon)
            {
                _mon = mon;
                _jobs = new LinkedList<INotificationJobImpl>();
                _jobsCount = 0;
                _workerThreads = new List<Thread>();
                for(int i=0; i<System.Environment.ProcessorCount; ++i)
                {
                    Thread th = new Thread(workProc);
                    th.Name = string.Format("NotificationWorker#{0}", i);
                    _workerThreads.Add(th);
                }
            }

            public void StartThreads()
            {
                foreach (Thread th in _workerThreads)
                {
                    th.Start();
                }
            }

            /// <summary>
            /// The caller must hold _mon, because Pulse requires the lock; createJob enters it
            /// first.
            /// </summary>
            public void AddJob(INotificationJobImpl job)
            {
                _jobs.AddLast(job);
                _jobsCount++;
                System.Threading.Monitor.Pulse(_mon);
            }

            private void workProc()
            {
                object mon;
                System.Threading.Monitor.Enter(mon = _mon);
                try
                {
                    while (_jobsCount > 0)
                    {
                        if (!workStep()) System.Threading.Monitor.Wait(_mon);
                    }
                    // Once no jobs remain, PulseAll wakes the sleeping threads so they see the
                    // zero count and exit. Clearing g_impl lets the next createJob build a fresh
                    // pool.
                    System.Threading.Monitor.PulseAll(_mon);
                    if (NotificationWorker.g_impl == this) NotificationWorker.g_impl = null;
                }
                finally
                {
                    System.Threading.Monitor.Exit(mon);
                }
            }

            /// <summary>
            /// Drops shut-down jobs and takes out the ones with pending work. It returns false only
            /// when live jobs exist but none has work, which makes the caller wait.
            /// </summary>
            private bool workStep()
            {
                List<INotificationJobImpl> ws = new List<INotificationJobImpl>();
                bool hasWork = false;

                LinkedListNode<INotificationJobImpl> it = _jobs.First;
                while (it != null)
                {
                    LinkedListNode<INotificationJobImpl> next = it.Next;
                    if (it.Value.IsShutdown())
                    {
                        --_jobsCount;
                        _jobs.Remove(it);
                    }
                    else
                    {
                        if (it.Value.HasWork())
                        {
                            ws.Add(it.Value);
                            _jobs.Remove(it);
                            hasWork = true;
                        }
                    }
                    it = next;
                }

                if (_jobsCount == 0) return true;
                if (!hasWork) return false;


                foreach (INotificationJobImpl job in ws)
                {
                    // PerformWork runs with this thread holding the monitor. The job then goes
                    // back on the list, and one waiting thread is pulsed to rescan.
                    job.PerformWork();
                    _jobs.AddLast(job);
                    System.Threading.Monitor.Pulse(_mon);
                }

                return true;
            }

            private void joinThreads()
            {
                foreach (Thread th in _workerThreads)
                {
                    th.Join();
                }
            }
        }

        

        internal static INotificationJob CreateJob(ProcessEventsDelegate process)
        {
            // Jobs given only a process delegate get zero reacquire attempts.
            return createJob(null, process, 0);
        }

        internal static INotificationJob CreateJob(AcquireProcessEventsDelegateDelegate acquire, int reacquireAttempts)
        {
            return createJob(acquire, null, reacquireAttempts);
        }

        private static INotificationJobImpl createJob(AcquireProcessEventsDelegateDelegate acquire, ProcessEventsDelegate process, int reacquireAttempts)
        {
            object mon;
            System.Threading.Monitor.Enter(mon = g_monitor);
            try
            {
                NotificationJob job = new NotificationJob(g_monitor, acquire, process, reacquireAttempts);

                // The first job is added before the threads start, so they see a count of one and
                // don't exit at once.
                if (g_impl == null)
                {
                    g_impl = new NotificationWorkerImpl(g_monitor);
                    g_impl.AddJob(job);
                    g_impl.StartThreads();
                }
                else
                {
                    g_impl.AddJob(job);
                }

                return job;
            }
            finally
            {
                System.Threading.Monitor.Exit(mon);
            }

        }
    }
}
