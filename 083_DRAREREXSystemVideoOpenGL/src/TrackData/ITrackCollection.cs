using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.OpenGL.TrackData
{
    /// <summary>
    /// The archive tracks by their id, as the archive and rollback models and the fragment search
    /// read them.
    /// </summary>
    public interface ITrackCollection : IDictionary<Guid, Track>
    {
        void AddTrack(Track track);

        bool HasArchiveHolesInRange(TimeRange range, int lazyBuffer);

        ITimelineTrackData[] GetTrackData(TimeRange timeRange, TrackDataFilter trackDataFilter);
    }
}
