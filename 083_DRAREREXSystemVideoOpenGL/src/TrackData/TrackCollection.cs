/*
 * Keeps the tracks in a concurrent dictionary keyed by track Id and runs queries across them. It
 * can check whether any track has archive holes, or gather data from the visible tracks.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;
using DRAREREX.System.Video.OpenGL.TrackData.FragmentCollection;
using System;
using System.Collections.Concurrent;
using System.Linq;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.OpenGL.TrackData
{
    public class TrackCollection : ConcurrentDictionary<Guid, Track>, ITrackCollection
    {
        public void AddTrack(Track track)
        {
            track.ArgumentNotNull("track");
            // TryAdd leaves an existing track with the same Id in place and ignores the new one.
            TryAdd(track.Id, track);
        }

        public bool HasArchiveHolesInRange(TimeRange range, int lazyBuffer)
        {
            foreach (var value in Values)
            {
                // Returns true at the first track whose archive fragments report any hole within
                // range; lazyBuffer is passed through unchanged.
                if (value.ArchiveFragments.GetHoleCollectionInRange(range, lazyBuffer).Any())
                {
                    return true;
                }
            }
            return false;
        }

        public DRAREREX.Framework.UI.Contracts.Archive.Data.ITimelineTrackData[] GetTrackData(TimeRange timeRange, TrackDataFilter trackDataFilter)
        {
            // Hidden tracks are skipped, and the data for each visible track includes extended
            // alert events.
            return Values.Where(track => track.IsVisible)
                         .Select(track => track.GetTrackData(timeRange, trackDataFilter, addExtendedData: true))
                         .ToArray();
        }

    }
}
