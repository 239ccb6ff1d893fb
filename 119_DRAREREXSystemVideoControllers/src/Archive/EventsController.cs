/*
 * Keeps a list view of archive alert events in step with timeline track data, and links hovering
 * in that list to the selection state of the matching timeline flags. Start and Stop attach and
 * detach the view's event handlers. FillEventsListView merges new track data into the existing
 * rows. When the view is hidden or has no height, it stores the data instead, so the SizeChanged
 * handler can fill the list later. Each row's Tag holds its alert event, which the hover, removal
 * and tooltip handlers read back to reach the alert's flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.UI.GraphicControls.ListView;
using DRAREREX.Framework.Utility;


namespace DRAREREX.System.Video.Controllers.Archive
{
    #region EventsController

    /// <summary>
    /// Controller for archive events list view items.
    /// </summary>
    public class EventsController
    {
        #region Fields

        private readonly IListView _eventsView;
        /// <summary>
        /// Guards Start and Stop so handlers are attached at most once and detached only while
        /// attached.
        /// </summary>
        private bool _isStarted;
        /// <summary>
        /// Track data that arrived while the view could not be filled; eventsView_SizeChanged
        /// replays it, and any fill that runs clears it.
        /// </summary>
        private IEnumerable<ITimelineTrackData> _cachedAlerts;

        #endregion

        #region .ctor

        /// <summary>
        /// Constructs events controller for specified view
        /// </summary>
        /// <param name="view">events view</param>
        public EventsController(IListView view)
        {
            _isStarted = false;
            _eventsView = Guard.ArgumentNotNull(view, "view");
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Subscribes the four view handlers; a second call while started does nothing, so no
        /// handler is attached twice.
        /// </summary>
        public void Start()
        {
            if (_isStarted)
            {
                return;
            }

            _eventsView.HoveredIndexChanged += eventsView_HoveredIndexChanged;
            _eventsView.RowRemoving += eventsView_RowRemoving;
            _eventsView.ToolTipTextRequested += eventsView_ToolTipTextRequested;
            _eventsView.SizeChanged += eventsView_SizeChanged;

            _isStarted = true;
        }

        /// <summary>
        /// Detaches the handlers attached by Start; does nothing when not started.
        /// </summary>
        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }

            _eventsView.HoveredIndexChanged -= eventsView_HoveredIndexChanged;
            _eventsView.RowRemoving -= eventsView_RowRemoving;
            _eventsView.ToolTipTextRequested -= eventsView_ToolTipTextRequested;
            _eventsView.SizeChanged -= eventsView_SizeChanged;

            _isStarted = false;
        }

        public void FillEventsListView(IEnumerable<ITimelineTrackData> tracksData)
        {
            // A hidden or zero-height view is not filled; the data is kept so a later size change
            // can replay it, and passing null here also discards any earlier cached data.
            if (!_eventsView.IsVisible || _eventsView.Height <= 0 || tracksData == null)
            {
                _cachedAlerts = tracksData;
                return;
            }

            _cachedAlerts = null;

            // Fill list of flags
            List<ITimelineTrackAlertEventData> alerts = new List<ITimelineTrackAlertEventData>();
            foreach (ITimelineTrackData rawData in tracksData)
            {
                alerts.AddRange(rawData.AlertCollection);
                // Detector triggerings are taken only when they carry a flag; the other two
                // collections are added whole and filtered by the null-flag check below.
                alerts.AddRange(rawData.DetectorTriggeringCollection.Where(o => o.AlertFlag != null));
                alerts.AddRange(rawData.ExtendedCollection);
            }

            // OrderBy is stable, so alerts with an equal Begin keep their collection order.
            IOrderedEnumerable<ITimelineTrackAlertEventData> orderedAlerts = alerts.OrderBy(eventData => eventData.Range.Begin);

            // Merge pass: existing rows are expected sorted by Range.Begin, and eventsIndex marks
            // the first row not yet matched, so matching rows are kept rather than rebuilt.
            // Example: rows beginning 5, 10, 20 and alerts beginning 10, 15 remove 5, keep 10,
            // insert 15 at index 1, and the final loop removes 20.
            int eventsIndex = 0;
            ReadOnlyCollection<IListViewRow> rows = _eventsView.Rows;
            foreach (var alert in orderedAlerts)
            {
                if (alert.AlertFlag == null)
                    continue;

                // Flags start unselected here; hovering a row selects its flag again.
                alert.AlertFlag.IsSelected = false;
                TimeRange alertEventRange = alert.Range;

                // Rows starting before the current alert match no remaining alert and are removed;
                // removal repeats at eventsIndex on the row that follows.
                while (eventsIndex < rows.Count && rows[eventsIndex] != null && ((ITimelineTrackAlertEventData)rows[eventsIndex].Tag).Range.Begin < alertEventRange.Begin)
                {
                    _eventsView.RemoveRow(eventsIndex);
                }

                bool newAlertExists = false;

                // Among rows with the same start, the first one equal to the alert is kept and
                // skipped past; unequal ones are dropped.
                while (eventsIndex < rows.Count && rows[eventsIndex] != null && ((ITimelineTrackAlertEventData)rows[eventsIndex].Tag).Range.Begin == alertEventRange.Begin)
                {
                    if (alert.Equals(rows[eventsIndex].Tag))
                    {
                        eventsIndex++;
                        newAlertExists = true;
                        break;
                    }

                    _eventsView.RemoveRow(eventsIndex);
                }

                if(!newAlertExists)
                {
                    addNewAlertToEventsView(eventsIndex, alert);
                    eventsIndex++;
                }
            }

            // Rows past the last matched or inserted one belong to no alert; they are removed from
            // the end so lower indexes stay valid.
            for (int i = rows.Count - 1; i >= eventsIndex; i--)
            {
                _eventsView.RemoveRow(i);
            }
        }

        #endregion

        #region Private methods

        private void addNewAlertToEventsView(int indexToInsert, ITimelineTrackAlertEventData alertData)
        {
            ITimelineTrackFlagData flagData = alertData.AlertFlag;

            int icon;

            // Maps the flag type to an icon index from 0 to 7; any other type gets 8.
            switch (flagData.Type)
            {
                case DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType.Forward:
                    icon = 0;
                    break;

                case DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType.Backward:
                    icon = 1;
                    break;

                case DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType.Info:
                    icon = 2;
                    break;

                case DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType.Warning:
                    icon = 3;
                    break;

                case DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType.Photo:
                    icon = 4;
                    break;

                case DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType.StatusChanged:
                    icon = 5;
                    break;

                case DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType.TamperingDetector:
                    icon = 6;
                    break;

                case DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType.MotionDetector:
                    icon = 7;
                    break;

                default:
                    icon = 8;
                    break;
            }

            ListViewRow rowData = new ListViewRow(
                icon,
                new[] { getTitle(flagData) })
            {
                // The alert is stored in Tag so the handlers and the next merge can compare rows
                // and reach the alert's flag.
                Tag = alertData,
                ToolTipInfo =
                {
                    Title = flagData.ToolTipTitle,
                    Text = flagData.ToolTipText
                }
            };

            _eventsView.InsertRow(indexToInsert, rowData);
        }

        private string getTitle(ITimelineTrackFlagData flagData)
        {
            // Falls back to the tooltip title when the flag has no title.
            return flagData.Title.IsNullOrEmpty() ? flagData.ToolTipTitle : flagData.Title;
        }

        #endregion

        #region Event handlers

        private void eventsView_SizeChanged(object sender, EventArgs e)
        {
            // Replays cached data once the view is visible with a positive height.
            if (_eventsView.IsVisible && _eventsView.Height > 0 && _cachedAlerts != null)
            {
                FillEventsListView(_cachedAlerts);
                _cachedAlerts = null;
            }
        }

        private void eventsView_HoveredIndexChanged(object sender, DataEventArgs<int> e)
        {
            // Only one flag is selected at a time: every row's flag is cleared before the hovered
            // row's flag is selected.
            clearSelectionForTrackData(_eventsView.Rows
                .Select(row => row.Tag)
                .OfType<ITimelineTrackAlertEventData>()
                .Select(data => data.AlertFlag));
            setSelectionStateForFlag(e.Data, true);
        }

        private void eventsView_RowRemoving(object sender, DataEventArgs<int> e)
        {
            // A row being removed must not leave its flag selected.
            setSelectionStateForFlag(e.Data, false);
        }

        private void eventsView_ToolTipTextRequested(object sender, DataEventArgs<IListViewRow> e)
        {
            var data = e.Data.Tag as ITimelineTrackAlertEventData;

            // The tooltip text is read from the flag when requested, so it shows the flag's
            // current text rather than the text set when the row was built.
            if (data != null &&
                data.AlertFlag!=null)
                e.Data.ToolTipInfo.Text = data.AlertFlag.ToolTipText;
        }

        #endregion

        #region Selection methods

        private void setSelectionStateForFlag(int rowIndex, bool isSelected)
        {
            // An empty list and index -1 are skipped; the cast relies on rows added by
            // addNewAlertToEventsView, which hold an alert whose flag was non-null when inserted.
            if (_eventsView.Rows.Count > 0 &&
                rowIndex != -1 &&
                _eventsView.Rows[rowIndex] != null)
                ((ITimelineTrackAlertEventData)_eventsView.Rows[rowIndex].Tag).AlertFlag.IsSelected = isSelected;
        }

        private static void clearSelectionForTrackData(IEnumerable<ITimelineTrackFlagData> data)
        {
            foreach (ITimelineTrackFlagData flag in data)
            {
                // Rows whose alert has no flag yield null here and are skipped.
                if (flag != null)
                {
                    flag.IsSelected = false;
                }
            }
        }

        #endregion
    }

    #endregion
}
