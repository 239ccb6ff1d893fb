/*
 * A fragment of detector triggering data that adds ExtractDataFor, taking a range, a track data
 * filter and a predicate. Unlike the IFragmentCollection version, the predicate here has no
 * default.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.TrackData
{
    public interface IDetectorTriggeringFragment : IFragment<ITimelineTrackDetectorTriggeringData>
    {
        IList<ITimelineTrackDetectorTriggeringData> ExtractDataFor(
            TimeRange range,
            ITrackDataFilter trackDataFilter,
            Func<ITimelineTrackDetectorTriggeringData, bool> predicate);
    }
}
