/*
 * Runs one text search off the UI thread and returns its result through callbacks. Delay may first
 * queue an earlier action. Subscribe then stores the search function and its callbacks and calls
 * run. If that action is still pending, run chains the search after it; otherwise it starts the
 * search at once. The result reaches onComplete through CallHelper.MainTaskScheduler. Every step
 * checks one shared cancellation token, so disposing the value Subscribe returns skips steps that
 * have not yet run and suppresses the completion callback. Delay has to be called before Subscribe
 * for the search to wait on it.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public class ObjectTreeBuilder
    {  
        /// <summary>
        /// Wraps a cancellation source as IDisposable. Disposing only requests cancellation and
        /// never releases the source, so a second Dispose just cancels again with no further
        /// effect.
        /// </summary>
        private sealed class CancellationDisposable : IDisposable
        {
            private readonly CancellationTokenSource _cts;

            public CancellationDisposable()
            {
                _cts = new CancellationTokenSource();
            }

            public CancellationToken Token
            {
                get { return _cts.Token; }
            }

            public void Dispose()
            {
                _cts.Cancel();
            }

            /// <summary>
            /// True once Dispose has run, because Dispose is the only place the source is
            /// cancelled.
            /// </summary>
            public bool IsDisposed
            {
                get { return _cts.IsCancellationRequested; }
            }
        }

        private volatile CancellationDisposable _cancellationDisposable = null;
        private Action<IItemCollection> _onComplete = null;
        private global::System.Func<string, CancellationToken, IItemCollection> _doAction = null;
        private Action<AggregateException> _onError = null;
        private readonly string _textSearch;

        /// <summary>
        /// Holds the task queued by Delay; run waits on it only while it is still incomplete.
        /// </summary>
        private Task _currentTask = null;

        public ObjectTreeBuilder(string textSearch)
        {
            _textSearch = textSearch;
            _cancellationDisposable = new CancellationDisposable();
            _id = ++_index;
        }

        public ObjectTreeBuilder Delay(int milliseconds, Action action)
        {
            var token = _cancellationDisposable.Token;

            // The token is checked when the task runs rather than when it is queued, so a cancel
            // during the delay skips the action.
            Action asyncAction = () =>
            {
                if (!token.IsCancellationRequested)
                {
                    action();
                }
            };

            if (milliseconds > 0)
            {
                _currentTask = CallHelper.Delay(milliseconds, asyncAction, token);
            }
            else
            {
                _currentTask = CallHelper.AsyncInvoke(asyncAction, token);
            }

            return this;
        }

        public IDisposable Subscribe(
            global::System.Func<string, CancellationToken, IItemCollection> doAction, 
            Action<IItemCollection> onComplete, Action<AggregateException> onError)
        {
            _onComplete = onComplete;
            _doAction = doAction;
            _onError = onError;

            run();
            return _cancellationDisposable;
        }

        private void run()
        {
            var token = _cancellationDisposable.Token;

            Func<Task, IItemCollection> factory = a =>
            {
                if (!token.IsCancellationRequested)
                {
                    return _doAction(_textSearch, token);
                }
                return null;
            };

            Action<Task<IItemCollection>> catchException = task =>
            {
                _onError(task.Exception);
            };

            Task<IItemCollection> buildTask;

            // A pending Delay task makes the search its continuation. With NotOnCanceled, a
            // cancelled delay cancels the search as well, and with it the completion step.
            if (_currentTask != null && !_currentTask.IsCompleted)
            {
                buildTask = _currentTask.ContinueWith(factory, _cancellationDisposable.Token,
                    TaskContinuationOptions.NotOnCanceled, TaskScheduler.Default);
            }
            else
            {
                // Passing null is fine because factory never reads its task argument.
                buildTask = Task.Factory.StartNew(() => factory(null), _cancellationDisposable.Token,
                    TaskCreationOptions.PreferFairness, TaskScheduler.Default);
            }

            CallHelper.AddTaskExceptionLogging(buildTask, catchException);

            buildTask.ContinueWith(task =>
            {
                // Checked again here because the builder can be disposed after the search finishes
                // but before this continuation runs on the main scheduler.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // A faulted search hands onComplete null instead of reading task.Result, which
                // would throw an AggregateException.
                _onComplete(task.IsFaulted ? null : task.Result);
            },
            token, TaskContinuationOptions.NotOnCanceled, CallHelper.MainTaskScheduler);
        }

        private static int _index = 0;
        private int _id;
    }
}
