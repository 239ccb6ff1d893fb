/*
 * Base for archive actions that are polled in the background. A subclass calls StartProcessing,
 * after which a pool task calls Update and raises ActionUpdated once a second. This repeats until
 * IsActionFinish turns true or Dispose cancels the wait. Completed and ErrorOccurred are raised
 * only when a subclass calls OnCompleted or OnErrorOccurred.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Export;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace DRAREREX.System.Video.OpenGL.Export
{
    public abstract class ArchiveActionProcessAdapter
    {
        private static readonly TimeSpan LOOP_INTERVAL = TimeSpan.FromSeconds(1);
        private CancellationDisposable _cancellationToken;
        protected ILogger Log;

        public event DataEventHandler<string> ErrorOccurred;
        public event EventHandler Completed;
        public event EventHandler ActionUpdated;

        public virtual bool IsActionFinish { get; protected set; }

        protected ArchiveActionProcessAdapter()
        {
            Log = Framework.BaseUtils.Logging.Log.WithContext(this);
        }

        protected void StartProcessing()
        {
            // Each call creates a new cancellation source, and Dispose cancels only the one stored
            // last.
            _cancellationToken = new CancellationDisposable();
            Task.Run(async () =>
            {
                try
                {
                    // The token is read once, so Dispose nulling the field afterwards does not
                    // disturb the running loop.
                    var token = _cancellationToken.Token;
                    // The finish flag is checked before each Update, so a subclass that sets it
                    // during Update still sees ActionUpdated raised and a one-second wait before
                    // the loop ends.
                    while (!token.IsCancellationRequested && !IsActionFinish)
                    {
                        Update();
                        onActionUpdated();
                        await Task.Delay(LOOP_INTERVAL, token);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception e)
                {
                    // Any other exception from Update or the event handlers is logged and ends the
                    // loop for good.
                    Log.Error(e);
                }
            });
        }

        public virtual void Dispose()
        {
            _cancellationToken?.Dispose();
            _cancellationToken = null;
        }

        public abstract void Update();

        protected virtual void OnCompleted()
        {
            this.Call(Completed);
        }

        protected virtual void OnErrorOccurred(string error = "")
        {
            this.Call(ErrorOccurred, error);
        }

        private void onActionUpdated()
        {
            // ActionUpdated goes through AsyncCall, while Completed and ErrorOccurred go through
            // Call.
            this.AsyncCall(ActionUpdated);
        }
    }
}
