/*
 * A detector triggering shown on a timeline track: an alert event that also carries the detector's
 * identity, its event type and kind, and the detector event arguments, with its own ordering
 * against other triggerings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

#pragma warning disable 1591

namespace DRAREREX.Framework.UI.Contracts.Archive.Data
{
    public interface ITimelineTrackDetectorTriggeringData : ITimelineTrackAlertEventData, IComparable<ITimelineTrackDetectorTriggeringData>
    {
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type")]
        string DetectorName { get; }
		string DetectorDisplayName { get; }
        string DetectorEventType { get; }
        DetectorType DetectorType { get; }
        /// <summary>
        /// Tooltip title and text are the only writable members here, so callers can fill them in
        /// after the object exists.
        /// </summary>
        string TooltipTitle { get; set; }
        string TooltipText { get; set; }
        DetectorEventArgs DetectorEventArgs { get; }
    }
}

#pragma warning restore 1591
