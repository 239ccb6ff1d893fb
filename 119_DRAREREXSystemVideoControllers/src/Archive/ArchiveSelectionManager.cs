/*
 * Holds one time-range selection and copies it to every registered holder. The selection starts as
 * a zero-length range at the given cursor time. SetSelection does nothing until Start has run. It
 * passes the range through the optional RangeCorrector, writes the result to all holders, and
 * raises SelectionChanged only when the stored selection actually changes. Stop resets to an empty
 * range and then marks the manager stopped.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using Norvivio.Bl.Security;

namespace DRAREREX.System.Video.Controllers.Archive
{
    public class ArchiveSelectionManager : IArchiveSelectionManager
    {
        private readonly IList<ISelectionHolder> _holders;

        /// <summary>
        /// Gates SetSelection: calls made before Start or after Stop are dropped.
        /// </summary>
        private bool _isStarted;
        private readonly IVideoChannelCollection _collection;

        #region Constructor

        public ArchiveSelectionManager(IVideoChannelCollection collection, DateTime cursorTime)
        {
            Selection = new TimeRange(cursorTime, cursorTime);
            _holders = new List<ISelectionHolder>();
            _collection = collection;
        }
        #endregion

        #region ITimelineSelection Members

        public TimeRange Selection { get; private set; }

        public ITimelineRangeCorrector RangeCorrector { get; set; }

        public bool HasSelection
        {
            // Needs a positive span and both ends strictly inside DateTime's bounds, so the
            // constructor's zero-length range at the cursor counts as no selection.
            get { return Selection.Span.Ticks > 0 && Selection.Begin > DateTime.MinValue && Selection.End < DateTime.MaxValue; }
        }

        public bool HasPermissionToSelectRange
        {
            // Any one of the four permissions is enough.
            get { return SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.Macro) || SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.Export) || SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.Download) || SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.CreateBookmarksOnMultipleCameras); }
        }
        #region Events
        public event EventHandler SelectionChanged;
        #endregion

        public void Stop()
        {
            if (!_isStarted)
                return;
            // Selection is assigned before SetSelection, so holders receive the empty range, but
            // the equality check returns early and no SelectionChanged is raised unless the
            // corrector alters the range. This must run while _isStarted is still true, or
            // SetSelection would ignore it.
            Selection = TimeRange.Empty;
            SetSelection(Selection);
            _isStarted = false;
        }

        public void Start()
        {
            if (_isStarted)
                return;
            _isStarted = true;
        }

        public void SetSelection(TimeRange range)
        {
            if (!_isStarted)
                return;

            var correctRange = RangeCorrector?.CorrectRange(range) ?? range;

            // Holders are written even when the selection is unchanged, so they are brought back
            // in sync on every call.
            foreach (ISelectionHolder holder in _holders)
                holder.Selection = correctRange;

            if (Selection == correctRange)
                return;

            Selection = correctRange;

            onSelectionChanged();
        }

        public void ClearSelection()
        {
            SetSelection(TimeRange.Empty);
        }

        public void AddHolder(ISelectionHolder holder)
        {
            Guard.ArgumentNotNull(holder, "holder");

            // Duplicate holders are ignored. A new holder gets the current selection straight
            // away, even before Start.
            if (_holders.Contains(holder))
                return;

            _holders.Add(holder);
            holder.Selection = Selection;
        }
        #endregion

        private void onSelectionChanged()
        {
            CallHelper.Call(this, SelectionChanged);
        }
    }
}
