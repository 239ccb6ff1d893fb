using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace garvito.ngp.BusinessLayer.Archive
{
    /// <summary>
    /// An archive binding that replicates a camera's recordings and runs offline analytics on them (an import);
    /// declared nowhere, written with the members 119's ImportPanelController needs to stop one.
    /// </summary>
    public interface IOfflineAnaliticsSupported : IArchiveBinding
    {
        /// <summary>
        /// True while the replication runs.
        /// </summary>
        bool IsReplicationInProgress { get; }

        /// <summary>
        /// Stops the replication and its offline analytics; isPlanned false tells of a stop the user did not ask for.
        /// </summary>
        void StopReplicationAndOfflineAnalytics(bool isPlanned = true);
    }
}
