/*
 * Declares a disposable timeline track with a Guid id, a camera, archives, track parameters and a
 * settable visibility flag. It holds four fragment collections: alert events, extended alert
 * events, archive ranges and detector triggering data.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.TrackData
{
    public interface ITrack : IDisposable
    {
        bool IsVisible { get; set; }
        IFragmentCollection<IAlertEventsFragment, ITimelineTrackAlertEventData> AlertEventFragments { get; }
        IFragmentCollection<IAlertEventsFragment, ITimelineTrackAlertEventData> ExtendedAlertEventFragments { get; }
        /// <summary>
        /// Only this collection type adds record checks and archive borders.
        /// </summary>
        IArchiveFragmentCollection<TimeRange> ArchiveFragments { get; }
        IFragmentCollection<IDetectorTriggeringFragment, ITimelineTrackDetectorTriggeringData> DetectorTriggeringFragments { get; }
        Guid Id { get; }
        ICameraAdapter Camera { get; }
        IEnumerable<IArchiveDataSource> Archives { get; }
        ITrackParams TrackParams { get; }
    }
}
