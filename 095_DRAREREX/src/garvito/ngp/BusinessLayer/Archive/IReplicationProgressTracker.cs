using System;

namespace garvito.ngp.BusinessLayer.Archive
{
    /// <summary>
    /// Follows one replication (import) of archive recordings once started: Progress while it runs,
    /// Error when it fails. Disposing it stops the following.
    /// </summary>
    public interface IReplicationProgressTracker : IDisposable
    {
        event EventHandler<ReplicationProgressEventArgs> Progress;

        event EventHandler<ReplicationExceptionEventArgs> Error;

        void Start();
    }

    /// <summary>
    /// Where a replication stands: Percent done, the time still needed (null while unknown) and the status.
    /// </summary>
    public class ReplicationProgressEventArgs : EventArgs
    {
        public ReplicationProgressEventArgs(int percent, TimeSpan? finishEstimation, EImportProgressStatus status)
        {
            Percent = percent;
            FinishEstimation = finishEstimation;
            Status = status;
        }

        public int Percent { get; }

        public TimeSpan? FinishEstimation { get; }

        public EImportProgressStatus Status { get; }
    }

    /// <summary>
    /// The fault that stopped a replication.
    /// </summary>
    public class ReplicationExceptionEventArgs : EventArgs
    {
        public ReplicationExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    /// <summary>
    /// Status of an import; None until the first progress report.
    /// </summary>
    public enum EImportProgressStatus
    {
        None,
        InProgress,
        Completed
    }
}
