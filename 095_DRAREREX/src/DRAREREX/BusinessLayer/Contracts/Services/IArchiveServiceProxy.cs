/*
 * Asynchronous contract for archive operations addressed by access-point strings: resizing a
 * storage volume, reading recorded time intervals and recording days over a TimeRange, clearing an
 * interval across several archives, and checking random-recording support. Every method takes a
 * CancellationToken that defaults to none. Results come back as Norvivio.Bl.Archive status or
 * result enums, tuples or plain collections.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    public interface IArchiveServiceProxy
    {
        /// <summary>
        /// Resizes object storage
        /// </summary>
        Task<global::Norvivio.Bl.Archive.ResizeResponse.Types.EStatusCode> ResizeObjectStorageAsync(
            string storageAccessPoint,
            string volumeId,
            ulong newSize,
            CancellationToken token = default);

        /// <summary>
        /// Gets time intervals of archive recordings
        /// </summary>
        Task<(global::Norvivio.Bl.Archive.GetHistory2Response.Types.EResult result, IEnumerable<TimeRange>)> QueryArchive2Async(
            string archiveAccessPoint,
            TimeRange range,
            global::Norvivio.Bl.Archive.GetHistory2Request.Types.EScanMode mode,
            int limit,
            TimeSpan minimalGap,
            CancellationToken token = default);
        
        /// <summary>
        /// Gets days of archive recording in gregorian calendar
        /// </summary>
        Task<IEnumerable<DateTime>> QueryCalendarAsync(
            string archiveAccessPoint,
            TimeRange range,
            CancellationToken token = default);
        
        /// <summary>
        /// One interval applies to every archive access point passed, and the task reports only
        /// completion, with no outcome per archive.
        /// </summary>
        Task ClearIntervalAsync(
            IEnumerable<string> archiveAccessPoints,
            TimeRange interval,
            CancellationToken token = default);

        /// <summary>
        /// The archive is named by a plain string, and the task resolves to a single yes or no for
        /// it.
        /// </summary>
        Task<bool> CheckArchiveRandomRecordingSupportAsync(
            string archive,
            CancellationToken token = default);
    }
}
