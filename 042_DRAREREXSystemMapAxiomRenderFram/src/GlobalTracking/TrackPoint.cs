using System;
using Norvivio.Bl.Metadata;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework.GlobalTracking;

/// <summary>
/// Represents a single global tracking event that happened at the moment of time.
/// </summary>
internal class TrackPoint
{
    public TrackPoint(string timestamp, GlobalTracklet tracklet)
    {
        // The incoming timestamp is POSIX time text and is stored as local time.
        Timestamp = timestamp.ParsePosixTime().ToLocalTime();
        Tracklet = tracklet;
    }

    public DateTime Timestamp { get; }
    public GlobalTracklet Tracklet { get; }
}
