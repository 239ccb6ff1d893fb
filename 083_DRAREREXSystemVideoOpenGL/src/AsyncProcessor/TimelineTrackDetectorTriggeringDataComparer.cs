/*
 * Orders detector triggering data by the Begin of each item's Range, read through
 * ITimelineTrackBaseEventData. The cast throws InvalidCastException for an item that lacks that
 * interface, and when either argument is null the result is -1.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Archive.Data;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class TimelineTrackDetectorTriggeringDataComparer : IComparer<ITimelineTrackDetectorTriggeringData>
    {
        public int Compare(ITimelineTrackDetectorTriggeringData x, ITimelineTrackDetectorTriggeringData y)
        {
            if (x != null && y != null)
            {
                var commonDataX = (ITimelineTrackBaseEventData)x;
                var commonDataY = (ITimelineTrackBaseEventData)y;
                return commonDataX.Range.Begin.CompareTo(commonDataY.Range.Begin);
            }

            return -1;
        }
    }
}
