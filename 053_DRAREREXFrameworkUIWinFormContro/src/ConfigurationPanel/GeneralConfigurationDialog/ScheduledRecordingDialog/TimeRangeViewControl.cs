/*
 * A WinForms user control that shows the intervals of a scheduled recording zone as grid rows and
 * raises events when the user edits them. Each row has a status image, start and end times, one
 * check box per weekday beginning at the configured first day, an all-days box and a remove
 * button, and there is a separate add button. Setting Zone rebuilds every row from the zone's
 * intervals, and each row's Tag holds its interval Id. Cell edits find the interval by that Id,
 * pass it to the column objects to apply the change, and then raise the control's events. The
 * grid's height follows its row heights, capped by the control's height minus the add button's
 * height.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static System.Windows.Forms.TextFormatFlags;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
    public class TimeRangeViewControl : UserControl
    {
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<TimeRangeViewControl>();
        /// <summary>
        /// Null means there is no zone: the grid is emptied, and the add, remove and edit handlers
        /// return early.
        /// </summary>
        private IScheduledRecordingZone _scheduledRecordingZone;
        /// <summary>
        /// A lazy LINQ query, so it is evaluated again on each enumeration and reflects the Tags
        /// current at that moment. Callers cast each Tag to DayOfWeek, so every matching column
        /// must carry a DayOfWeek Tag, which setFistDay assigns.
        /// </summary>
        private readonly IEnumerable<DataGridViewCheckBoxColumn> _checkBoxColumns;
        private readonly DayOfWeek _firstDayOfWeek = Week.FirstDayOfWeek;
        /// <summary>
        /// Index of the row treated as selected, or -1 for none; RowEnter, createInterval and the
        /// SelectedInterval setter write it, and getSelectedInterval range-checks it before use.
        /// </summary>
        private int _selectedRowIndex;
        /// <summary>
        /// Saved on every cell enter so that leaving a remove cell can restore whatever cursor was
        /// showing before the hand.
        /// </summary>
        private Cursor _currentCursor;
        /// <summary>
        /// Re-entrancy guard: changing check box cells inside updateCheckBoxes raises
        /// CellValueChanged again, and the flag stops that nested call from running another update.
        /// </summary>
        private bool _inCheckBoxesUpdate;

        private IContainer components;
        private DataGridView _dataGrid;
        private DataGridViewImageColumn _statusColumn;
        private HourSelectorColumn _startColumn;
        private HourSelectorColumn _endColumn;
        private DayOfWeekColumn _firstDayColumn;
        private DayOfWeekColumn _secondDayColumn;
        private DayOfWeekColumn _thirdDayColumn;
        private DayOfWeekColumn _fourthDayColumn;
        private DayOfWeekColumn _fifthDayColumn;
        private DayOfWeekColumn _sixthDayColumn;
        private DayOfWeekColumn _seventhDayColumn;
        private DataGridViewCheckBoxColumn _allDaysColumn;
        private ButtonStyleImageColumn _removeColumn;
        private System.Windows.Forms.Button _addNewRangeButton;

        public TimeRangeViewControl()
        {
            InitializeComponent();
            _selectedRowIndex = -1;
            // Must run before _checkBoxColumns is enumerated, because the query keeps only columns
            // whose Tag is set, and Tags are set here.
            setFistDay();

            _checkBoxColumns = _dataGrid.Columns.Cast<DataGridViewColumn>()
                .Where(column => column is DataGridViewCheckBoxColumn && column.Tag != null).Cast<DataGridViewCheckBoxColumn>();

            // Replaces the designer's fixed "From"/"To" text with localized strings.
            _startColumn.HeaderText = StringResources.Global_From;
            _endColumn.HeaderText = StringResources.Global_To;
            _dataGrid.CellPainting += dataGrid_CellPainting;
            // Overrides the designer's true, so users cannot drag the weekday columns out of the
            // order that setFistDay gave them.
            _dataGrid.AllowUserToOrderColumns = false;
            _addNewRangeButton.Click += addNewRangeButton_Click;
            _dataGrid.BackgroundColorChanged += (s, e) => BackColor = _dataGrid.BackgroundColor;
            SizeChanged += (s, e) =>
            {
                // Leaves room for the add button; updateGridSize then clamps the grid height to
                // this maximum.
                _dataGrid.MaximumSize = new Size(Width, Height - _addNewRangeButton.Height);
                updateGridSize();
            };
        }

        public event EventHandler IntervalSelected;
        public event DataEventHandler<Pair<DateTime, DateTime>> TimeRangeSelected;
        public event DataEventHandler<DateTime> StartTimeSelected;
        public event DataEventHandler<DateTime> EndTimeSelected;
        public event DataEventHandler<Pair<DayOfWeek, bool>> IntervalWeekDaySelected;
        public event DataEventHandler<IScheduledRecordingInterval> IntervalAdded;
        public event EventHandler TimeRangeUpdated;
        public event DataEventHandler<Pair<string, DayOfWeek>> DayOfWeekAdded;
        public event DataEventHandler<Pair<string, DayOfWeek>> DayOfWeekRemoved;
        public event DataEventHandler<IScheduledRecordingInterval> IntervalRemoved;

        private static void setLocalization(DayOfWeekColumn checkBoxColumn, DayOfWeek dayOfWeek)
        {
            // The Tag is the key used by addDataGridRow and SelectDayOfWeek to find the column for
            // a given day.
            checkBoxColumn.Tag = dayOfWeek;
            checkBoxColumn.HeaderText = Week.GetDayOfWeekShortName(dayOfWeek);
            checkBoxColumn.SetDayOfWeek(dayOfWeek);
        }

        private void setFistDay()
        {
            // Walks the DayOfWeekColumns in collection order and advances one day per column with
            // Week.GetNextDay, starting at _firstDayOfWeek.
            var currentDay = _firstDayOfWeek;
            _dataGrid.Columns.OfType<DayOfWeekColumn>().ForEach(column =>
            {
                setLocalization(column, currentDay);
                currentDay = Week.GetNextDay(currentDay);
            });
            _allDaysColumn.HeaderText = StringResources.ScheduledRecordingEditor_All;
        }

        public Image RemoveImage
        {
            get => _removeColumn.Image;
            set => _removeColumn.Image = value;
        }

        public Image InvalidStateImage { get; set; }
        public Image CreateNewImage { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image AddNewRangeImage
        {
            get => _addNewRangeButton.Image;
            set => _addNewRangeButton.Image = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IScheduledRecordingZone Zone
        {
            get => _scheduledRecordingZone;
            set
            {
                // Every assignment rebuilds the grid, including assigning the same zone again or
                // null.
                _scheduledRecordingZone = value;
                reinitialize();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IScheduledRecordingInterval SelectedInterval
        {
            get => getSelectedInterval();
            set
            {
                // Matches on value.Id, so value must not be null while any row has a Tag.
                var row =
                    _dataGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(item => item.Tag != null && (string) item.Tag == value.Id);
                if (row == null)
                {
                    // When no row matches, the grid's visible selection is cleared but
                    // _selectedRowIndex keeps its old value.
                    _dataGrid.ClearSelection();
                    return;
                }
                // Only the stored index changes here; the grid's current cell and highlight are
                // not moved.
                _selectedRowIndex = row.Index;
            }
        }

        public void SelectDayOfWeek(string id, DayOfWeek dayOfWeek)
        {
            // Returns silently if no row has this id or no tagged column has this day; otherwise
            // it highlights that one cell.
            var row = _dataGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(item => (string)item.Tag == id);
            if (row == null)
            {
                return;
            }

            var column = _checkBoxColumns.FirstOrDefault(item => (DayOfWeek)item.Tag == dayOfWeek);

            if (column == null)
            {
                return;
            }

            _dataGrid[column.Index, row.Index].Selected = true;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageDownButtonImageNormal { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageDownButtonImageHovered { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageDownButtonImagePressed { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image DownButtonImageNormal { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image DownButtonImageHovered { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image DownButtonImagePressed { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageUpButtonImageNormal { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageUpButtonImageHovered { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageUpButtonImagePressed { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image UpButtonImageNormal { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image UpButtonImageHovered { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image UpButtonImagePressed { get; set; }

        private IScheduledRecordingInterval getSelectedInterval()
        {
            // Returns null when the index is -1 or past the last row, or when there is no zone. It
            // also returns null if no interval in the zone has the row's Id.
            if (_selectedRowIndex < 0 || _selectedRowIndex > _dataGrid.Rows.Count - 1 || _scheduledRecordingZone == null)
            {
                return null;
            }
            return _scheduledRecordingZone.Intervals.FirstOrDefault(
                item => item.Id == (string)_dataGrid.Rows[_selectedRowIndex].Tag);
        }

        private int addDataGridRow(IScheduledRecordingInterval interval)
        {
            // Keeps only the hour and minute of Start on a dummy date, so seconds are dropped from
            // the display.
            var startTime = new DateTime(1, 1, 1, interval.Start.Hour, interval.Start.Minute, 0);
            var row = _dataGrid.Rows[_dataGrid.Rows.Add()];
            row.Cells[_startColumn.Name].Value = startTime.ToString(UpDownTimer.TimeFormat);
            // Adds Length to the start time, so a range can cross midnight: 22:30 plus 3 hours
            // gives 01:30 on the next dummy day, formatted with the same TimeFormat.
            row.Cells[_endColumn.Name].Value = (startTime + interval.Length).ToString(UpDownTimer.TimeFormat);

            // Ticks the column tagged with each day in interval.Days. The column is used without a
            // null check, so every day present must have a tagged column.
            foreach (var checkboxColumn in from day in interval.Days.Values
                                           let checkboxColumn = _checkBoxColumns.FirstOrDefault(column => (DayOfWeek)column.Tag == day)
                                           select checkboxColumn)
            {
                row.Cells[checkboxColumn.Name].Value = true;
            }

            // Recomputed after the day boxes are ticked, so the all-days box is true only when all
            // seven are set.
            updateAllDaysColumn(row);

            // Only the Invalid status gets an image; for any other status the status cell is left
            // empty.
            if (interval.EditingStatus == EditingStatus.Invalid)
            {
                row.Cells[_statusColumn.Name].Value = InvalidStateImage;
            }

            // Assigned last: while the cells above are filled with CellValueChanged attached (as
            // in createInterval), the handler sees a null Tag and returns without writing anything
            // back to the zone.
            row.Tag = interval.Id;
            return row.Index;
        }

        private void reinitialize()
        {
            // Detached so that refilling the rows does not write values back into the zone.
            _dataGrid.CellValueChanged -= dataGrid_CellValueChanged;
            _dataGrid.Rows.Clear();
            if (_scheduledRecordingZone == null)
            {
                // This path returns without re-attaching CellValueChanged. That handler is
                // attached only in the finally block below, so cell edits are not written back
                // until a non-null Zone has been set.
                updateGridSize();
                return;
            }
            try
            {
                foreach (var interval in _scheduledRecordingZone.Intervals)
                {
                    addDataGridRow(interval);
                }
            }
            finally
            {
                // In finally, so the handler comes back even if adding an interval's row throws.
                _dataGrid.CellValueChanged += dataGrid_CellValueChanged;
            }
            updateGridSize();
        }

        private void updateGridSize()
        {
            // Only the height changes; the width stays as docking sets it.
            _dataGrid.Size = new Size(_dataGrid.Width, getGridPreferredHeight());
        }

        private int getGridPreferredHeight()
        {
            // An empty MaximumSize means no cap.
            var maxHeight = _dataGrid.MaximumSize.IsEmpty ? int.MaxValue : _dataGrid.MaximumSize.Height;
            // The fixed part is the control's vertical padding counted twice, plus 2, plus the
            // header height if headers are visible. With zero padding and a 23-pixel header that
            // gives 25, and three 22-pixel rows bring the total to 91 before the cap.
            var length = 2 * Padding.Size.Height + 2;
            if (_dataGrid.ColumnHeadersVisible)
            {
                length += _dataGrid.ColumnHeadersHeight;
            }
            var gridPreferredHeigh = Math.Min(length + _dataGrid.Rows.GetRowsHeight(DataGridViewElementStates.Visible), maxHeight);
            // If the cap is smaller than the fixed part, the fixed part wins, so the header row
            // stays fully visible.
            if (gridPreferredHeigh < length)
            {
                gridPreferredHeigh = length;
            }
            return gridPreferredHeigh;
        }

        /// <summary>
        /// Needs a non-null zone; addNewRangeButton_Click is the only caller shown, and it checks
        /// this first.
        /// </summary>
        private void createInterval()
        {
#pragma warning disable CS0618 // Type or member is obsolete
            var interval = _scheduledRecordingZone.AddNewInterval();
#pragma warning restore CS0618 // Type or member is obsolete
            var index = addDataGridRow(interval);
            updateGridSize();

            // Focuses the grid and moves the current cell to the start cell of the new row, so the
            // user can type the time right away. IntervalAdded is raised only after that.
            _dataGrid.Select();
            _dataGrid.InvalidateRow(index);
            _dataGrid.CurrentCell = _dataGrid.Rows[index].Cells[_startColumn.Index];
            _selectedRowIndex = index;
            onIntervalAdded(interval);
        }

        private void draw3DText(Graphics graphics, RectangleF drawRect, string text)
        {
            using (var strFormat = new StringFormat())
            {
                strFormat.Alignment = StringAlignment.Center;
                strFormat.LineAlignment = StringAlignment.Center;

                // Draws the text centered in the cell with the grid's default cell font and color.
                TextToBitmapConverterGDI.DrawTextOnRect(text, Rectangle.Empty, drawRect, strFormat,
                    Default, _dataGrid.DefaultCellStyle.Font,
                    _dataGrid.DefaultCellStyle.ForeColor, graphics, TextToBitmapConverterGDI.GDIPlusPreferred);
            }
        }

        private int getDisplayWidth()
        {
            //exclude width of the vertical scroll bar
            var result = _dataGrid.ClientSize;
            // Looks among the grid's child controls for its vertical scroll bar and subtracts its
            // width only while it is visible.
            var vertScrollBar = _dataGrid.Controls.OfType<VScrollBar>().FirstOrDefault();
            if (vertScrollBar != null && vertScrollBar.Visible)
            {
                result.Width -= vertScrollBar.Width;
            }
            return result.Width;
        }

        private void setCheckColumnWidth()
        {
            var targetColumns = _dataGrid.Columns.OfType<DataGridViewCheckBoxColumn>().Cast<DataGridViewColumn>();
            if (!targetColumns.Any())
                return;

            // The width left after the status, remove, start and end columns. At 732 pixels with
            // the designer widths that is 732 - 16 - 24 - 166 - 166 = 360.
            var width = getDisplayWidth() - _statusColumn.Width - _removeColumn.Width - _startColumn.Width - _endColumn.Width;

            // A grid too narrow to show the fixed columns leaves the check box widths unchanged.
            if (width <= 0)
                return;

            // The remaining width is split evenly and rounded down, so eight matching columns get
            // 45 each out of 360. No column goes below its MinimumWidth, even if the total then
            // overflows.
            width = Convert.ToInt32(Math.Floor(Convert.ToDouble(width) / targetColumns.Count()));
            foreach (var column in targetColumns)
            {
                column.Width = Math.Max(width, column.MinimumWidth);
            }
        }

        private void dataGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Header rows and rows without an Id Tag clear the selection index and raise no event.
            if (e.RowIndex < 0 || _dataGrid.Rows[e.RowIndex].Tag == null)
            {
                _selectedRowIndex = -1;
                return;
            }

            _selectedRowIndex = e.RowIndex;
            onIntervalSelected();
        }

        private void dataGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (_scheduledRecordingZone == null)
            {
                return;
            }
            // Only clicks on body cells of the remove column act; the click must also match an
            // interval in the zone.
            if (e.RowIndex < 0 || e.ColumnIndex != _removeColumn.Index)
            {
                return;
            }
            var row = _dataGrid.Rows[e.RowIndex];

#pragma warning disable CS0618 // Type or member is obsolete
            var interval = _scheduledRecordingZone.Intervals.FirstOrDefault(item => item.Id == (string)row.Tag);
#pragma warning restore CS0618 // Type or member is obsolete
            if (interval != null)
            {
                // The zone removal, the full grid rebuild and the IntervalRemoved event run
                // through CallHelper.AsyncInvoke instead of inside this mouse handler. The
                // interval is captured beforehand so the event still has it after its row is gone.
                CallHelper.AsyncInvoke(() =>
                {
                    _scheduledRecordingZone.RemoveIntervalBy(interval.Id);
                    reinitialize();
                    _dataGrid.Select();
                    onIntervalRemoved(interval);
                });
            }
        }

        private void dataGrid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Saved on entry to any cell, but the hand cursor is shown only over body cells of the
            // remove column.
            _currentCursor = _dataGrid.Cursor;
            if (e.RowIndex < 0 || e.ColumnIndex != _removeColumn.Index)
            {
                return;
            }
            _dataGrid.Cursor = Cursors.Hand;
        }

        private void dataGrid_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != _removeColumn.Index)
            {
                return;
            }
            _dataGrid.Cursor = _currentCursor;
        }

        private void dataGrid_MouseUp(object sender, MouseEventArgs e)
        {
            // Any mouse release in the grid clears the pressed look of the remove button, even if
            // the press started on another cell.
            _removeColumn.ReleasePressedState();
        }

        private void dataGrid_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // New rows get the invalid image and unchecked day boxes.
            e.Row.Cells[_statusColumn.Name].Value = InvalidStateImage;
            foreach (var item in _checkBoxColumns)
            {
                e.Row.Cells[item.Name].Value = false;
            }
        }

        private void dataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Rows without an Id, such as a row still being filled by addDataGridRow, and the
            // no-zone case are ignored.
            if (_scheduledRecordingZone == null || _dataGrid.Rows[e.RowIndex].Tag == null)
            {
                return;
            }

#pragma warning disable CS0618 // Type or member is obsolete
            var editedInterval =
                _scheduledRecordingZone.Intervals.FirstOrDefault(item => item.Id == (string)_dataGrid.Rows[e.RowIndex].Tag);
#pragma warning restore CS0618 // Type or member is obsolete
            Log.Info($"dataGrid_CellValueChanged: interval {editedInterval}, column index {e.ColumnIndex}");
            if (editedInterval == null)
            {
                return;
            }

            if (_dataGrid.Columns[e.ColumnIndex] == _startColumn)
            {
                // The start column applies the new time to the interval, using the length computed
                // from both time cells.
                _startColumn.CellValueChanged(getIntervalLength(_startColumn, _endColumn, e), e.RowIndex, editedInterval);
                onTimeRangeUpdated();
                // Selects from the new start to the end of its hour, for example 08:15 to
                // 08:59:59.
                onTimeRangeSelected(editedInterval.Start,  new DateTime(1, 1, 1, editedInterval.Start.Hour, 59, 59));
                return;
            }

            if (_dataGrid.Columns[e.ColumnIndex] == _endColumn)
            {
                _endColumn.CellValueChanged(getIntervalLength(_startColumn, _endColumn, e), e.RowIndex, editedInterval);
                onTimeRangeUpdated();
                // Uses the interval after the end column has updated it. An end of 17:40 selects
                // 17:00 to 17:40.
                var endTime = editedInterval.Start + editedInterval.Length;
                onTimeRangeSelected(new DateTime(1, 1, 1, endTime.Hour, 0, 0), endTime);
                return;
            }

            var row = _dataGrid.Rows[e.RowIndex];
            if (_dataGrid.Columns[e.ColumnIndex] == _allDaysColumn)
            {
                // Copies the all-days value into every day cell; each copy reaches the day branch
                // below and writes back through dayColumn. The guard stops those nested calls from
                // recomputing the all-days box midway.
                updateCheckBoxes(() => { foreach (var item in _checkBoxColumns) row.Cells[item.Index].Value = row.Cells[_allDaysColumn.Index].Value; });
                return;
            }
            Log.Info($"_dataGrid.Columns[e.ColumnIndex] = {_dataGrid.Columns[e.ColumnIndex]}");
            var dayColumn = _dataGrid.Columns[e.ColumnIndex] as DayOfWeekColumn;
            if (dayColumn != null)
            {
                Log.Info("DayOfWeekColumn value changed.");
                // The day column updates the interval first. The all-days box is then recomputed,
                // and that change re-enters this handler, where the guard makes it do nothing.
                dayColumn.CellValueChanged(e.RowIndex, editedInterval);
                updateCheckBoxes(() => updateAllDaysColumn(row));
            }
        }

        private void updateAllDaysColumn(DataGridViewRow row)
        {
            // A null or unchecked day cell counts as not set, so new rows with empty cells show
            // all-days as false.
            row.Cells[_allDaysColumn.Index].Value = _dataGrid.Columns.OfType<DayOfWeekColumn>().All(column => (bool?)row.Cells[column.Index].Value == true);
        }

        private void updateCheckBoxes(Action action)
        {
            // Nested calls while the flag is set are dropped, not queued.
            if (!_inCheckBoxesUpdate)
            {
                _inCheckBoxesUpdate = true;
                action();
                _inCheckBoxesUpdate = false;
            }
        }

        private static TimeSpan getIntervalLength(HourSelectorColumn startColumn, HourSelectorColumn endColumn, DataGridViewCellEventArgs e)
        {
            // The variable named endTime reads cell 1, the start column, and startTime reads cell
            // 2, the end column. The result is therefore the end-cell time minus the start-cell
            // time, and it depends on those column indices.
            var endTime = HourSelectorCell.ToShortTime(endColumn.DataGridView.Rows[e.RowIndex].Cells[1].Value, DateTime.MinValue);
            var startTime = HourSelectorCell.ToShortTime(startColumn.DataGridView.Rows[e.RowIndex].Cells[2].Value, DateTime.MinValue);
            // Equal start and end times mean a full 24-hour interval, not an empty one.
            if (startTime.Hour == endTime.Hour && startTime.Minute == endTime.Minute)
            {
                return TimeSpan.FromDays(1);
            }
            var result = startTime - endTime;
            if (result.Hours < 0 || result.Minutes < 0)
            {
                // A negative difference wraps around midnight. Start 22:00 and end 02:00 give -20
                // hours, which becomes 4 hours; start 10:30 and end 10:10 give -20 minutes, which
                // becomes 23:40.
                result = new TimeSpan(0, 24, 0, 0) + result;
            }
            return result;
        }

        private void dataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (_dataGrid.CurrentCell == null)
                return;

            var column = _dataGrid.Columns[_dataGrid.CurrentCell.ColumnIndex];
            // The start and end columns report the time in the new current cell, which is raised
            // as StartTimeSelected or EndTimeSelected. Day columns are only told about the change.
            if (column == _startColumn)
            {
                var time = _startColumn.CurrentCellChanged();
                onStartTimeSelected(time);
                return;
            }

            if (column == _endColumn)
            {
                var time = _endColumn.CurrentCellChanged();
                onEndTimeSelected(time);
                return;
            }

            if (column == _statusColumn || column == _allDaysColumn || column == _removeColumn)
            {
                return;
            }

            var dayColumn = column as DayOfWeekColumn;
            dayColumn?.CurrentCellChanged();
        }

        private void dataGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Row header cells (column -1) keep their default painting.
            if (e.ColumnIndex < 0)
            {
                return;
            }

            if (e.RowIndex < 0)
            {
                DrawHeader(e);
                return;
            }

            // Body cells after the end column (the weekday, all-days and remove columns) keep
            // their default painting.
            if (e.ColumnIndex > 2)
            {
                return;
            }

            var column = _dataGrid.Columns[e.ColumnIndex];
            if (column == _statusColumn)
            {
                ScheduledRecordingStateColumnStrategy.CellPaintingHandled((DataGridViewImageColumn)column, e);
            }
            if (column == _startColumn || column == _endColumn)
            {
                ((HourSelectorColumn)column).CellPaintingHandled(e);
            }
            // Set for the status, start and end columns alike, so the grid's default painting of
            // those cells is suppressed.
            e.Handled = true;
        }

        private void DrawHeader(DataGridViewCellPaintingEventArgs e)
        {
            using (var brush = new SolidBrush(_dataGrid.ColumnHeadersDefaultCellStyle.BackColor))
            {
                e.Graphics.FillRectangle(brush, e.CellBounds);
            }
            using (var pen = new Pen(new SolidBrush(_dataGrid.GridColor)))
            {
                // Draws only the right and bottom edges, so adjacent header cells share one line.
                e.Graphics.DrawLine(pen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
            }
            draw3DText(e.Graphics, e.CellBounds, _dataGrid.Columns[e.ColumnIndex].HeaderText);
            e.Handled = true;
        }

        private void dataGrid_SizeChanged(object sender, EventArgs e)
        {
            // Wired to ClientSizeChanged, so the check box widths are also recomputed when the
            // vertical scroll bar appears or disappears.
            setCheckColumnWidth();
        }

        private void onStartTimeSelected(DateTime time)
        {
            // These helpers raise the control's events through CallHelper.Call with this control
            // as the sender.
            CallHelper.Call(StartTimeSelected, this, time);
        }

        private void onEndTimeSelected(DateTime time)
        {
            CallHelper.Call(EndTimeSelected, this, time);
        }

        private void onIntervalSelected()
        {
            CallHelper.Call(IntervalSelected, this);
        }

        private void onTimeRangeSelected(DateTime start, DateTime end)
        {
            CallHelper.Call(TimeRangeSelected, this, new Pair<DateTime, DateTime>(start, end));
        }

        private void onTimeRangeUpdated()
        {
            CallHelper.Call(TimeRangeUpdated, this);
        }

        private void onIntervalAdded(IScheduledRecordingInterval interval)
        {
            CallHelper.Call(IntervalAdded, this, interval);
        }

        private void onIntervalRemoved(IScheduledRecordingInterval interval)
        {
            CallHelper.Call(IntervalRemoved, this, interval);
        }

        private void dayColumn_DayAdded(object sender, DataEventArgs<Pair<string, DayOfWeek>> e)
        {
            // Events from the weekday columns are passed on unchanged as the control's own events.
            CallHelper.Call(DayOfWeekAdded, this, e.Data);
        }

        private void dayColumn_DayRemoved(object sender, DataEventArgs<Pair<string, DayOfWeek>> e)
        {
            CallHelper.Call(DayOfWeekRemoved, this, e.Data);
        }

        private void dayColumn_DaySelected(object sender, DataEventArgs<Pair<DayOfWeek, bool>> e)
        {
            CallHelper.Call(IntervalWeekDaySelected, this, e.Data);
        }

        private void addNewRangeButton_Click(object sender, EventArgs e)
        {
            // Clicks are ignored until a zone has been assigned.
            if (_scheduledRecordingZone == null)
            {
                return;
            }
            createInterval();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column add order fixes their indices: 0 status, 1 start, 2 end, 3 to 9 weekdays, 10 all
        /// days, 11 remove. CellPainting's index check and getIntervalLength's cell numbers rely on
        /// them, and CellValueChanged is wired later by reinitialize.
        /// </summary>
        private void InitializeComponent()
        {
            var columnHeadersCellStyle = new DataGridViewCellStyle();
            var defaultCellStyle = new DataGridViewCellStyle();
            var rowsCellStyle = new DataGridViewCellStyle();
            var startCellStyle = new DataGridViewCellStyle();
            var endCellStyle = new DataGridViewCellStyle();
            _dataGrid = new DataGridView();
            _statusColumn = new DataGridViewImageColumn();
            _startColumn = new HourSelectorColumn(new TimeSelectStartColumnStrategy());
            _endColumn = new HourSelectorColumn(new TimeSelectEndColumnStrategy());
            _firstDayColumn = new DayOfWeekColumn();
            _secondDayColumn = new DayOfWeekColumn();
            _thirdDayColumn = new DayOfWeekColumn();
            _fourthDayColumn = new DayOfWeekColumn();
            _fifthDayColumn = new DayOfWeekColumn();
            _sixthDayColumn = new DayOfWeekColumn();
            _seventhDayColumn = new DayOfWeekColumn();
            _allDaysColumn = new DataGridViewCheckBoxColumn();
            _removeColumn = new ButtonStyleImageColumn();
            _addNewRangeButton = new System.Windows.Forms.Button();
            ((ISupportInitialize)_dataGrid).BeginInit();
            SuspendLayout();
            // 
            // _addNewRangeButton
            // 
            _addNewRangeButton.Dock = DockStyle.Top;
            _addNewRangeButton.Location = new Point(191, 0);
            _addNewRangeButton.ImageAlign = ContentAlignment.MiddleCenter;
            _addNewRangeButton.Margin = new Padding(0);
            _addNewRangeButton.Name = "_addNewRangeButton";
            _addNewRangeButton.Size = new Size(25, 25);
            _addNewRangeButton.TabIndex = 0;
            // 
            // _dataGrid
            // 
            _dataGrid.AllowUserToAddRows = false;
            _dataGrid.AllowUserToDeleteRows = false;
            _dataGrid.AllowUserToOrderColumns = true;
            _dataGrid.AllowUserToResizeColumns = false;
            _dataGrid.AllowUserToResizeRows = false;
            _dataGrid.BorderStyle = BorderStyle.None;
            _dataGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            _dataGrid.CellBorderStyle = DataGridViewCellBorderStyle.Single;
            columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersCellStyle.BackColor = SystemColors.Control;
            columnHeadersCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            columnHeadersCellStyle.ForeColor = SystemColors.WindowText;
            columnHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            _dataGrid.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            _dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _dataGrid.Columns.Add(_statusColumn);
            _dataGrid.Columns.Add(_startColumn);
            _dataGrid.Columns.Add(_endColumn);
            _dataGrid.Columns.Add(_firstDayColumn);
            _dataGrid.Columns.Add(_secondDayColumn);
            _dataGrid.Columns.Add(_thirdDayColumn);
            _dataGrid.Columns.Add(_fourthDayColumn);
            _dataGrid.Columns.Add(_fifthDayColumn);
            _dataGrid.Columns.Add(_sixthDayColumn);
            _dataGrid.Columns.Add(_seventhDayColumn);
            _dataGrid.Columns.Add(_allDaysColumn);
            _dataGrid.Columns.Add(_removeColumn);
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            _dataGrid.DefaultCellStyle = defaultCellStyle;
            _dataGrid.Dock = DockStyle.Top;
            _dataGrid.Location = new Point(0, 0);
            _dataGrid.Margin = new Padding(1);
            _dataGrid.MultiSelect = false;
            _dataGrid.Name = "_dataGrid";
            _dataGrid.RowHeadersVisible = false;
            _dataGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            rowsCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            _dataGrid.RowsDefaultCellStyle = rowsCellStyle;
            _dataGrid.Size = _dataGrid.PreferredSize;
            _dataGrid.ScrollBars = ScrollBars.Vertical;
            _dataGrid.TabIndex = 2;
            _dataGrid.CellMouseClick += dataGrid_CellMouseClick;
            _dataGrid.CellMouseEnter += dataGrid_CellMouseEnter;
            _dataGrid.CellMouseLeave += dataGrid_CellMouseLeave;
            _dataGrid.CurrentCellChanged += dataGrid_CurrentCellChanged;
            _dataGrid.DefaultValuesNeeded += dataGrid_DefaultValuesNeeded;
            _dataGrid.RowEnter += dataGrid_RowEnter;
            _dataGrid.ClientSizeChanged += dataGrid_SizeChanged;
            _dataGrid.MouseUp += dataGrid_MouseUp;
            // 
            // _statusColumn
            // 
            _statusColumn.Frozen = true;
            _statusColumn.HeaderText = "";
            _statusColumn.Name = "_statusColumn";
            _statusColumn.Width = 16;
            // 
            // _startColumn
            // 
            startCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            _startColumn.DefaultCellStyle = startCellStyle;
            _startColumn.HeaderText = "From";
            _startColumn.Name = "_fromColumn";
            _startColumn.Resizable = DataGridViewTriState.False;
            _startColumn.Width = 166;
            // 
            // _endColumn
            // 
            endCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            _endColumn.DefaultCellStyle = endCellStyle;
            _endColumn.HeaderText = "To";
            _endColumn.Name = "_toColumn";
            _endColumn.Resizable = DataGridViewTriState.False;
            _endColumn.Width = 166;
            // 
            // _firstDayColumn
            // 
            _firstDayColumn.HeaderText = "[1st]";
            _firstDayColumn.Name = "_firstDayColumn";
            _firstDayColumn.Width = 50;
            _firstDayColumn.DayAdded += dayColumn_DayAdded;
            _firstDayColumn.DayRemoved += dayColumn_DayRemoved;
            _firstDayColumn.DaySelected += dayColumn_DaySelected;
            // 
            // _secondDayColumn
            // 
            _secondDayColumn.HeaderText = "[2nd]";
            _secondDayColumn.Name = "_secondDayColumn";
            _secondDayColumn.Width = 50;
            _secondDayColumn.DayAdded += dayColumn_DayAdded;
            _secondDayColumn.DayRemoved += dayColumn_DayRemoved;
            _secondDayColumn.DaySelected += dayColumn_DaySelected;
            // 
            // _thirdDayColumn
            // 
            _thirdDayColumn.HeaderText = "[3rd]";
            _thirdDayColumn.Name = "_thirdDayColumn";
            _thirdDayColumn.Width = 50;
            _thirdDayColumn.DayAdded += dayColumn_DayAdded;
            _thirdDayColumn.DayRemoved += dayColumn_DayRemoved;
            _thirdDayColumn.DaySelected += dayColumn_DaySelected;
            // 
            // _fourthDayColumn
            // 
            _fourthDayColumn.HeaderText = "[4th]";
            _fourthDayColumn.Name = "_fourthDayColumn";
            _fourthDayColumn.Width = 50;
            _fourthDayColumn.DayAdded += dayColumn_DayAdded;
            _fourthDayColumn.DayRemoved += dayColumn_DayRemoved;
            _fourthDayColumn.DaySelected += dayColumn_DaySelected;
            // 
            // _fifthDayColumn
            // 
            _fifthDayColumn.HeaderText = "[5th]";
            _fifthDayColumn.Name = "_fifthDayColumn";
            _fifthDayColumn.Width = 50;
            _fifthDayColumn.DayAdded += dayColumn_DayAdded;
            _fifthDayColumn.DayRemoved += dayColumn_DayRemoved;
            _fifthDayColumn.DaySelected += dayColumn_DaySelected;
            // 
            // _sixthDayColumn
            // 
            _sixthDayColumn.HeaderText = "[6th]";
            _sixthDayColumn.Name = "_sixthDayColumn";
            _sixthDayColumn.Width = 50;
            _sixthDayColumn.DayAdded += dayColumn_DayAdded;
            _sixthDayColumn.DayRemoved += dayColumn_DayRemoved;
            _sixthDayColumn.DaySelected += dayColumn_DaySelected;
            // 
            // _seventhDayColumn
            // 
            _seventhDayColumn.HeaderText = "[7th]";
            _seventhDayColumn.Name = "_seventhDayColumn";
            _seventhDayColumn.Width = 50;
            _seventhDayColumn.DayAdded += dayColumn_DayAdded;
            _seventhDayColumn.DayRemoved += dayColumn_DayRemoved;
            _seventhDayColumn.DaySelected += dayColumn_DaySelected;
            // 
            // _allDaysColumn
            // 
            _allDaysColumn.HeaderText = "[all]";
            _allDaysColumn.Name = "_allDaysColumn";
            _allDaysColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            _allDaysColumn.Width = 50;
            _allDaysColumn.CellTemplate = new DataGridViewAutoCommitCheckBoxCell();
            // 
            // _removeColumn
            // 
            _removeColumn.FillWeight = 24F;
            _removeColumn.HeaderText = "";
            _removeColumn.Name = "_removeColumn";
            _removeColumn.Resizable = DataGridViewTriState.True;
            _removeColumn.Width = 24;
            // 
            // TimeRangeViewControl
            // 
            Controls.Add(_addNewRangeButton);
            Controls.Add(_dataGrid);
            Name = "TimeRangeViewControl";
            Size = new Size(732, 254);
            ((ISupportInitialize)_dataGrid).EndInit();
            ResumeLayout(false);
        }
    }
}
