/*
 * A flag marker on a timeline track, tied to an alert on one camera at one date, with a type, a
 * title and tooltip text; flags can be ordered against each other.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;

using Norvivio.Bl.Bookmarks;

namespace DRAREREX.Framework.UI.Contracts.Archive.Data
{
    public partial interface ITimelineTrackFlagData : IComparable<ITimelineTrackFlagData>
    {
        Guid AlertGuid { get; }
        string CameraId { get; }
        DateTime Date { get; }
        FlagType Type { get; }
        string Title { get; }
        string ToolTipTitle { get; }
        string ToolTipText { get; }
        /// <summary>
        /// SortBy, selection, the alert and the detector event arguments are writable and can
        /// change after the flag exists, while the identifying fields are read-only.
        /// </summary>
        long SortBy { get; set; }
        bool IsSelected { get; set; }
        IAlert Alert { get; set; }
        DetectorEventArgs DetectorEventArgs { get; set; }
    }
}
