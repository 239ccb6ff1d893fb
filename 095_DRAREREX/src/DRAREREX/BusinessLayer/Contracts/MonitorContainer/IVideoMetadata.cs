/*
 * Describes one metadata port: its viewport, its live address and its port parameters. It also
 * turns a set of archives into the source endpoint strings to connect.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    public interface IVideoMetadata
    {
        int ViewportId { get; }
        string LiveAddress { get; }
        /// <summary>
        /// Used for playback.
        /// </summary>
        Params PortParams { get; }

        string[] GetArchiveSources(IEnumerable<IArchiveDataSource> archives);
    }
}
