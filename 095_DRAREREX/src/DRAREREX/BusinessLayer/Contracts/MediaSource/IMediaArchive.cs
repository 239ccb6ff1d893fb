using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Archive;

namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    /// <summary>
    /// A media source whose recordings can be looked up in the archives it is bound to.
    /// </summary>
    public interface IMediaArchive : INamedComponent
    {

        /// <summary>
        /// The recorded intervals of the range in one archive, with the result code of the server.
        /// </summary>
        Task<(GetHistory2Response.Types.EResult, IEnumerable<TimeRange>)> QueryArchive2Async(IArchiveDataSource archive, TimeRange range,
            GetHistory2Request.Types.EScanMode mode, int limit, TimeSpan minimalGap, CancellationToken token);

        /// <summary>
        /// The first and the last recorded moment in the archive.
        /// </summary>
        Task<TimeRange> QueryArchiveBorderAsync(IArchiveDataSource archive, CancellationToken token, bool forceRefresh = false);

        /// <summary>
        /// The days of the range that have recordings.
        /// </summary>
        Task<IEnumerable<DateTime>> QueryCalendarAsync(IArchiveDataSource archive, TimeRange range, CancellationToken token);

        /// <summary>
        /// The full name of the storage source that records this source into the archive.
        /// </summary>
        bool TryGetStorageSourceQualified(IArchiveDataSource archive, out string storageSource);
    }
}
