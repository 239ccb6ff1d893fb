/*
 * An alert event shown on a timeline track, extending the base event with its camera, alert state,
 * segment type and the flag and bookmark tied to it; implementations must also define an ordering
 * between alert events.
 */
using System;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using static Norvivio.Bl.Events.AlertState.Types;
using Norvivio.Bl.Bookmarks;

namespace DRAREREX.Framework.UI.Contracts.Archive.Data
{
    public interface ITimelineTrackAlertEventData : IComparable<ITimelineTrackAlertEventData>, ITimelineTrackBaseEventData
    {
        ICameraAdapter Camera { get; }
        EState AlertState { get; }
        SegmentType SegmentType { get; }
        ITimelineTrackFlagData AlertFlag { get; }
        Bookmark Bookmark { get; }
    }
}
