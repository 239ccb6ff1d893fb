/*
 * Drives one archive replication over a request's time range. ExecuteAsync subscribes to the
 * archive's error event and to progress notifications, then starts replication. Polling Update
 * afterwards sets the percentage and detects completion once the archive stops reporting
 * replication in progress. Failures on any of these paths drop the subscriptions and go to
 * OnErrorOccurred. Stop, Complete and Dispose share one stopping path.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using Timestamp = Norvivio.Bl.Events.ArchiveReplicationProgressEvent.Types.State;
using DRAREREX.System.Video.OpenGL.Export;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Export
{
    public class ReplicationProcessAdapter : ArchiveActionProcessAdapter, IReplicationProcessAdapter
    {
        /// <summary>
        /// Percentage reported once the archive no longer reports replication in progress.
        /// </summary>
        private const int REPLICATION_COMPLETED_VALUE = 100;
        private readonly IRootContainer _root;
        /// <summary>
        /// Checked only at the start of ExecuteAsync, so a Stop issued before execution keeps
        /// replication from starting.
        /// </summary>
        private bool _isStopRequested;
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        public ReplicationProcessAdapter(IRootContainer root, IReplicationRequest request)
        {
            _root = root;
            ActionRequest = request;
        }

        public IReplicationRequest ActionRequest { get; }
        public int ActionPercent { get; private set; }
        public TimeSpan ActionElapsed { get; private set; }
        public override bool IsActionFinish { get; protected set; }
        public bool IsStarted { get; private set; }

        public override async void Update()
        {
            // Polling does nothing until ExecuteAsync has started replication, and again after
            // completion.
            if (!IsStarted)
            {
                return;
            }

            try
            {
                if (!IsActionFinish)
                {
                    if (await ActionRequest.Archive.IsReplicationInProgressAsync())
                    {
                        var currentTime = await ActionRequest.Archive.GetReplicationProgressAsync(ActionRequest.TimeRange.End);
                        var fullRange = ActionRequest.TimeRange.End - ActionRequest.TimeRange.Begin;
                        var remainingTime = fullRange - currentTime;
                        ActionElapsed = remainingTime;
                        // Example: a 10-minute range with 4 minutes reported by the archive leaves
                        // 6 minutes. ActionPercent is then 60, and ActionElapsed holds those 6
                        // minutes.
                        ActionPercent = (int)(remainingTime.TotalMilliseconds / fullRange.TotalMilliseconds * 100.0);
                    }
                    else
                    {
                        // IsStarted is cleared so that later Update calls return early and a later
                        // stop does not call the archive.
                        ActionPercent = REPLICATION_COMPLETED_VALUE;
                        IsActionFinish = true;
                        IsStarted = false;
                        OnCompleted();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Exception during replication progress update");
                OnErrorOccurred();
            }
        }

        public async Task ExecuteAsync(CancellationToken token = default)
        {
            try
            {
                if (_isStopRequested)
                {
                    return;
                }

                // Subscribing before the start call lets errors raised while replication starts
                // reach the handlers.
                subscribeToReplicationStatusEvents();
                await ActionRequest.Archive.StartReplicationAsync(ActionRequest.TimeRange.Begin, ActionRequest.TimeRange.End);
                // Set only once the archive has accepted the start. A thrown exception leaves it
                // false and reports an error instead.
                IsStarted = true;
                StartProcessing();
            }
            catch (Exception e)
            {
                Log.Error(e, "Exception occurred while starting replication");
                OnErrorOccurred();
            }
        }

        private void subscribeToReplicationStatusEvents()
        {
            // Disposing earlier subscriptions first keeps a repeated call from attaching the
            // handler twice.
            _cleanup.Clear();
            ActionRequest.Archive.ReplicationErrorOccurred += archive_ReplicationErrorOccurred;
            _cleanup.Add(Disposable.Create(() => ActionRequest.Archive.ReplicationErrorOccurred -= archive_ReplicationErrorOccurred));
            var sourceAccessPoints = ActionRequest.Archive.SourceAccessPoints;
            // Only notifications for this archive's source access points and exactly this time
            // range are considered.
            _cleanup.Add(_root.NotificationService.ArchiveReplicationProgressEvent.Connect()
                .Where(rp => sourceAccessPoints.Contains(rp.ObjectId) && compareTimestamps(rp.BeginTime, ActionRequest.TimeRange.Begin) && compareTimestamps(rp.EndTime, ActionRequest.TimeRange.End))
                .Subscribe(rp =>
                {
                    switch (rp.State)
                    {
                        // Unknown, Error and Stopped all count as failure. Any other state is
                        // ignored here, and progress comes from Update instead.
                        case Timestamp.Unknown:
                        case Timestamp.Error:
                        case Timestamp.Stopped:
                            OnErrorOccurred();
                            break;
                    }
                }));
        }

        private bool compareTimestamps(string firstTime, DateTime secondTime)
        {
            // Compares only the text before the first '.', so two stamps that differ only after it
            // count as equal.
            return firstTime.Split('.')[0] == secondTime.ToUtcTimestamp().Split('.')[0];
        }

        private void archive_ReplicationErrorOccurred(object sender, DataEventArgs<Exception> e)
        {
            OnErrorOccurred(e?.Data.Message ?? "");
        }

        public void Stop()
        {
            _isStopRequested = true;
            // Stops the archive only if this adapter started it and the archive still reports
            // replication in progress. Exceptions there are logged, not rethrown.
            stopReplicationAsync();
            _cleanup.Clear();
        }

        public override void Dispose()
        {
            base.Dispose();
            Stop();
        }

        protected override void OnErrorOccurred(string error = "")
        {
            // Dropping the subscriptions first keeps further failing notifications from reporting
            // the error again.
            _cleanup.Clear();
            base.OnErrorOccurred(error);
        }

        private async Task stopReplicationAsync()
        {
            if (!IsStarted)
            {
                return;
            }

            try
            {
                if (await ActionRequest.Archive.IsReplicationInProgressAsync())
                {
                    await ActionRequest.Archive.StopReplicationAsync();
                }

                IsStarted = false;
            }
            catch (Exception e)
            {
                Log.Info(e, "Exception while stopping replication");
            }
        }

        public void Complete()
        {
            Stop();
        }
    }
}
