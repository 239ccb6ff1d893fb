/*
 * Data behind one camera's timeline track: the archives it reads from, the overall archive
 * borders, the time ranges that hold records, and separate collections of alert,
 * detector-triggering and extended events.
 */
using System;
using System.Collections.Generic;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.Utility;

using Norvivio.Bl.Bookmarks;

namespace DRAREREX.Framework.UI.Contracts.Archive.Data
{
    public partial interface ITimelineTrackData
    {
        Guid TrackId { get; }
        ICameraAdapter Camera { get; }
        IEnumerable<IArchiveDataSource> Archives { get; }
        /// <summary>
        /// A single range covering the whole archive, while ArchiveRecordCollection lists each
        /// recorded range inside it.
        /// </summary>
        TimeRange ArchiveBorders { get; }
        IEnumerable<TimeRange> ArchiveRecordCollection { get; }
        IEnumerable<ITimelineTrackAlertEventData> AlertCollection { get; }
        IEnumerable<ITimelineTrackDetectorTriggeringData> DetectorTriggeringCollection { get; }
        IEnumerable<ITimelineTrackAlertEventData> ExtendedCollection { get; }
    }
}
