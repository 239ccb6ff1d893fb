/*
 * Fields shared by timeline track events: an identifying Guid, an ended flag and a time range.
 */
using System;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.Archive.Data
{
    public interface ITimelineTrackBaseEventData
    {
        Guid EventGuid { get; }
        bool IsEnded { get; }
        TimeRange Range { get; }
    }
}
