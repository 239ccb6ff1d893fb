namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Runs queued tasks on the thread pool, at most the given number at once; the rest wait in
    /// order of queueing.
    /// </summary>
    public class ConcurrentTaskScheduler : TaskScheduler
    {
        private readonly LinkedList<Task> _tasks = new LinkedList<Task>();
        private readonly int _concurrency;
        private int _running;

        public ConcurrentTaskScheduler(int concurrency)
        {
            if (concurrency < 1)
                throw new ArgumentOutOfRangeException(nameof(concurrency));
            _concurrency = concurrency;
        }

        public override int MaximumConcurrencyLevel => _concurrency;

        protected override void QueueTask(Task task)
        {
            lock (_tasks)
            {
                _tasks.AddLast(task);
                if (_running >= _concurrency)
                    return;
                ++_running;
            }

            ThreadPool.UnsafeQueueUserWorkItem(_ => runQueued(), null);
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            if (taskWasPreviouslyQueued && !TryDequeue(task))
                return false;
            return TryExecuteTask(task);
        }

        protected override bool TryDequeue(Task task)
        {
            lock (_tasks)
                return _tasks.Remove(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (_tasks)
                return _tasks.ToArray();
        }

        private void runQueued()
        {
            while (true)
            {
                Task task;
                lock (_tasks)
                {
                    if (_tasks.Count == 0)
                    {
                        --_running;
                        return;
                    }

                    task = _tasks.First.Value;
                    _tasks.RemoveFirst();
                }

                TryExecuteTask(task);
            }
        }
    }
}
