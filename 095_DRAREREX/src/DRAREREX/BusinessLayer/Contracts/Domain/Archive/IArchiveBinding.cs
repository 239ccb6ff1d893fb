using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    /// <summary>
    /// The binding of a camera's sources to one archive.
    /// </summary>
    public interface IArchiveBinding : IDisposable
    {
        event EventHandler<ArchiveStateEventArgs> StateChanged;

        string Name { get; }

        ArchiveWriteMode WriteMode { get; }

        IArchive Archive { get; }

        ArchiveState CurrentState { get; }

        IEnumerable<string> AccessPoints { get; }

        IEnumerable<string> StorageAccessPoints { get; }

        /// <summary>Pairs of a video source and the storage source that records it.</summary>
        IEnumerable<KeyValuePair<string, string>> VideoStorageAccessPoints { get; }

        /// <summary>Whether every frame is written (older business-layer root).</summary>
        bool PermanentWrite { get; set; }

        /// <summary>The frame rate written at most; 0 writes all (older business-layer root).</summary>
        uint MaximumFramerate { get; set; }

        /// <summary>Seconds written after an alarm (older business-layer root).</summary>
        uint BufferingTime { get; set; }

        /// <summary>Applies the changed binding settings (older business-layer root).</summary>
        void Save();

        /// <summary>Adds a source the binding records, by its name (older business-layer root).</summary>
        void AddChannel(string channel);

        /// <summary>Stops recording a source, by its name (older business-layer root).</summary>
        void RemoveChannel(string channel);
    }

    /// <summary>
    /// A binding that records the sources into the archive.
    /// </summary>
    public interface IStorageArchiveBinding : IArchiveBinding
    {
    }

    /// <summary>
    /// A binding that copies the recordings of another archive into this one on demand.
    /// </summary>
    public interface IReplicationArchiveBinding : IArchiveBinding
    {
        string SourceArchiveName { get; }

        string[] SourceAccessPoints { get; }

        event DRAREREX.Framework.Utility.DataEventHandler<Exception> ReplicationErrorOccurred;

        System.Threading.Tasks.Task StartReplicationAsync(DateTime beginTime, DateTime endTime);

        System.Threading.Tasks.Task StopReplicationAsync();

        System.Threading.Tasks.Task<bool> IsReplicationInProgressAsync();

        /// <summary>How much of the interval up to endTime is still to copy.</summary>
        System.Threading.Tasks.Task<TimeSpan> GetReplicationProgressAsync(DateTime endTime);
    }
}
