/*
 * A fragment of alert event data that adds an ExtractDataFor lookup taking a range, a track data
 * filter and a predicate on alert events.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.TrackData
{
    public interface IAlertEventsFragment : IFragment<ITimelineTrackAlertEventData>
    {
        IList<ITimelineTrackAlertEventData> ExtractDataFor(
            TimeRange range,
            ITrackDataFilter trackDataFilter, 
            Func<ITimelineTrackAlertEventData, bool> predicate);
    }
}
