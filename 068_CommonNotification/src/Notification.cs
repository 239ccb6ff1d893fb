/*
 * Delivers queued event batches to remote sinks on a shared pool of background threads. Each
 * NotificationJob holds a queue of batches and a delivery delegate obtained lazily from an acquire
 * callback. While acquiring keeps failing, the job waits on a timer and reports no work.
 * NotificationWorkerFactory creates jobs and hands them to its single NotificationWorkerImpl. That
 * worker's threads rotate jobs through a queue, run one batch per turn, and sleep on a manual
 * reset event that new jobs and job state changes set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;    
using System.Threading;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Services;

using omg.org.CORBA;
using garvito.ngp.Common.Logging;
using garvito.ru.Notification;

using CORBA = omg.org.CORBA;

namespace CommonNotification
{
    internal class NotificationJob : INotificationJobImpl
    {
        const int THROTTLE_MS_MIN = 500;
        const int THROTTLE_MS_MAX = 10000;
        /// <summary>
        /// When the queue holds more than this many batches (64*1024-768 = 64768), Enqueue drops
        /// the oldest before adding.
        /// </summary>
        const int EVENT_QUEUE_SIZE_LIMIT = 64*1024-768;


        public event EventHandler StateChanged;

        readonly object _locker;
        readonly ConcurrentQueue<garvito.ru.Notification._Event[]> _queue;
        readonly AcquireProcessEventsDelegateDelegate _acquireAction;

        bool _shutdown;
        int _reacquireAttempts;
        ProcessEventsDelegate _process;
        /// <summary>
        /// Volatile because the timer callback thread writes it while worker threads read it
        /// through HasWork.
        /// </summary>
        private volatile bool _waitToAcquire;
        private Timer _waitToAcquireTimer;

        public bool IsShutdown
        {
            get
            {
                lock (this._locker)
                {
                    return this._shutdown;
                }
            }
        }

        /// <summary>
        /// False while the reacquire wait runs, so workers do not spin on a job whose delegate
        /// cannot be obtained.
        /// </summary>
        public bool HasWork
        {
            get
            {
                return this._queue.Count > 0 && !this._waitToAcquire;
            }
        }

        public NotificationJob(AcquireProcessEventsDelegateDelegate acquireAction, IEnumerable<garvito.ru.Notification._Event[]> events)
        {
            _locker = new object();
            _acquireAction = acquireAction;
            // A null list starts an empty queue; otherwise the given batches are queued in order.
            _queue = events == null ? new ConcurrentQueue<garvito.ru.Notification._Event[]>() : new ConcurrentQueue<garvito.ru.Notification._Event[]>(events);

            // The first acquire attempt runs on the constructing thread.
            acquireIfNeeded();
        }

        public void Shutdown()
        {
            ShutdownAndGetQueue();
        }

        /// <summary>
        /// Returns the live queue, not a copy, holding the undelivered batches. StateChanged wakes
        /// the workers so they can remove the job.
        /// </summary>
        public ConcurrentQueue<garvito.ru.Notification._Event[]> ShutdownAndGetQueue()
        {
            Log.Info("Shutdown notification job, unprocessed queue: {0}", this._queue.Count);
            if(_waitToAcquireTimer != null)
            {
                _waitToAcquireTimer.Dispose();
            }

            lock (_locker)
            {
                _shutdown = true;
            }

            onStateChanged();

            return this._queue;
        }

        public void Enqueue(garvito.ru.Notification._Event[] events)
        {
            // An empty batch is queued too: it is the supplier's keep-alive, which the sink's watchdog waits for.
            lock (_locker)
            {
                // Drops oldest batches until the count is at the limit, so after adding the queue
                // holds at most the limit plus one.
                while (this._queue.Count > EVENT_QUEUE_SIZE_LIMIT)
                {
                    Log.Info("Notification queue overflow");
                    garvito.ru.Notification._Event[] result;
                    this._queue.TryDequeue(out result);
                }

                this._queue.Enqueue(events);
            }

            this.onStateChanged();
        }

        /// <summary>
        /// Delivers only the head batch per call, peeking first so it can stay queued. A CORBA
        /// system exception drops the delegate so the next call reacquires it; TRANSIENT and
        /// OBJECT_NOT_EXIST keep the batch for retry, while other failures discard it.
        /// </summary>
        public void PerformWork()
        {
            if (this.IsShutdown)
            {
                return;
            }

            this.acquireIfNeeded();

            if (this.IsShutdown || this._process==null)
            {
                Log.Debug("IsShutdown<{0}> _processIsNull<{1}>", IsShutdown, _process == null);
                return;
            }

            garvito.ru.Notification._Event[] events;

            if (this._queue.TryPeek(out events))
            {
                bool doDequeue = true;
                try
                {
                    this._process.Invoke(events);
                }
                catch (AbstractCORBASystemException ex)
                {
                    this._process = null;
                    if (ex is TRANSIENT || ex is OBJECT_NOT_EXIST )
                    {
                        doDequeue = false;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "Exception occured when process events in job");
                }

                if (doDequeue)
                {
                    this._queue.TryDequeue(out events);
                }
            }
        }

        private void acquireIfNeeded()
        {
            if (this._process != null)
            {
                return;
            }

            try
            {
                this._process = this._acquireAction();
            }
            catch (Exception e)
            {
                Log.Error(e, "Can't acquire process event delegate for job. Attempt is: {0}. HashCode is: {1}", this._reacquireAttempts, this.GetHashCode());
            }

            if (this._process == null)
            {
                this._reacquireAttempts += 1;
                this._waitToAcquire = true;
                // The wait grows by 500 ms per failed attempt, within 500 to 10000: attempt 1
                // gives 500, attempt 3 gives 1500, and attempt 20 or more gives 10000.
                var waitTime = Math.Max(THROTTLE_MS_MIN, Math.Min(THROTTLE_MS_MAX, this._reacquireAttempts * THROTTLE_MS_MIN));
                this.updateTimer(waitTime);
            }
        }

        /// <summary>
        /// Uses a one-shot timer (period -1) that is rescheduled with Change on later failures.
        /// When it fires, it clears the wait flag and raises StateChanged so a sleeping worker
        /// looks at the job again.
        /// </summary>
        private void updateTimer(int waitTime)
        {
            if (_waitToAcquireTimer == null)
            {
                _waitToAcquireTimer = new Timer(state =>
                {
                    _waitToAcquire = false;
                    onStateChanged();
                },null,waitTime,-1);
            }
            else
            {
                _waitToAcquireTimer.Change(waitTime,-1);
            }
        }

        private void onStateChanged()
        {
            garvito.ngp.Common.EventCallHelper.Call(StateChanged, this, EventArgs.Empty);
        }
    }

    internal static class NotificationWorkerFactory
    {
        /// <summary>
        /// One worker shared by every job that this factory creates.
        /// </summary>
        private static readonly NotificationWorkerImpl _workerImpl;

        static NotificationWorkerFactory()
        {
            _workerImpl = new NotificationWorkerImpl();
        }

        internal static INotificationJob CreateJob(IEnumerable<garvito.ru.Notification._Event[]> events, AcquireProcessEventsDelegateDelegate acquire)
        {
            return createJob(events, acquire);
        }

        private static INotificationJobImpl createJob(IEnumerable<garvito.ru.Notification._Event[]> events, AcquireProcessEventsDelegateDelegate acquire)
        {
            INotificationJobImpl job = new NotificationJob(acquire, events);
            _workerImpl.AddJob(job);
            return job;
        }
    }
    internal class NotificationWorkerImpl
    {
        private readonly object _threadsCountLocker;
        private readonly ManualResetEvent _syncEvent;
        private readonly ConcurrentQueue<INotificationJobImpl> _jobs;

        private int _threadCount;

        public NotificationWorkerImpl()
        {
            this._threadsCountLocker = new object();
            this._syncEvent = new ManualResetEvent(false);
            this._jobs = new ConcurrentQueue<INotificationJobImpl>();
        }
		
		public void AddJob(INotificationJobImpl job)
        {
            job.StateChanged+= job_StateChanged;            
            this._jobs.Enqueue(job);
            this.createThreadsIfNeeded();
            this._syncEvent.Set();
        }
        
        private void job_StateChanged(object sender, EventArgs e)
        {
            this._syncEvent.Set();
        }

        private void createThreadsIfNeeded()
        {
            // Uses at most one thread per job, capped at twice the processor count below 12
            // processors and at the processor count otherwise. Example: 4 cores and 3 jobs give 3
            // threads, and 4 cores and 20 jobs give 8.
            int neededThreadsCount = Math.Min(this._jobs.Count, Environment.ProcessorCount < 12 ? Environment.ProcessorCount*2 : Environment.ProcessorCount);

            lock (this._threadsCountLocker)
            {
                while (this._threadCount < neededThreadsCount)
                {
                    string threadName = string.Format("NotificationWorker#{0}", this._threadCount);
                    Thread thread = new Thread(jobWorker)
                    {
                        Name = threadName,
                        IsBackground =  true
                    };
                    thread.Start();
                    this._threadCount += 1;
                }
            }
        }

        /// <summary>
        /// Loops while any job is queued: it takes one job turn and blocks on the event when no
        /// live job has work. The thread exits once the queue is empty.
        /// </summary>
        private void jobWorker()
        {
            Log.Info("Thread <{0}> started", Thread.CurrentThread.Name);
            do
            {
                this.performJob();
                
                if (!this._jobs.Any(job => !job.IsShutdown && job.HasWork))
                {
                    this._syncEvent.WaitOne();
                }
            } while (this._jobs.Any());
            lock (this._threadsCountLocker)
            {
                this._threadCount--;
            }
            // A job added before the decrement above may have found this thread still counted.
            this.createThreadsIfNeeded();
            Log.Info("Thread <{0}> finished", Thread.CurrentThread.Name);
        }

        /// <summary>
        /// Takes the next job. A shut-down job is unsubscribed and not re-queued, which is how jobs
        /// leave the pool. Any other job runs one batch if it has work and goes back to the tail,
        /// so jobs take turns. The event is reset only when this job has nothing left; jobWorker
        /// checks the other jobs before sleeping.
        /// </summary>
        private void performJob()
        {
            try
            {
                INotificationJobImpl job;
                if (!this._jobs.TryDequeue(out job))
                {
                    // Setting the event wakes sleeping threads so they also see the empty queue
                    // and exit.
                    this._syncEvent.Set();
                    return;
                }

                if (job.IsShutdown)
                {
                    this._syncEvent.Set();
                    job.StateChanged -= job_StateChanged;
                    return;
                }

                if (job.HasWork)
                {
                    job.PerformWork();
                }

                if (!job.HasWork)
                {
                    this._syncEvent.Reset();
                }

                this._jobs.Enqueue(job);
            }
            catch (Exception e)
            {
                Log.Error(e, "Error occured while perform notification job");
            }
        }
    }
}
