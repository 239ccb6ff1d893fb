/*
 * Timeline flag for one camera event, identified by its alert Guid. Equality and hash use only
 * AlertGuid, while ordering uses only Date. Title and tooltip texts are rebuilt on every read.
 * Detector details come from the attached Alert's DetectorEvent when an Alert is set, otherwise
 * from the DetectorEventArgs property. The tooltip title and text are returned as stored when an
 * Alert is set, and otherwise are assembled and cut to ToolTipManager's limits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.GraphicControls.Timeline;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL
{
    public partial class TrackFlagData : ITimelineTrackFlagData, IComparable<ITimelineTrackFlagData>
    {

        #region Fields

        private readonly ICameraAdapter _adapter;
        private readonly string _title;
        private readonly string _tooltipTitle;
        private readonly string _tooltipText;

        #region ITimelineTrackFlagData Implementation

        public string CameraId { get; }

        public FlagType Type { get; }

        public DateTime Date { get; }

        public string Title => getTitle();

        public string ToolTipTitle => getToolTipTitle();

        public string ToolTipText => getToolTipText();

        #endregion

        #endregion

        #region ITimelineTrackFlagData Implementation

        public IAlert Alert { get; set; }
        public long SortBy { get; set; }
        public bool IsSelected { get; set; }

        public Guid AlertGuid { get; }

        public DetectorEventArgs DetectorEventArgs { get; set; }

        #endregion

        #region Constructors

        public TrackFlagData(ICameraAdapter camera, FlagType type, DateTime date,
            Guid alertGuid, string toolTipTitle, string toolTipText = "", string title = "", long sortBy = -1)
        {
            _adapter = Guard.ArgumentNotNull(camera, nameof(camera));
            // The camera is guarded non-null, and its display id is captured once as a string.
            CameraId = camera.DisplayId.ToString();
            Type = type;
            Date = date;
            AlertGuid = alertGuid;
            _title = title;
            _tooltipTitle = toolTipTitle;
            _tooltipText = toolTipText;
            SortBy = sortBy;
        }

        #endregion

        public override string ToString()
        {
            return string.Format("[{0}]: type - {1}, date - {2}, camera id - {3}", nameof(TrackFlagData), Type, Date, CameraId);
        }

        public override bool Equals(object obj)
        {
            if (obj is TrackFlagData data)
            {
                // Flags with the same AlertGuid are equal even if type, date or camera differ.
                // Objects of other types are never equal.
                return data.AlertGuid == AlertGuid;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.Hash(23, AlertGuid);
        }

        public int CompareTo(ITimelineTrackFlagData other)
        {
            // A null comparand sorts before this flag.
            if (other == null)
                return 1;

            return Date.CompareTo(other.Date);
        }

        #region ITimelineTrackFlagData Implementation

        #region Private

        private string getToolTipText()
        {
            // With an Alert set, no detector or camera rows are added and no length limit is
            // applied.
            if (Alert != null)
                return _tooltipText;

            var rows = new List<string>();

            if (!_tooltipText.IsNullOrEmpty())
                rows.Add(_tooltipText);

            var args = getDetectorEventArgs();

            if (args != null)
            {
                // Rows are the stored text if non-empty, followed by either the event's rows or a
                // single camera line, and the whole list is then limited.
                rows.AddRange(args.GetEventToolTipText(_adapter));
            }
            else
            {
                rows.Add(StringResources.Rules_Camera + ": " + _adapter.DisplayIdWithName);
            }

            return ToolTipManager.GetLimitedTooltipText(rows);
        }

        private string getToolTipTitle()
        {
            if (Alert != null)
                return _tooltipTitle;

            return ToolTipManager.GetLimitedTooltipTitle(_tooltipTitle);
        }

        private string getTitle()
        {
            var sb = new StringBuilder();

            // The event title is appended directly after the stored title with no separator.
            sb.Append(_title);
            
            var args = getDetectorEventArgs();

            if (args != null)
            {
                sb.Append(args.GetEventTitle());
            }

            return ToolTipManager.GetLimitedTitle(sb.ToString());
        }

        private DetectorEventArgs getDetectorEventArgs()
        {
            // An attached Alert takes precedence even when its DetectorEvent is null, in which
            // case the property is not used.
            return Alert != null ? Alert.DetectorEvent : DetectorEventArgs;
        }
        #endregion

        #endregion
    }
}
