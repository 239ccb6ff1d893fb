/*
 * Pairs a track id with a requested time range in a mutable value type, so each assignment copies
 * both public fields.
 */
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand
{
    public struct DownloadedDataRangeStorage
    {
        public Guid TrackId;
        public TimeRange RequestRange;

        public DownloadedDataRangeStorage(Guid trackId, TimeRange requestRange)
        {
            TrackId = trackId;
            RequestRange = requestRange;
        }
    }
}
