using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Raising events, running work on the user interface thread and the application's shared
    /// schedulers. The user interface thread is the one that calls InitializeMainTaskScheduler;
    /// before that call the main schedulers fall back to the thread pool.
    /// </summary>
    public static class CallHelper
    {
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext(typeof(CallHelper));

        private static int _uiThreadId = -1;

        public static SynchronizationContext UiSynchronizationContext { get; private set; }

        public static TaskScheduler MainTaskScheduler { get; private set; } = TaskScheduler.Default;

        public static IScheduler MainScheduler { get; private set; } = Scheduler.Default;

        public static IScheduler DefaultScheduler => Scheduler.Default;

        public static IScheduler BackgroundScheduler => TaskPoolScheduler.Default;

        public static IScheduler EventLoopScheduler { get; } = new EventLoopScheduler(start => new Thread(start) { Name = "EventLoop", IsBackground = true });

        public static IScheduler EventReaderScheduler { get; } = new EventLoopScheduler(start => new Thread(start) { Name = "EventReader", IsBackground = true });

        public static IScheduler MonitorScheduler { get; } = new EventLoopScheduler(start => new Thread(start) { Name = "Monitor", IsBackground = true });

        /// <summary>
        /// Takes the calling thread, which must own a synchronization context (WinForms installs
        /// one with its first control), as the user interface thread.
        /// </summary>
        public static void InitializeMainTaskScheduler()
        {
            var context = SynchronizationContext.Current ?? new System.Windows.Forms.WindowsFormsSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(context);
            UiSynchronizationContext = context;
            _uiThreadId = Thread.CurrentThread.ManagedThreadId;
            MainTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            MainScheduler = new SynchronizationContextScheduler(context);
        }

        /// <summary>
        /// True on any thread but the user interface thread, once that thread is known.
        /// </summary>
        public static bool InvokeRequired => UiSynchronizationContext != null && Thread.CurrentThread.ManagedThreadId != _uiThreadId;

        public static int GetThreadPoolSize()
        {
            ThreadPool.GetMinThreads(out var workerThreads, out _);
            return workerThreads;
        }

        #region Events

        public static void Call(this EventHandler handler, object sender)
        {
            handler?.Invoke(sender, EventArgs.Empty);
        }

        public static void Call(this object sender, EventHandler handler)
        {
            handler?.Invoke(sender, EventArgs.Empty);
        }

        public static void Call(this EventHandler handler, object sender, EventArgs e)
        {
            handler?.Invoke(sender, e);
        }

        public static void Call<TArgs>(this EventHandler<TArgs> handler, object sender, TArgs e)
        {
            handler?.Invoke(sender, e);
        }

        public static void Call<TArgs>(this object sender, EventHandler<TArgs> handler, TArgs e)
        {
            handler?.Invoke(sender, e);
        }

        public static void Call<TData>(this DataEventHandler<TData> handler, object sender, TData data)
        {
            handler?.Invoke(sender, new DataEventArgs<TData>(data));
        }

        public static void Call<TData>(this object sender, DataEventHandler<TData> handler, TData data)
        {
            handler?.Invoke(sender, new DataEventArgs<TData>(data));
        }

        public static void Call<TKey, TValue>(this KeyValueDataEventHandler<TKey, TValue> handler, object sender, TKey key, TValue value)
        {
            handler?.Invoke(sender, new KeyValueDataEventArgs<TKey, TValue>(key, value));
        }

        public static void Call<TKey, TValue>(this object sender, KeyValueDataEventHandler<TKey, TValue> handler, TKey key, TValue value)
        {
            handler?.Invoke(sender, new KeyValueDataEventArgs<TKey, TValue>(key, value));
        }

        public static void Call(this PropertyChangedEventHandler handler, object sender, string propertyName)
        {
            handler?.Invoke(sender, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the event on the thread pool; the raising thread does not wait for the handlers.
        /// </summary>
        public static void AsyncCall(this object sender, EventHandler handler)
        {
            AddTaskExceptionLogging(Task.Run(() => Call(handler, sender)));
        }

        public static void AsyncCall<TData>(this object sender, DataEventHandler<TData> handler, TData data)
        {
            AddTaskExceptionLogging(Task.Run(() => Call(handler, sender, data)));
        }

        /// <summary>
        /// For handlers of any (sender, argument) delegate type.
        /// </summary>
        public static void AsyncCall(object sender, Delegate handler, object argument)
        {
            if (handler != null)
            {
                AddTaskExceptionLogging(Task.Run(() => handler.DynamicInvoke(sender, argument)));
            }
        }

        #endregion Events

        #region User interface thread

        /// <summary>
        /// Queues the action on the user interface thread, even when called from it, so it runs
        /// after the current message; with toUiThread false it is queued on the thread pool. The
        /// task ends when the action has run.
        /// </summary>
        public static Task AsyncInvoke(this Action action, bool toUiThread = true)
        {
            if (toUiThread && UiSynchronizationContext != null)
            {
                return AsyncInvoke(action, CancellationToken.None, MainTaskScheduler);
            }
            return AddTaskExceptionLogging(Task.Run(action));
        }

        /// <summary>
        /// Queues the action on the user interface thread unless cancelled before it starts.
        /// </summary>
        public static Task AsyncInvoke(Action action, CancellationToken cancellationToken)
        {
            return AsyncInvoke(action, cancellationToken, MainTaskScheduler);
        }

        /// <summary>
        /// Starts the asynchronous action on the user interface thread unless cancelled before it
        /// starts; the task ends when the action's task ends.
        /// </summary>
        public static Task AsyncInvoke(Func<Task> action, CancellationToken cancellationToken = default)
        {
            return AddTaskExceptionLogging(Task.Factory.StartNew(action, cancellationToken, TaskCreationOptions.None, MainTaskScheduler).Unwrap());
        }

        /// <summary>
        /// Runs the action on the given scheduler unless cancelled before it starts; a failure is
        /// logged and leaves the returned task faulted.
        /// </summary>
        public static Task AsyncInvoke(Action action, CancellationToken cancellationToken, TaskScheduler scheduler)
        {
            return AddTaskExceptionLogging(Task.Factory.StartNew(action, cancellationToken, TaskCreationOptions.None, scheduler));
        }

        public static void AsyncMarshalToUiIfRequired(Action action)
        {
            if (InvokeRequired)
            {
                UiSynchronizationContext.Post(_ => invokeLogged(action), null);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Runs the function on the user interface thread; the task gives its result or its exception.
        /// </summary>
        public static Task<T> AsyncMarshalToUiIfRequired<T>(Func<T> func)
        {
            if (!InvokeRequired)
            {
                return Task.FromResult(func());
            }
            var completion = new TaskCompletionSource<T>();
            UiSynchronizationContext.Post(_ =>
            {
                try { completion.SetResult(func()); }
                catch (Exception e) { completion.SetException(e); }
            }, null);
            return completion.Task;
        }

        /// <summary>
        /// Runs the action on the user interface thread and waits for it.
        /// </summary>
        public static void SyncMarshalToUiIfRequired(Action action)
        {
            if (InvokeRequired)
            {
                UiSynchronizationContext.Send(_ => action(), null);
            }
            else
            {
                action();
            }
        }

        public static void SyncMarshalToUi(Action action)
        {
            SyncMarshalToUiIfRequired(action);
        }

        private static void invokeLogged(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log.Error(e, "Action queued on the user interface thread failed");
            }
        }

        #endregion User interface thread

        #region Tasks

        /// <summary>
        /// Waits for an asynchronous operation on the calling thread; continuations that expect
        /// this thread run on it meanwhile, so a call from the user interface thread does not
        /// deadlock.
        /// </summary>
        public static void RunSynchronously(Func<Task> taskFactory)
        {
            new SynchronousTaskContext().Run(taskFactory).Take(1).Wait();
        }

        public static T RunSynchronously<T>(Func<Task<T>> taskFactory)
        {
            return new SynchronousTaskContext().Run(taskFactory).Take(1).Wait();
        }

        /// <summary>
        /// Runs the action on the user interface thread after the delay, unless cancelled first.
        /// </summary>
        public static Task Delay(int milliseconds, Action action, CancellationToken cancellationToken = default)
        {
            return Task.Delay(milliseconds, cancellationToken)
                       .ContinueWith(_ => action(), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, MainTaskScheduler);
        }

        public static Task Delay(int milliseconds, Func<Task> action, CancellationToken cancellationToken = default)
        {
            return Task.Delay(milliseconds, cancellationToken)
                       .ContinueWith(_ => action(), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, MainTaskScheduler)
                       .Unwrap();
        }

        /// <summary>
        /// Runs the action on the user interface thread once the task has finished successfully.
        /// </summary>
        public static Task Continue<T>(this Task<T> task, Action<Task<T>> action)
        {
            return AddTaskExceptionLogging(task.ContinueWith(action, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, MainTaskScheduler));
        }

        /// <summary>
        /// Logs the failure of a task nobody awaits; returns the same task.
        /// </summary>
        public static Task AddTaskExceptionLogging(this Task task)
        {
            task.ContinueWith(t => Log.Error(t.Exception, "Background task failed"), TaskContinuationOptions.OnlyOnFaulted);
            return task;
        }

        /// <summary>
        /// Runs the action on the given scheduler after the delay, unless cancelled first.
        /// </summary>
        public static Task Delay(int milliseconds, Func<Task> action, CancellationToken cancellationToken, TaskScheduler scheduler)
        {
            return Task.Delay(milliseconds, cancellationToken)
                       .ContinueWith(_ => action(), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, scheduler)
                       .Unwrap();
        }

        public static Task Delay(int milliseconds, Action action, CancellationToken cancellationToken, TaskScheduler scheduler)
        {
            return Task.Delay(milliseconds, cancellationToken)
                       .ContinueWith(_ => action(), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, scheduler);
        }

        /// <summary>
        /// Logs the failure of a task with a result; returns the same task, so its result can still be awaited
        /// (133 ObjectTreeView).
        /// </summary>
        public static Task<T> AddTaskExceptionLogging<T>(this Task<T> task)
        {
            AddTaskExceptionLogging((Task)task);
            return task;
        }

        /// <summary>
        /// Logs the failure of a task with a result and hands the faulted task to onFault; returns the same task
        /// (133 ObjectTreeBuilder).
        /// </summary>
        public static Task<T> AddTaskExceptionLogging<T>(this Task<T> task, Action<Task<T>> onFault)
        {
            AddTaskExceptionLogging((Task)task);
            task.ContinueWith(onFault, TaskContinuationOptions.OnlyOnFaulted);
            return task;
        }

        #endregion Tasks
    }
}
