/*
 * Shows a week of scheduled recording intervals as seven stacked day rows under a 24-column hour
 * scale, and keeps a list of the intervals it displays. Add, update and remove calls turn each
 * interval into one range item per listed weekday. An interval that runs past midnight becomes two
 * range items, and the second one goes on the row of the following day. Every range item carries
 * the interval Id and the weekday's string id, which is how removal, selection and click handling
 * find it again. Clicks on any row go to one handler, which re-selects the range and raises
 * DailyRangeClicked with the interval Id and weekday.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
    using DRAREREX.Framework.UI.OEM;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView;
    using DRAREREX.Framework.UI.WinFormControls.SelectionDrawer;
    using DRAREREX.Framework.Utility;

    /// <summary>Represents a table view of a weekly time range.</summary>
    [InvariantAppeareranceControl]
    public class WeeklyTimeRangeViewControl : UserControl
    {
        /// <summary>Creates a new instance of the control.</summary>
        public WeeklyTimeRangeViewControl()
        {
            // InitializeComponent must run first, because every later step reads the
            // designer-created rows and labels, which stay null until it has run.
            InitializeComponent();

            // Holds every interval passed to AddInterval; RemoveInterval, UpdateInterval and click
            // handling look intervals up here by Id.
            _scheduledRecordingIntervals = new List<IScheduledRecordingInterval>();

            // In the designer the culture, OEM colors and first weekday are not applied, so the
            // hour and day labels keep their design-time texts.
            if (!ControlExtensions.IsDesignMode(this))
            {
                setupControls();
                setFistDay();
            }
            // Runs in design mode too, and is undone in Dispose.
            subscribeOnTimeRangeSelected();
        }

        /// <summary>
        /// Sets up colors and texts of the time scale and weekday labels.
        /// </summary>
        private void setupControls()
        {
            // The hour labels are mirrored and left-aligned only when the UI culture is Korean.
            bool isKorean = GlobalizationUtils.IsKorean();

            foreach (var label in _timeScaleLayoutPanel.Controls.OfType<Label3D>())
            {
                label.ForeColor = OemUiTuning.HeaderTextColor;
                // XOR with 0xFFFFFF flips the red, green and blue bytes and keeps alpha, so the
                // back color is the inverse of the text color; a white text color 0xFFFFFFFF gives
                // 0xFF000000, black.
                label.BackColor = Color.FromArgb(OemUiTuning.HeaderTextColor.ToArgb() ^ 0xFFFFFF);
                label.ColorFrom = OemUiTuning.LightBlueSteelColor;
                label.ColorTo = OemUiTuning.LightBlueSteelColor;
                // Each hour label's Tag holds its hour. For example, "13" becomes "13:00", which
                // is parsed as that time today and shown in the current culture's short time
                // format, such as 1:00 PM.
                label.Text = DateTime.Parse(string.Format("{0}:00", label.Tag)).ToShortTimeString();

                if (isKorean)
                {
                    label.MirrorText = true;
                    label.TextAlign = ContentAlignment.MiddleLeft;
                }
            }

            // This panel also holds the day rows, so OfType keeps only the seven weekday labels.
            foreach (var label in _timeRangeLayoutPanel.Controls.OfType<Label3D>())
            {
                label.ForeColor = OemUiTuning.HeaderTextColor;
                label.BackColor = Color.FromArgb(OemUiTuning.HeaderTextColor.ToArgb() ^ 0xFFFFFF);
                label.ColorFrom = OemUiTuning.LightBlueSteelColor;
                label.ColorTo = OemUiTuning.LightBlueSteelColor;
            }
        }

        /// <summary>
        /// Starting color of cells representing intervals specified for the currently selected weekday.
        /// </summary>
        [Category("Behavior"), Description("Starting color of the cells representated intervals, corresponding day of the week")]
        public Color RangeCellColorFrom
        {
            // The first row stands in for all seven. The getter reads it, and the setter does
            // nothing when the first row already has the value; otherwise it writes the value to
            // every row.
            get
            {
                return _firstTimeRangeControl.RangeCellColor;
            }
            set
            {
                if (_firstTimeRangeControl.RangeCellColor == value)
                    return;

                foreach (var control in getDailyTimeRangeViewControls())
                {
                    control.RangeCellColor = value;
                }
            }
        }

        /// <summary>
        /// Starting color of cells representing currently selected time range.
        /// </summary>
        [Category("Behavior"), Description("Starting color of the cells representated currently selected time range")]
        public Color SelectedRangeCellColor
        {
            // Same first-row rule as RangeCellColorFrom.
            get
            {
                return _firstTimeRangeControl.SelectedRangeCellColor;
            }
            set
            {
                if (_firstTimeRangeControl.SelectedRangeCellColor == value)
                    return;

                foreach (var control in getDailyTimeRangeViewControls())
                {
                    control.SelectedRangeCellColor = value;
                }
            }
        }

        /// <summary>Background image of all cells representing regular time ranges, corresponding day of the week.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image RangeCellImage
        {
            // Same first-row rule as RangeCellColorFrom.
            get
            {
                return _firstTimeRangeControl.RangeCellImage;
            }
            set
            {
                if (_firstTimeRangeControl.RangeCellImage == value)
                    return;

                foreach (var control in getDailyTimeRangeViewControls())
                {
                    control.RangeCellImage = value;
                }
            }
        }

        /// <summary>Background image of cells representing currently selected time range.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image SelectedRangeCellImage
        {
            // Same first-row rule as RangeCellColorFrom.
            get
            {
                return _firstTimeRangeControl.SelectedRangeCellImage;
            }
            set
            {
                if (_firstTimeRangeControl.SelectedRangeCellImage == value)
                    return;

                foreach (var control in getDailyTimeRangeViewControls())
                {
                    control.SelectedRangeCellImage = value;
                }
            }
        }

        /// <summary>Sets a selected interval.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IScheduledRecordingInterval SelectedInterval
        {
            get { return _selectedInterval; }
            set
            {
                // Any previous highlight is removed before the new value is stored, so assigning
                // null only clears the selection.
                ClearSelection();
                _selectedInterval = value;

                if (_selectedInterval == null)
                {
                    return;
                }

                // An interval that ends on a later calendar day than it starts runs past midnight.
                // For example, Start 22:00 with Length 4 h ends at 02:00 the next day, so both the
                // listed day and the day after are highlighted, each under the listed day's id.
                if (_selectedInterval.Start.Add(_selectedInterval.Length).Day > _selectedInterval.Start.Day)
                {
                    foreach (var dayOfWeek in _selectedInterval.Days)
                    {
                        getRequiredTimeRangeViewControl(dayOfWeek.Value).HighlightRange(_selectedInterval.Id, dayOfWeek.Key);
                        getRequiredTimeRangeViewControl(Week.GetNextDay(dayOfWeek.Value)).HighlightRange(_selectedInterval.Id, dayOfWeek.Key);
                    }
                }
                else
                {
                    // Within one day, only a length with some hours or minutes is highlighted; a
                    // zero length has no range items to highlight.
                    if (_selectedInterval.Length.Minutes > 0 || _selectedInterval.Length.Hours > 0)
                    {
                        foreach (var dayOfWeek in _selectedInterval.Days)
                        {
                            getRequiredTimeRangeViewControl(dayOfWeek.Value).HighlightRange(_selectedInterval.Id, dayOfWeek.Key);
                        }
                    }
                }
            }
        }

        /// <summary>Fires when user clicks a time range specified for any weekday.</summary>
        [Category("Focus"), Description("Occurs when clicks an interval, corresponding day of the week.")]
        public event DataEventHandler<Pair<string, DayOfWeek>> DailyRangeClicked;

        /// <summary>Selects the specified time range and corresponding day of the week.</summary>
        /// <param name="interval">Time range.</param>
        /// <param name="dayOfWeek">Corresponding day of the week.</param>
        public void SelectRangeItem(IScheduledRecordingInterval interval, DayOfWeek dayOfWeek)
        {
            // Finds the string id of the given weekday in the interval; if the interval does not
            // list that weekday, the Key is null.
            string dayOfWeekID = interval.Days.FirstOrDefault(item => item.Value == dayOfWeek).Key;

            var startTime = interval.Start;
            var finishTime = interval.Start.Add(interval.Length);

            // Past midnight the selection is split. For example, 23:00 plus 3 h selects 23:00 to
            // MaxTime on dayOfWeek and MinTime to 02:00 on the next day, with AddDays(-1) moving
            // the finish back to the start's date.
            if (finishTime.Day != startTime.Day)
            {
                setSelectedRange(new ScheduledRecordingRangeItem(interval.Id, dayOfWeekID, startTime, ScheduledRecordingRangeItem.MaxTime), dayOfWeek);
                setSelectedRange(new ScheduledRecordingRangeItem(interval.Id, dayOfWeekID, ScheduledRecordingRangeItem.MinTime, finishTime.AddDays(-1)), Week.GetNextDay(dayOfWeek));
            }
            else if (interval.Length.Hours > 0 || interval.Length.Minutes > 0 || interval.Length == TimeSpan.FromDays(1))
            {
                // Reached only for a same-day interval with some hours or minutes, or exactly one
                // day of length; otherwise nothing is selected.
                setSelectedRange(new ScheduledRecordingRangeItem(interval.Id, dayOfWeekID, startTime, finishTime), dayOfWeek);
            }
        }

        /// <summary>Adds a new time interval.</summary>
        /// <param name="interval">Time range to be added.</param>
        public void AddInterval(IScheduledRecordingInterval interval)
        {
            // Ranges are built for every listed weekday before the interval is stored and
            // selected.
            var startTime = interval.Start;
            var finishTime = interval.Start.Add(interval.Length);

            if (finishTime.Day != startTime.Day)
            {
                // Moves the finish back onto the start's date, so the next day's part runs from
                // MinTime to the finish's time of day. For example, Monday 22:00 plus 5 h puts
                // 22:00 to MaxTime on Monday and MinTime to 03:00 on Tuesday.
                finishTime = finishTime.AddDays(-1);

                foreach (var dayOfWeek in interval.Days)
                {
                    // Both halves carry the listed day's id, so RemoveInterval and RemoveDayOfWeek
                    // can find the next-day half by that id.
                    getRequiredTimeRangeViewControl(dayOfWeek.Value).AddRange(new ScheduledRecordingRangeItem(interval.Id, dayOfWeek.Key, startTime, ScheduledRecordingRangeItem.MaxTime));
                    getRequiredTimeRangeViewControl(Week.GetNextDay(dayOfWeek.Value)).AddRange(new ScheduledRecordingRangeItem(interval.Id, dayOfWeek.Key, ScheduledRecordingRangeItem.MinTime, finishTime));
                }
            }
            else
            {
                if (interval.Length.Hours > 0 || interval.Length.Minutes > 0 || interval.Length == TimeSpan.FromDays(1))
                {
                    foreach (var dayOfWeek in interval.Days)
                    {
                        getRequiredTimeRangeViewControl(dayOfWeek.Value).AddRange(new ScheduledRecordingRangeItem(interval.Id, dayOfWeek.Key, startTime, finishTime));
                    }
                }
            }
            // The list is not checked for an existing Id, so adding the same Id twice stores it
            // twice.
            _scheduledRecordingIntervals.Add(interval);
            // Assigning through the property clears the previous highlight and highlights the new
            // interval on every row it touches.
            SelectedInterval = interval;
        }

        /// <summary>Removes time interval that match specified ID.</summary>
        /// <param name="id">ID of time range to be removed.</param>
        public void RemoveInterval(string id)
        {
            // An unknown Id is ignored; only the first stored interval with the Id is removed.
            var scheduledRecordingInterval = _scheduledRecordingIntervals.FirstOrDefault(item => item.Id == id);
            if (scheduledRecordingInterval == null)
                return;

            // Every row is asked to drop every day id of the interval. This also catches the
            // next-day halves of intervals that run past midnight, because those sit on a
            // different row under the same day id.
            foreach (var control in getDailyTimeRangeViewControls())
            {
                foreach (var dayOfWeek in scheduledRecordingInterval.Days)
                {
                    control.RemoveRange(scheduledRecordingInterval.Id, dayOfWeek.Key);
                }
            }
            _scheduledRecordingIntervals.Remove(scheduledRecordingInterval);

            // Removes any highlight, including one on the removed interval.
            ClearSelection();
        }

        /// <summary>Updates time interval.</summary>
        /// <param name="interval">Time range to be updated.</param>
        public void UpdateInterval(IScheduledRecordingInterval interval)
        {
            if (interval == null)
                return;

            // Matched by Id, so the updated object may be a different instance from the stored
            // one; an Id that is not stored is ignored.
            var scheduledRecordingInterval = _scheduledRecordingIntervals.FirstOrDefault(item => item.Id == interval.Id);
            if (scheduledRecordingInterval == null)
                return;

            // Removal must come first, because ranges are keyed by interval Id and day id; adding
            // first and then removing by the same Id would erase the new ranges too. AddInterval
            // then stores the new object and selects it.
            RemoveInterval(scheduledRecordingInterval.Id);
            AddInterval(interval);
        }

        /// <summary>Adds interval for the specified weekday.</summary>
        /// <param name="interval">Time range.</param>
        /// <param name="dayOfWeek">Weekday to be added.</param>
        /// <param name="dayOfWeekId">ID of weekday represented by time interval.</param>
        public void AddDayOfWeek(IScheduledRecordingInterval interval, string dayOfWeekId, DayOfWeek dayOfWeek)
        {
            // A null interval is only logged; nothing is added.
            if (interval == null)
            {
                Log.Error($"Interval is equal to null while add day {dayOfWeek}.");
                return;
            }

            // Adds ranges for this one weekday only; _scheduledRecordingIntervals and the
            // selection are left unchanged.
            var startTime = interval.Start;
            var finishTime = interval.Start.Add(interval.Length);

            // Same midnight split as AddInterval, with dayOfWeekId labelling both halves.
            if (startTime.Day != finishTime.Day)
            {
                getRequiredTimeRangeViewControl(dayOfWeek).AddRange(new ScheduledRecordingRangeItem(interval.Id,
                    dayOfWeekId, startTime, ScheduledRecordingRangeItem.MaxTime));
                finishTime = finishTime.AddDays(-1);
                getRequiredTimeRangeViewControl(Week.GetNextDay(dayOfWeek)).AddRange(new ScheduledRecordingRangeItem(
                    interval.Id, dayOfWeekId, ScheduledRecordingRangeItem.MinTime, finishTime));
            }
            else
            {
                // A zero-length interval adds nothing.
                if (startTime != finishTime)
                {
                    getRequiredTimeRangeViewControl(dayOfWeek).AddRange(new ScheduledRecordingRangeItem(interval.Id,
                        dayOfWeekId, startTime, finishTime));
                }
            }
        }

        /// <summary>Removes the specified weekday.</summary>
        /// <param name="interval">Time range.</param>
        /// <param name="dayOfWeek">Weekday to be removed.</param>
        /// <param name="dayOfWeekId">ID of weekday to be removed.</param>
        public void RemoveDayOfWeek(IScheduledRecordingInterval interval, string dayOfWeekId, DayOfWeek dayOfWeek)
        {
            // A null interval is only logged; nothing is removed.
            if (interval == null)
            {
                Log.Error($"Interval is equal to null while remove day {dayOfWeek}.");
            }
            else
            {
                var finishTime = interval.Start.Add(interval.Length);
                // Mirrors the add split: an interval that ends on a later day has one range on
                // this row and one on the next day's row, and both are removed under dayOfWeekId.
                if (finishTime.Day > interval.Start.Day)
                {
                    getRequiredTimeRangeViewControl(dayOfWeek).RemoveRange(interval.Id, dayOfWeekId);
                    getRequiredTimeRangeViewControl(Week.GetNextDay(dayOfWeek)).RemoveRange(interval.Id, dayOfWeekId);
                }
                else if (interval.Length.Hours > 0 || interval.Length.Minutes > 0)
                {
                    // A same-day interval with no hours or minutes had no range added, so nothing
                    // is removed for it.
                    getRequiredTimeRangeViewControl(dayOfWeek).RemoveRange(interval.Id, dayOfWeekId);
                }
            }
        }

        /// <summary>Removes highlightment for the selected range.</summary>
        public void ClearSelection()
        {
            // Drops the highlighted range on every row.
            foreach (var control in getDailyTimeRangeViewControls())
            {
                control.ClearSelection();
            }

            // The cast assumes every child of the hour-scale panel is a Label3D, as
            // InitializeComponent creates them.
            foreach (Label3D control in _timeScaleLayoutPanel.Controls)
            {
                // Restores each hour label's flat color and gives it a new selection drawer sized
                // to its current bounds.
                control.ColorFrom = control.ColorTo = OemUiTuning.LightBlueSteelColor;
                control.SelectionDrawer = new FullSelectionDrawer(control.Bounds);
            }
        }

        /// <summary>Removes all time ranges.</summary>
        public void Clear()
        {
            // Empties every row and forgets all stored intervals and the selected interval,
            // without raising any event.
            foreach (var control in getDailyTimeRangeViewControls())
            {
                control.Clear();
            }
            _scheduledRecordingIntervals.Clear();

            _selectedInterval = null;
        }

        /// <summary>Retrieves dialy time range view controls.</summary>
        /// <returns><see cref="DailyTimeRangeViewControl"/></returns>
        private IEnumerable<DailyTimeRangeViewControl> getDailyTimeRangeViewControls()
        {
            // The panel also holds the day labels, so only the day rows pass the filter; the
            // sequence is lazy, is read anew on each call and follows panel order.
            return _timeRangeLayoutPanel.Controls.Cast<Control>().Where(item => item is DailyTimeRangeViewControl).Cast<DailyTimeRangeViewControl>();
        }

        /// <summary>Retrieves daily time range view control.</summary>
        /// <param name="weekDay">Week day.</param>
        /// <returns><see cref="DailyTimeRangeViewControl"/></returns>
        private DailyTimeRangeViewControl getRequiredTimeRangeViewControl(DayOfWeek weekDay)
        {
            // Returns null when no row shows the weekday; setSelectedRange turns that into a Guard
            // failure.
            return getDailyTimeRangeViewControls().FirstOrDefault(control => control.WeekDay == weekDay);
        }

        /// <summary>
        /// Sets fist day of week.
        /// </summary>
        private void setFistDay()
        {
            // Rows are chained from the week's first day, and each row below takes the day after
            // the one above it.
            _firstTimeRangeControl.WeekDay = _firstDayOfWeek;
            _secondTimeRangeControl.WeekDay = Week.GetNextDay(_firstTimeRangeControl.WeekDay);
            _thirdTimeRangeControl.WeekDay = Week.GetNextDay(_secondTimeRangeControl.WeekDay);
            _fourthTimeRangeControl.WeekDay = Week.GetNextDay(_thirdTimeRangeControl.WeekDay);
            _fifthTimeRangeControl.WeekDay = Week.GetNextDay(_fourthTimeRangeControl.WeekDay);
            _sixthTimeRangeControl.WeekDay = Week.GetNextDay(_fifthTimeRangeControl.WeekDay);
            _seventhTimeRangeControl.WeekDay = Week.GetNextDay(_sixthTimeRangeControl.WeekDay);

            // Labels are set after all rows, so each label reads its own row's final weekday and
            // matches the row beside it.
            _firstDayLabel.Text = Week.GetDayOfWeekFullName(_firstTimeRangeControl.WeekDay);
            _secondDayLabel.Text = Week.GetDayOfWeekFullName(_secondTimeRangeControl.WeekDay);
            _thirdDayLabel.Text = Week.GetDayOfWeekFullName(_thirdTimeRangeControl.WeekDay);
            _fourthDayLabel.Text = Week.GetDayOfWeekFullName(_fourthTimeRangeControl.WeekDay);
            _fifthDayLabel.Text = Week.GetDayOfWeekFullName(_fifthTimeRangeControl.WeekDay);
            _sixthDayLabel.Text = Week.GetDayOfWeekFullName(_sixthTimeRangeControl.WeekDay);
            _seventhDayLabel.Text = Week.GetDayOfWeekFullName(_seventhTimeRangeControl.WeekDay);
        }

        /// <summary>
        ///  Set selection event for time ranges
        /// </summary>
        private void subscribeOnTimeRangeSelected()
        {
            // All seven rows share one handler; unsubscribeOnTimeRangeSelected must detach the
            // same seven.
            _firstTimeRangeControl.RangeClicked += onTimeRangeClicked;
            _secondTimeRangeControl.RangeClicked += onTimeRangeClicked;
            _thirdTimeRangeControl.RangeClicked += onTimeRangeClicked;
            _fourthTimeRangeControl.RangeClicked += onTimeRangeClicked;
            _fifthTimeRangeControl.RangeClicked += onTimeRangeClicked;
            _sixthTimeRangeControl.RangeClicked += onTimeRangeClicked;
            _seventhTimeRangeControl.RangeClicked += onTimeRangeClicked;
        }

        /// <summary>
        ///  Remove selection event for time ranges
        /// </summary>
        private void unsubscribeOnTimeRangeSelected()
        {
            // Called from Dispose to detach the handler from every row.
            _firstTimeRangeControl.RangeClicked -= onTimeRangeClicked;
            _secondTimeRangeControl.RangeClicked -= onTimeRangeClicked;
            _thirdTimeRangeControl.RangeClicked -= onTimeRangeClicked;
            _fourthTimeRangeControl.RangeClicked -= onTimeRangeClicked;
            _fifthTimeRangeControl.RangeClicked -= onTimeRangeClicked;
            _sixthTimeRangeControl.RangeClicked -= onTimeRangeClicked;
            _seventhTimeRangeControl.RangeClicked -= onTimeRangeClicked;
        }

        /// <summary>
        /// Sets selected daily time rage.
        /// </summary>
        /// <param name="range">Time range.</param>
        /// <param name="dayOfWeek">Week day.</param>
        private void setSelectedRange(ScheduledRecordingRangeItem range, DayOfWeek dayOfWeek)
        {
            // Sets SelectedRange only on the row of the given day; selections on other rows are
            // not touched here.
            Guard.ArgumentNotNull(getRequiredTimeRangeViewControl(dayOfWeek), "DailyTimeRangeViewControl").SelectedRange = range;
        }

        /// <summary>
        /// Process clicking on time range.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments of event.</param>
        private void onTimeRangeClicked(object sender, DataEventArgs<ScheduledRecordingRangeItem> e)
        {
            // Sets the field directly and bypasses the SelectedInterval setter, so highlights are
            // neither cleared nor redrawn. A click on a range whose Id is no longer stored leaves
            // the field null and raises nothing.
            _selectedInterval = _scheduledRecordingIntervals.FirstOrDefault(item => item.Id == e.Data.IntervalID);
            if (_selectedInterval == null)
                return;

            // Rows are searched in panel order, and only the first row holding a range with this
            // interval Id and day id is selected. For an interval past midnight, that is whichever
            // of its two rows comes first, not necessarily the clicked one.
            foreach (var control in getDailyTimeRangeViewControls())
            {
                var range = control.GetRange(e.Data.IntervalID, e.Data.DayOfWeekID);
                if (range != null)
                {
                    control.SelectedRange = range;
                    break;
                }
            }

            // Reports the interval Id and the weekday that the clicked range's day id maps to in
            // the interval's Days.
            CallHelper.Call(DailyRangeClicked, this, new Pair<string, DayOfWeek>
            {
                First = _selectedInterval.Id,
                Second = _selectedInterval.Days[e.Data.DayOfWeekID]
            });
        }

        /// <summary>
        /// Clear resources.
        /// </summary>
        /// <param name="disposing">True - clear managed resources, else false.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached before the designer components are disposed; when disposing is
            // false, only the base class runs.
            if (disposing)
            {
                unsubscribeOnTimeRangeSelected();

                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(WeeklyTimeRangeViewControl));
            _timeScaleLayoutPanel = new NonFlickerTableLayoutPanel();
            _h00Label = new Label3D(components);
            _h01Label = new Label3D(components);
            _h02Label = new Label3D(components);
            _h03Label = new Label3D(components);
            _h04Label = new Label3D(components);
            _h05Label = new Label3D(components);
            _h06Label = new Label3D(components);
            _h07Label = new Label3D(components);
            _h08Label = new Label3D(components);
            _h09Label = new Label3D(components);
            _h10Label = new Label3D(components);
            _h11Label = new Label3D(components);
            _h12Label = new Label3D(components);
            _h13Label = new Label3D(components);
            _h14Label = new Label3D(components);
            _h15Label = new Label3D(components);
            _h16Label = new Label3D(components);
            _h17Label = new Label3D(components);
            _h18Label = new Label3D(components);
            _h19Label = new Label3D(components);
            _h20Label = new Label3D(components);
            _h21Label = new Label3D(components);
            _h22Label = new Label3D(components);
            _h23Label = new Label3D(components);
            _timeRangeLayoutPanel = new NonFlickerTableLayoutPanel();
            _firstDayLabel = new Label3D(components);
            _secondDayLabel = new Label3D(components);
            _thirdDayLabel = new Label3D(components);
            _fourthDayLabel = new Label3D(components);
            _fifthDayLabel = new Label3D(components);
            _sixthDayLabel = new Label3D(components);
            _seventhDayLabel = new Label3D(components);
            _firstTimeRangeControl = new DailyTimeRangeViewControl();
            _secondTimeRangeControl = new DailyTimeRangeViewControl();
            _thirdTimeRangeControl = new DailyTimeRangeViewControl();
            _fourthTimeRangeControl = new DailyTimeRangeViewControl();
            _fifthTimeRangeControl = new DailyTimeRangeViewControl();
            _sixthTimeRangeControl = new DailyTimeRangeViewControl();
            _seventhTimeRangeControl = new DailyTimeRangeViewControl();
            _timeScaleLayoutPanel.SuspendLayout();
            _timeRangeLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _timeScaleLayoutPanel
            // 
            _timeScaleLayoutPanel.BackColor = Color.Transparent;
            _timeScaleLayoutPanel.ColumnCount = 25;
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            _timeScaleLayoutPanel.Controls.Add(_h00Label, 1, 0);
            _timeScaleLayoutPanel.Controls.Add(_h01Label, 2, 0);
            _timeScaleLayoutPanel.Controls.Add(_h02Label, 3, 0);
            _timeScaleLayoutPanel.Controls.Add(_h03Label, 4, 0);
            _timeScaleLayoutPanel.Controls.Add(_h04Label, 5, 0);
            _timeScaleLayoutPanel.Controls.Add(_h05Label, 6, 0);
            _timeScaleLayoutPanel.Controls.Add(_h06Label, 7, 0);
            _timeScaleLayoutPanel.Controls.Add(_h07Label, 8, 0);
            _timeScaleLayoutPanel.Controls.Add(_h08Label, 9, 0);
            _timeScaleLayoutPanel.Controls.Add(_h09Label, 10, 0);
            _timeScaleLayoutPanel.Controls.Add(_h10Label, 11, 0);
            _timeScaleLayoutPanel.Controls.Add(_h11Label, 12, 0);
            _timeScaleLayoutPanel.Controls.Add(_h12Label, 13, 0);
            _timeScaleLayoutPanel.Controls.Add(_h13Label, 14, 0);
            _timeScaleLayoutPanel.Controls.Add(_h14Label, 15, 0);
            _timeScaleLayoutPanel.Controls.Add(_h15Label, 16, 0);
            _timeScaleLayoutPanel.Controls.Add(_h16Label, 17, 0);
            _timeScaleLayoutPanel.Controls.Add(_h17Label, 18, 0);
            _timeScaleLayoutPanel.Controls.Add(_h18Label, 19, 0);
            _timeScaleLayoutPanel.Controls.Add(_h19Label, 20, 0);
            _timeScaleLayoutPanel.Controls.Add(_h20Label, 21, 0);
            _timeScaleLayoutPanel.Controls.Add(_h21Label, 22, 0);
            _timeScaleLayoutPanel.Controls.Add(_h22Label, 23, 0);
            _timeScaleLayoutPanel.Controls.Add(_h23Label, 24, 0);
            _timeScaleLayoutPanel.Dock = DockStyle.Top;
            _timeScaleLayoutPanel.Location = new Point(0, 154);
            _timeScaleLayoutPanel.Name = "_timeScaleLayoutPanel";
            _timeScaleLayoutPanel.RowCount = 1;
            _timeScaleLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _timeScaleLayoutPanel.Size = new Size(732, 75);
            _timeScaleLayoutPanel.TabIndex = 1;
            // 
            // _h00Label
            // 
            _h00Label.ColorFrom = SystemColors.Control;
            _h00Label.ColorTo = SystemColors.ControlDark;
            _h00Label.Dock = DockStyle.Fill;
            _h00Label.Font = new Font("Tahoma", 8.25F);
            _h00Label.Gradient = LinearGradientMode.Horizontal;
            _h00Label.Location = new Point(156, 0);
            _h00Label.Margin = new Padding(0);
            _h00Label.MirrorText = false;
            _h00Label.Name = "_h00Label";
            _h00Label.Padding = new Padding(0, 1, 0, 0);
            _h00Label.ShowGradient = true;
            _h00Label.SingleLineText = true;
            _h00Label.Size = new Size(24, 75);
            _h00Label.TabIndex = 0;
            _h00Label.Tag = "0";
            _h00Label.Text = "00:00 - 01:00";
            _h00Label.TextAlign = ContentAlignment.MiddleRight;
            _h00Label.TextStyle = Style3D.Indented;
            _h00Label.VerticalText = true;
            // 
            // _h01Label
            // 
            _h01Label.ColorFrom = SystemColors.Control;
            _h01Label.ColorTo = SystemColors.ControlDark;
            _h01Label.Dock = DockStyle.Fill;
            _h01Label.Font = new Font("Tahoma", 8.25F);
            _h01Label.Gradient = LinearGradientMode.Horizontal;
            _h01Label.Location = new Point(180, 0);
            _h01Label.Margin = new Padding(0);
            _h01Label.MirrorText = false;
            _h01Label.Name = "_h01Label";
            _h01Label.Padding = new Padding(0, 1, 0, 0);
            _h01Label.ShowGradient = true;
            _h01Label.SingleLineText = true;
            _h01Label.Size = new Size(24, 75);
            _h01Label.TabIndex = 1;
            _h01Label.Tag = "1";
            _h01Label.Text = "01:00 - 02:00";
            _h01Label.TextAlign = ContentAlignment.MiddleRight;
            _h01Label.TextStyle = Style3D.Indented;
            _h01Label.VerticalText = true;
            // 
            // _h02Label
            // 
            _h02Label.ColorFrom = SystemColors.Control;
            _h02Label.ColorTo = SystemColors.ControlDark;
            _h02Label.Dock = DockStyle.Fill;
            _h02Label.Font = new Font("Tahoma", 8.25F);
            _h02Label.Gradient = LinearGradientMode.Horizontal;
            _h02Label.Location = new Point(204, 0);
            _h02Label.Margin = new Padding(0);
            _h02Label.MirrorText = false;
            _h02Label.Name = "_h02Label";
            _h02Label.Padding = new Padding(0, 1, 0, 0);
            _h02Label.ShowGradient = true;
            _h02Label.SingleLineText = true;
            _h02Label.Size = new Size(24, 75);
            _h02Label.TabIndex = 2;
            _h02Label.Tag = "2";
            _h02Label.Text = "02:00 - 03:00";
            _h02Label.TextAlign = ContentAlignment.MiddleRight;
            _h02Label.TextStyle = Style3D.Indented;
            _h02Label.VerticalText = true;
            // 
            // _h03Label
            // 
            _h03Label.ColorFrom = SystemColors.Control;
            _h03Label.ColorTo = SystemColors.ControlDark;
            _h03Label.Dock = DockStyle.Fill;
            _h03Label.Font = new Font("Tahoma", 8.25F);
            _h03Label.Gradient = LinearGradientMode.Horizontal;
            _h03Label.Location = new Point(228, 0);
            _h03Label.Margin = new Padding(0);
            _h03Label.MirrorText = false;
            _h03Label.Name = "_h03Label";
            _h03Label.Padding = new Padding(0, 1, 0, 0);
            _h03Label.ShowGradient = true;
            _h03Label.SingleLineText = true;
            _h03Label.Size = new Size(24, 75);
            _h03Label.TabIndex = 3;
            _h03Label.Tag = "3";
            _h03Label.Text = "03:00 - 04:00";
            _h03Label.TextAlign = ContentAlignment.MiddleRight;
            _h03Label.TextStyle = Style3D.Indented;
            _h03Label.VerticalText = true;
            // 
            // _h04Label
            // 
            _h04Label.ColorFrom = SystemColors.Control;
            _h04Label.ColorTo = SystemColors.ControlDark;
            _h04Label.Dock = DockStyle.Fill;
            _h04Label.Font = new Font("Tahoma", 8.25F);
            _h04Label.Gradient = LinearGradientMode.Horizontal;
            _h04Label.Location = new Point(252, 0);
            _h04Label.Margin = new Padding(0);
            _h04Label.MirrorText = false;
            _h04Label.Name = "_h04Label";
            _h04Label.Padding = new Padding(0, 1, 0, 0);
            _h04Label.ShowGradient = true;
            _h04Label.SingleLineText = true;
            _h04Label.Size = new Size(24, 75);
            _h04Label.TabIndex = 4;
            _h04Label.Tag = "4";
            _h04Label.Text = "04:00 - 05:00";
            _h04Label.TextAlign = ContentAlignment.MiddleRight;
            _h04Label.TextStyle = Style3D.Indented;
            _h04Label.VerticalText = true;
            // 
            // _h05Label
            // 
            _h05Label.ColorFrom = SystemColors.Control;
            _h05Label.ColorTo = SystemColors.ControlDark;
            _h05Label.Dock = DockStyle.Fill;
            _h05Label.Font = new Font("Tahoma", 8.25F);
            _h05Label.Gradient = LinearGradientMode.Horizontal;
            _h05Label.Location = new Point(276, 0);
            _h05Label.Margin = new Padding(0);
            _h05Label.MirrorText = false;
            _h05Label.Name = "_h05Label";
            _h05Label.Padding = new Padding(0, 1, 0, 0);
            _h05Label.ShowGradient = true;
            _h05Label.SingleLineText = true;
            _h05Label.Size = new Size(24, 75);
            _h05Label.TabIndex = 5;
            _h05Label.Tag = "5";
            _h05Label.Text = "05:00 - 06:00";
            _h05Label.TextAlign = ContentAlignment.MiddleRight;
            _h05Label.TextStyle = Style3D.Indented;
            _h05Label.VerticalText = true;
            // 
            // _h06Label
            // 
            _h06Label.ColorFrom = SystemColors.Control;
            _h06Label.ColorTo = SystemColors.ControlDark;
            _h06Label.Dock = DockStyle.Fill;
            _h06Label.Font = new Font("Tahoma", 8.25F);
            _h06Label.Gradient = LinearGradientMode.Horizontal;
            _h06Label.Location = new Point(300, 0);
            _h06Label.Margin = new Padding(0);
            _h06Label.MirrorText = false;
            _h06Label.Name = "_h06Label";
            _h06Label.Padding = new Padding(0, 1, 0, 0);
            _h06Label.ShowGradient = true;
            _h06Label.SingleLineText = true;
            _h06Label.Size = new Size(24, 75);
            _h06Label.TabIndex = 6;
            _h06Label.Tag = "6";
            _h06Label.Text = "06:00 - 07:00";
            _h06Label.TextAlign = ContentAlignment.MiddleRight;
            _h06Label.TextStyle = Style3D.Indented;
            _h06Label.VerticalText = true;
            // 
            // _h07Label
            // 
            _h07Label.ColorFrom = SystemColors.Control;
            _h07Label.ColorTo = SystemColors.ControlDark;
            _h07Label.Dock = DockStyle.Fill;
            _h07Label.Font = new Font("Tahoma", 8.25F);
            _h07Label.Gradient = LinearGradientMode.Horizontal;
            _h07Label.Location = new Point(324, 0);
            _h07Label.Margin = new Padding(0);
            _h07Label.MirrorText = false;
            _h07Label.Name = "_h07Label";
            _h07Label.Padding = new Padding(0, 1, 0, 0);
            _h07Label.ShowGradient = true;
            _h07Label.SingleLineText = true;
            _h07Label.Size = new Size(24, 75);
            _h07Label.TabIndex = 7;
            _h07Label.Tag = "7";
            _h07Label.Text = "07:00 - 08:00";
            _h07Label.TextAlign = ContentAlignment.MiddleRight;
            _h07Label.TextStyle = Style3D.Indented;
            _h07Label.VerticalText = true;
            // 
            // _h08Label
            // 
            _h08Label.ColorFrom = SystemColors.Control;
            _h08Label.ColorTo = SystemColors.ControlDark;
            _h08Label.Dock = DockStyle.Fill;
            _h08Label.Font = new Font("Tahoma", 8.25F);
            _h08Label.Gradient = LinearGradientMode.Horizontal;
            _h08Label.Location = new Point(348, 0);
            _h08Label.Margin = new Padding(0);
            _h08Label.MirrorText = false;
            _h08Label.Name = "_h08Label";
            _h08Label.Padding = new Padding(0, 1, 0, 0);
            _h08Label.ShowGradient = true;
            _h08Label.SingleLineText = true;
            _h08Label.Size = new Size(24, 75);
            _h08Label.TabIndex = 8;
            _h08Label.Tag = "8";
            _h08Label.Text = "08:00 - 09:00";
            _h08Label.TextAlign = ContentAlignment.MiddleRight;
            _h08Label.TextStyle = Style3D.Indented;
            _h08Label.VerticalText = true;
            // 
            // _h09Label
            // 
            _h09Label.ColorFrom = SystemColors.Control;
            _h09Label.ColorTo = SystemColors.ControlDark;
            _h09Label.Dock = DockStyle.Fill;
            _h09Label.Font = new Font("Tahoma", 8.25F);
            _h09Label.Gradient = LinearGradientMode.Horizontal;
            _h09Label.Location = new Point(372, 0);
            _h09Label.Margin = new Padding(0);
            _h09Label.MirrorText = false;
            _h09Label.Name = "_h09Label";
            _h09Label.Padding = new Padding(0, 1, 0, 0);
            _h09Label.ShowGradient = true;
            _h09Label.SingleLineText = true;
            _h09Label.Size = new Size(24, 75);
            _h09Label.TabIndex = 9;
            _h09Label.Tag = "9";
            _h09Label.Text = "09:00 - 10:00";
            _h09Label.TextAlign = ContentAlignment.MiddleRight;
            _h09Label.TextStyle = Style3D.Indented;
            _h09Label.VerticalText = true;
            // 
            // _h10Label
            // 
            _h10Label.ColorFrom = SystemColors.Control;
            _h10Label.ColorTo = SystemColors.ControlDark;
            _h10Label.Dock = DockStyle.Fill;
            _h10Label.Font = new Font("Tahoma", 8.25F);
            _h10Label.Gradient = LinearGradientMode.Horizontal;
            _h10Label.Location = new Point(396, 0);
            _h10Label.Margin = new Padding(0);
            _h10Label.MirrorText = false;
            _h10Label.Name = "_h10Label";
            _h10Label.Padding = new Padding(0, 1, 0, 0);
            _h10Label.ShowGradient = true;
            _h10Label.SingleLineText = true;
            _h10Label.Size = new Size(24, 75);
            _h10Label.TabIndex = 10;
            _h10Label.Tag = "10";
            _h10Label.Text = "10:00 - 11:00";
            _h10Label.TextAlign = ContentAlignment.MiddleRight;
            _h10Label.TextStyle = Style3D.Indented;
            _h10Label.VerticalText = true;
            // 
            // _h11Label
            // 
            _h11Label.ColorFrom = SystemColors.Control;
            _h11Label.ColorTo = SystemColors.ControlDark;
            _h11Label.Dock = DockStyle.Fill;
            _h11Label.Font = new Font("Tahoma", 8.25F);
            _h11Label.Gradient = LinearGradientMode.Horizontal;
            _h11Label.Location = new Point(420, 0);
            _h11Label.Margin = new Padding(0);
            _h11Label.MirrorText = false;
            _h11Label.Name = "_h11Label";
            _h11Label.Padding = new Padding(0, 1, 0, 0);
            _h11Label.ShowGradient = true;
            _h11Label.SingleLineText = true;
            _h11Label.Size = new Size(24, 75);
            _h11Label.TabIndex = 11;
            _h11Label.Tag = "11";
            _h11Label.Text = "11:00 - 12:00";
            _h11Label.TextAlign = ContentAlignment.MiddleRight;
            _h11Label.TextStyle = Style3D.Indented;
            _h11Label.VerticalText = true;
            // 
            // _h12Label
            // 
            _h12Label.ColorFrom = SystemColors.Control;
            _h12Label.ColorTo = SystemColors.ControlDark;
            _h12Label.Dock = DockStyle.Fill;
            _h12Label.Font = new Font("Tahoma", 8.25F);
            _h12Label.Gradient = LinearGradientMode.Horizontal;
            _h12Label.Location = new Point(444, 0);
            _h12Label.Margin = new Padding(0);
            _h12Label.MirrorText = false;
            _h12Label.Name = "_h12Label";
            _h12Label.Padding = new Padding(0, 1, 0, 0);
            _h12Label.ShowGradient = true;
            _h12Label.SingleLineText = true;
            _h12Label.Size = new Size(24, 75);
            _h12Label.TabIndex = 12;
            _h12Label.Tag = "12";
            _h12Label.Text = "12:00 - 13:00";
            _h12Label.TextAlign = ContentAlignment.MiddleRight;
            _h12Label.TextStyle = Style3D.Indented;
            _h12Label.VerticalText = true;
            // 
            // _h13Label
            // 
            _h13Label.ColorFrom = SystemColors.Control;
            _h13Label.ColorTo = SystemColors.ControlDark;
            _h13Label.Dock = DockStyle.Fill;
            _h13Label.Font = new Font("Tahoma", 8.25F);
            _h13Label.Gradient = LinearGradientMode.Horizontal;
            _h13Label.Location = new Point(468, 0);
            _h13Label.Margin = new Padding(0);
            _h13Label.MirrorText = false;
            _h13Label.Name = "_h13Label";
            _h13Label.Padding = new Padding(0, 1, 0, 0);
            _h13Label.ShowGradient = true;
            _h13Label.SingleLineText = true;
            _h13Label.Size = new Size(24, 75);
            _h13Label.TabIndex = 13;
            _h13Label.Tag = "13";
            _h13Label.Text = "13:00 - 14:00";
            _h13Label.TextAlign = ContentAlignment.MiddleRight;
            _h13Label.TextStyle = Style3D.Indented;
            _h13Label.VerticalText = true;
            // 
            // _h14Label
            // 
            _h14Label.ColorFrom = SystemColors.Control;
            _h14Label.ColorTo = SystemColors.ControlDark;
            _h14Label.Dock = DockStyle.Fill;
            _h14Label.Font = new Font("Tahoma", 8.25F);
            _h14Label.Gradient = LinearGradientMode.Horizontal;
            _h14Label.Location = new Point(492, 0);
            _h14Label.Margin = new Padding(0);
            _h14Label.MirrorText = false;
            _h14Label.Name = "_h14Label";
            _h14Label.Padding = new Padding(0, 1, 0, 0);
            _h14Label.ShowGradient = true;
            _h14Label.SingleLineText = true;
            _h14Label.Size = new Size(24, 75);
            _h14Label.TabIndex = 14;
            _h14Label.Tag = "14";
            _h14Label.Text = "14:00 - 15:00";
            _h14Label.TextAlign = ContentAlignment.MiddleRight;
            _h14Label.TextStyle = Style3D.Indented;
            _h14Label.VerticalText = true;
            // 
            // _h15Label
            // 
            _h15Label.ColorFrom = SystemColors.Control;
            _h15Label.ColorTo = SystemColors.ControlDark;
            _h15Label.Dock = DockStyle.Fill;
            _h15Label.Font = new Font("Tahoma", 8.25F);
            _h15Label.Gradient = LinearGradientMode.Horizontal;
            _h15Label.Location = new Point(516, 0);
            _h15Label.Margin = new Padding(0);
            _h15Label.MirrorText = false;
            _h15Label.Name = "_h15Label";
            _h15Label.Padding = new Padding(0, 1, 0, 0);
            _h15Label.ShowGradient = true;
            _h15Label.SingleLineText = true;
            _h15Label.Size = new Size(24, 75);
            _h15Label.TabIndex = 15;
            _h15Label.Tag = "15";
            _h15Label.Text = "15:00 - 16:00";
            _h15Label.TextAlign = ContentAlignment.MiddleRight;
            _h15Label.TextStyle = Style3D.Indented;
            _h15Label.VerticalText = true;
            // 
            // _h16Label
            // 
            _h16Label.ColorFrom = SystemColors.Control;
            _h16Label.ColorTo = SystemColors.ControlDark;
            _h16Label.Dock = DockStyle.Fill;
            _h16Label.Font = new Font("Tahoma", 8.25F);
            _h16Label.Gradient = LinearGradientMode.Horizontal;
            _h16Label.Location = new Point(540, 0);
            _h16Label.Margin = new Padding(0);
            _h16Label.MirrorText = false;
            _h16Label.Name = "_h16Label";
            _h16Label.Padding = new Padding(0, 1, 0, 0);
            _h16Label.ShowGradient = true;
            _h16Label.SingleLineText = true;
            _h16Label.Size = new Size(24, 75);
            _h16Label.TabIndex = 16;
            _h16Label.Tag = "16";
            _h16Label.Text = "16:00 - 17:00";
            _h16Label.TextAlign = ContentAlignment.MiddleRight;
            _h16Label.TextStyle = Style3D.Indented;
            _h16Label.VerticalText = true;
            // 
            // _h17Label
            // 
            _h17Label.ColorFrom = SystemColors.Control;
            _h17Label.ColorTo = SystemColors.ControlDark;
            _h17Label.Dock = DockStyle.Fill;
            _h17Label.Font = new Font("Tahoma", 8.25F);
            _h17Label.Gradient = LinearGradientMode.Horizontal;
            _h17Label.Location = new Point(564, 0);
            _h17Label.Margin = new Padding(0);
            _h17Label.MirrorText = false;
            _h17Label.Name = "_h17Label";
            _h17Label.Padding = new Padding(0, 1, 0, 0);
            _h17Label.ShowGradient = true;
            _h17Label.SingleLineText = true;
            _h17Label.Size = new Size(24, 75);
            _h17Label.TabIndex = 17;
            _h17Label.Tag = "17";
            _h17Label.Text = "17:00 - 18:00";
            _h17Label.TextAlign = ContentAlignment.MiddleRight;
            _h17Label.TextStyle = Style3D.Indented;
            _h17Label.VerticalText = true;
            // 
            // _h18Label
            // 
            _h18Label.ColorFrom = SystemColors.Control;
            _h18Label.ColorTo = SystemColors.ControlDark;
            _h18Label.Dock = DockStyle.Fill;
            _h18Label.Font = new Font("Tahoma", 8.25F);
            _h18Label.Gradient = LinearGradientMode.Horizontal;
            _h18Label.Location = new Point(588, 0);
            _h18Label.Margin = new Padding(0);
            _h18Label.MirrorText = false;
            _h18Label.Name = "_h18Label";
            _h18Label.Padding = new Padding(0, 1, 0, 0);
            _h18Label.ShowGradient = true;
            _h18Label.SingleLineText = true;
            _h18Label.Size = new Size(24, 75);
            _h18Label.TabIndex = 18;
            _h18Label.Tag = "18";
            _h18Label.Text = "18:00 - 19:00";
            _h18Label.TextAlign = ContentAlignment.MiddleRight;
            _h18Label.TextStyle = Style3D.Indented;
            _h18Label.VerticalText = true;
            // 
            // _h19Label
            // 
            _h19Label.ColorFrom = SystemColors.Control;
            _h19Label.ColorTo = SystemColors.ControlDark;
            _h19Label.Dock = DockStyle.Fill;
            _h19Label.Font = new Font("Tahoma", 8.25F);
            _h19Label.Gradient = LinearGradientMode.Horizontal;
            _h19Label.Location = new Point(612, 0);
            _h19Label.Margin = new Padding(0);
            _h19Label.MirrorText = false;
            _h19Label.Name = "_h19Label";
            _h19Label.Padding = new Padding(0, 1, 0, 0);
            _h19Label.ShowGradient = true;
            _h19Label.SingleLineText = true;
            _h19Label.Size = new Size(24, 75);
            _h19Label.TabIndex = 19;
            _h19Label.Tag = "19";
            _h19Label.Text = "19:00 - 20:00";
            _h19Label.TextAlign = ContentAlignment.MiddleRight;
            _h19Label.TextStyle = Style3D.Indented;
            _h19Label.VerticalText = true;
            // 
            // _h20Label
            // 
            _h20Label.ColorFrom = SystemColors.Control;
            _h20Label.ColorTo = SystemColors.ControlDark;
            _h20Label.Dock = DockStyle.Fill;
            _h20Label.Font = new Font("Tahoma", 8.25F);
            _h20Label.Gradient = LinearGradientMode.Horizontal;
            _h20Label.Location = new Point(636, 0);
            _h20Label.Margin = new Padding(0);
            _h20Label.MirrorText = false;
            _h20Label.Name = "_h20Label";
            _h20Label.Padding = new Padding(0, 1, 0, 0);
            _h20Label.ShowGradient = true;
            _h20Label.SingleLineText = true;
            _h20Label.Size = new Size(24, 75);
            _h20Label.TabIndex = 20;
            _h20Label.Tag = "20";
            _h20Label.Text = "20:00 - 21:00";
            _h20Label.TextAlign = ContentAlignment.MiddleRight;
            _h20Label.TextStyle = Style3D.Indented;
            _h20Label.VerticalText = true;
            // 
            // _h21Label
            // 
            _h21Label.ColorFrom = SystemColors.Control;
            _h21Label.ColorTo = SystemColors.ControlDark;
            _h21Label.Dock = DockStyle.Fill;
            _h21Label.Font = new Font("Tahoma", 8.25F);
            _h21Label.Gradient = LinearGradientMode.Horizontal;
            _h21Label.Location = new Point(660, 0);
            _h21Label.Margin = new Padding(0);
            _h21Label.MirrorText = false;
            _h21Label.Name = "_h21Label";
            _h21Label.Padding = new Padding(0, 1, 0, 0);
            _h21Label.ShowGradient = true;
            _h21Label.SingleLineText = true;
            _h21Label.Size = new Size(24, 75);
            _h21Label.TabIndex = 21;
            _h21Label.Tag = "21";
            _h21Label.Text = "21:00 - 22:00";
            _h21Label.TextAlign = ContentAlignment.MiddleRight;
            _h21Label.TextStyle = Style3D.Indented;
            _h21Label.VerticalText = true;
            // 
            // _h22Label
            // 
            _h22Label.ColorFrom = SystemColors.Control;
            _h22Label.ColorTo = SystemColors.ControlDark;
            _h22Label.Dock = DockStyle.Fill;
            _h22Label.Font = new Font("Tahoma", 8.25F);
            _h22Label.Gradient = LinearGradientMode.Horizontal;
            _h22Label.Location = new Point(684, 0);
            _h22Label.Margin = new Padding(0);
            _h22Label.MirrorText = false;
            _h22Label.Name = "_h22Label";
            _h22Label.Padding = new Padding(0, 1, 0, 0);
            _h22Label.ShowGradient = true;
            _h22Label.SingleLineText = true;
            _h22Label.Size = new Size(24, 75);
            _h22Label.TabIndex = 22;
            _h22Label.Tag = "22";
            _h22Label.Text = "22:00 - 23:00";
            _h22Label.TextAlign = ContentAlignment.MiddleRight;
            _h22Label.TextStyle = Style3D.Indented;
            _h22Label.VerticalText = true;
            // 
            // _h23Label
            // 
            _h23Label.ColorFrom = SystemColors.Control;
            _h23Label.ColorTo = SystemColors.ControlDark;
            _h23Label.Dock = DockStyle.Fill;
            _h23Label.Font = new Font("Tahoma", 8.25F);
            _h23Label.Gradient = LinearGradientMode.Horizontal;
            _h23Label.Location = new Point(708, 0);
            _h23Label.Margin = new Padding(0);
            _h23Label.MirrorText = false;
            _h23Label.Name = "_h23Label";
            _h23Label.Padding = new Padding(0, 1, 0, 0);
            _h23Label.ShowGradient = true;
            _h23Label.SingleLineText = true;
            _h23Label.Size = new Size(24, 75);
            _h23Label.TabIndex = 23;
            _h23Label.Tag = "23";
            _h23Label.Text = "23:00 - 00:00";
            _h23Label.TextAlign = ContentAlignment.MiddleRight;
            _h23Label.TextStyle = Style3D.Indented;
            _h23Label.VerticalText = true;
            // 
            // _timeRangeLayoutPanel
            // 
            _timeRangeLayoutPanel.ColumnCount = 2;
            _timeRangeLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _timeRangeLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _timeRangeLayoutPanel.Controls.Add(_firstDayLabel, 0, 0);
            _timeRangeLayoutPanel.Controls.Add(_secondDayLabel, 0, 1);
            _timeRangeLayoutPanel.Controls.Add(_thirdDayLabel, 0, 2);
            _timeRangeLayoutPanel.Controls.Add(_fourthDayLabel, 0, 3);
            _timeRangeLayoutPanel.Controls.Add(_fifthDayLabel, 0, 4);
            _timeRangeLayoutPanel.Controls.Add(_sixthDayLabel, 0, 5);
            _timeRangeLayoutPanel.Controls.Add(_seventhDayLabel, 0, 6);
            _timeRangeLayoutPanel.Controls.Add(_firstTimeRangeControl, 1, 0);
            _timeRangeLayoutPanel.Controls.Add(_secondTimeRangeControl, 1, 1);
            _timeRangeLayoutPanel.Controls.Add(_thirdTimeRangeControl, 1, 2);
            _timeRangeLayoutPanel.Controls.Add(_fourthTimeRangeControl, 1, 3);
            _timeRangeLayoutPanel.Controls.Add(_fifthTimeRangeControl, 1, 4);
            _timeRangeLayoutPanel.Controls.Add(_sixthTimeRangeControl, 1, 5);
            _timeRangeLayoutPanel.Controls.Add(_seventhTimeRangeControl, 1, 6);
            _timeRangeLayoutPanel.Dock = DockStyle.Top;
            _timeRangeLayoutPanel.Location = new Point(0, 0);
            _timeRangeLayoutPanel.Margin = new Padding(0);
            _timeRangeLayoutPanel.Name = "_timeRangeLayoutPanel";
            _timeRangeLayoutPanel.RowCount = 7;
            _timeRangeLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            _timeRangeLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            _timeRangeLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            _timeRangeLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            _timeRangeLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            _timeRangeLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            _timeRangeLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            _timeRangeLayoutPanel.Size = new Size(732, 154);
            _timeRangeLayoutPanel.TabIndex = 1;
            // 
            // _firstDayLabel
            // 
            _firstDayLabel.ColorFrom = SystemColors.Control;
            _firstDayLabel.ColorTo = SystemColors.ControlDark;
            _firstDayLabel.Dock = DockStyle.Fill;
            _firstDayLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            _firstDayLabel.Gradient = LinearGradientMode.Vertical;
            _firstDayLabel.Location = new Point(0, 0);
            _firstDayLabel.Margin = new Padding(0, 0, 1, 0);
            _firstDayLabel.MirrorText = false;
            _firstDayLabel.Name = "_firstDayLabel";
            _firstDayLabel.ShowGradient = true;
            _firstDayLabel.SingleLineText = true;
            _firstDayLabel.Size = new Size(155, 22);
            _firstDayLabel.TabIndex = 6;
            _firstDayLabel.Text = "[first day]";
            _firstDayLabel.TextAlign = ContentAlignment.MiddleRight;
            _firstDayLabel.TextStyle = Style3D.Indented;
            _firstDayLabel.VerticalText = false;
            // 
            // _secondDayLabel
            // 
            _secondDayLabel.ColorFrom = SystemColors.Control;
            _secondDayLabel.ColorTo = SystemColors.ControlDark;
            _secondDayLabel.Dock = DockStyle.Fill;
            _secondDayLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            _secondDayLabel.Gradient = LinearGradientMode.Vertical;
            _secondDayLabel.Location = new Point(0, 22);
            _secondDayLabel.Margin = new Padding(0, 0, 1, 0);
            _secondDayLabel.MirrorText = false;
            _secondDayLabel.Name = "_secondDayLabel";
            _secondDayLabel.ShowGradient = true;
            _secondDayLabel.SingleLineText = true;
            _secondDayLabel.Size = new Size(155, 22);
            _secondDayLabel.TabIndex = 7;
            _secondDayLabel.Text = "[second day]";
            _secondDayLabel.TextAlign = ContentAlignment.MiddleRight;
            _secondDayLabel.TextStyle = Style3D.Indented;
            _secondDayLabel.VerticalText = false;
            // 
            // _thirdDayLabel
            // 
            _thirdDayLabel.ColorFrom = SystemColors.Control;
            _thirdDayLabel.ColorTo = SystemColors.ControlDark;
            _thirdDayLabel.Dock = DockStyle.Fill;
            _thirdDayLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            _thirdDayLabel.Gradient = LinearGradientMode.Vertical;
            _thirdDayLabel.Location = new Point(0, 44);
            _thirdDayLabel.Margin = new Padding(0, 0, 1, 0);
            _thirdDayLabel.MirrorText = false;
            _thirdDayLabel.Name = "_thirdDayLabel";
            _thirdDayLabel.ShowGradient = true;
            _thirdDayLabel.SingleLineText = true;
            _thirdDayLabel.Size = new Size(155, 22);
            _thirdDayLabel.TabIndex = 8;
            _thirdDayLabel.Text = "[third day]";
            _thirdDayLabel.TextAlign = ContentAlignment.MiddleRight;
            _thirdDayLabel.TextStyle = Style3D.Indented;
            _thirdDayLabel.VerticalText = false;
            // 
            // _fourthDayLabel
            // 
            _fourthDayLabel.ColorFrom = SystemColors.Control;
            _fourthDayLabel.ColorTo = SystemColors.ControlDark;
            _fourthDayLabel.Dock = DockStyle.Fill;
            _fourthDayLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            _fourthDayLabel.Gradient = LinearGradientMode.Vertical;
            _fourthDayLabel.Location = new Point(0, 66);
            _fourthDayLabel.Margin = new Padding(0, 0, 1, 0);
            _fourthDayLabel.MirrorText = false;
            _fourthDayLabel.Name = "_fourthDayLabel";
            _fourthDayLabel.ShowGradient = true;
            _fourthDayLabel.SingleLineText = true;
            _fourthDayLabel.Size = new Size(155, 22);
            _fourthDayLabel.TabIndex = 9;
            _fourthDayLabel.Text = "[fourth day]";
            _fourthDayLabel.TextAlign = ContentAlignment.MiddleRight;
            _fourthDayLabel.TextStyle = Style3D.Indented;
            _fourthDayLabel.VerticalText = false;
            // 
            // _fifthDayLabel
            // 
            _fifthDayLabel.ColorFrom = SystemColors.Control;
            _fifthDayLabel.ColorTo = SystemColors.ControlDark;
            _fifthDayLabel.Dock = DockStyle.Fill;
            _fifthDayLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            _fifthDayLabel.Gradient = LinearGradientMode.Vertical;
            _fifthDayLabel.Location = new Point(0, 88);
            _fifthDayLabel.Margin = new Padding(0, 0, 1, 0);
            _fifthDayLabel.MirrorText = false;
            _fifthDayLabel.Name = "_fifthDayLabel";
            _fifthDayLabel.ShowGradient = true;
            _fifthDayLabel.SingleLineText = true;
            _fifthDayLabel.Size = new Size(155, 22);
            _fifthDayLabel.TabIndex = 10;
            _fifthDayLabel.Text = "[fifth day]";
            _fifthDayLabel.TextAlign = ContentAlignment.MiddleRight;
            _fifthDayLabel.TextStyle = Style3D.Indented;
            _fifthDayLabel.VerticalText = false;
            // 
            // _sixthDayLabel
            // 
            _sixthDayLabel.ColorFrom = SystemColors.Control;
            _sixthDayLabel.ColorTo = SystemColors.ControlDark;
            _sixthDayLabel.Dock = DockStyle.Fill;
            _sixthDayLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            _sixthDayLabel.Gradient = LinearGradientMode.Vertical;
            _sixthDayLabel.Location = new Point(0, 110);
            _sixthDayLabel.Margin = new Padding(0, 0, 1, 0);
            _sixthDayLabel.MirrorText = false;
            _sixthDayLabel.Name = "_sixthDayLabel";
            _sixthDayLabel.ShowGradient = true;
            _sixthDayLabel.SingleLineText = true;
            _sixthDayLabel.Size = new Size(155, 22);
            _sixthDayLabel.TabIndex = 11;
            _sixthDayLabel.Text = "[sixth day]";
            _sixthDayLabel.TextAlign = ContentAlignment.MiddleRight;
            _sixthDayLabel.TextStyle = Style3D.Indented;
            _sixthDayLabel.VerticalText = false;
            // 
            // _seventhDayLabel
            // 
            _seventhDayLabel.ColorFrom = SystemColors.Control;
            _seventhDayLabel.ColorTo = SystemColors.ControlDark;
            _seventhDayLabel.Dock = DockStyle.Fill;
            _seventhDayLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            _seventhDayLabel.Gradient = LinearGradientMode.Vertical;
            _seventhDayLabel.Location = new Point(0, 132);
            _seventhDayLabel.Margin = new Padding(0, 0, 1, 0);
            _seventhDayLabel.MirrorText = false;
            _seventhDayLabel.Name = "_seventhDayLabel";
            _seventhDayLabel.ShowGradient = true;
            _seventhDayLabel.SingleLineText = true;
            _seventhDayLabel.Size = new Size(155, 22);
            _seventhDayLabel.TabIndex = 12;
            _seventhDayLabel.Text = "[seventh day]";
            _seventhDayLabel.TextAlign = ContentAlignment.MiddleRight;
            _seventhDayLabel.TextStyle = Style3D.Indented;
            _seventhDayLabel.VerticalText = false;
            // 
            // _firstTimeRangeControl
            // 
            _firstTimeRangeControl.BackgroundImage = ((Image)(resources.GetObject("_firstTimeRangeControl.BackgroundImage")));
            _firstTimeRangeControl.Location = new Point(156, 0);
            _firstTimeRangeControl.Margin = new Padding(0);
            _firstTimeRangeControl.Name = "_firstTimeRangeControl";
            _firstTimeRangeControl.RangeCellColor = Color.WhiteSmoke;
            _firstTimeRangeControl.SelectedRangeCellColor = Color.WhiteSmoke;
            _firstTimeRangeControl.Size = new Size(576, 21);
            _firstTimeRangeControl.TabIndex = 0;
            // 
            // _secondTimeRangeControl
            // 
            _secondTimeRangeControl.BackgroundImage = ((Image)(resources.GetObject("_secondTimeRangeControl.BackgroundImage")));
            _secondTimeRangeControl.Location = new Point(156, 22);
            _secondTimeRangeControl.Margin = new Padding(0);
            _secondTimeRangeControl.Name = "_secondTimeRangeControl";
            _secondTimeRangeControl.RangeCellColor = Color.WhiteSmoke;
            _secondTimeRangeControl.SelectedRangeCellColor = Color.WhiteSmoke;
            _secondTimeRangeControl.Size = new Size(576, 21);
            _secondTimeRangeControl.TabIndex = 1;
            // 
            // _thirdTimeRangeControl
            // 
            _thirdTimeRangeControl.BackgroundImage = ((Image)(resources.GetObject("_thirdTimeRangeControl.BackgroundImage")));
            _thirdTimeRangeControl.Location = new Point(156, 44);
            _thirdTimeRangeControl.Margin = new Padding(0);
            _thirdTimeRangeControl.Name = "_thirdTimeRangeControl";
            _thirdTimeRangeControl.RangeCellColor = Color.WhiteSmoke;
            _thirdTimeRangeControl.SelectedRangeCellColor = Color.WhiteSmoke;
            _thirdTimeRangeControl.Size = new Size(576, 21);
            _thirdTimeRangeControl.TabIndex = 2;
            // 
            // _fourthTimeRangeControl
            // 
            _fourthTimeRangeControl.BackgroundImage = ((Image)(resources.GetObject("_fourthTimeRangeControl.BackgroundImage")));
            _fourthTimeRangeControl.Location = new Point(156, 66);
            _fourthTimeRangeControl.Margin = new Padding(0);
            _fourthTimeRangeControl.Name = "_fourthTimeRangeControl";
            _fourthTimeRangeControl.RangeCellColor = Color.WhiteSmoke;
            _fourthTimeRangeControl.SelectedRangeCellColor = Color.WhiteSmoke;
            _fourthTimeRangeControl.Size = new Size(576, 21);
            _fourthTimeRangeControl.TabIndex = 3;
            // 
            // _fifthTimeRangeControl
            // 
            _fifthTimeRangeControl.BackgroundImage = ((Image)(resources.GetObject("_fifthTimeRangeControl.BackgroundImage")));
            _fifthTimeRangeControl.Location = new Point(156, 88);
            _fifthTimeRangeControl.Margin = new Padding(0);
            _fifthTimeRangeControl.MaximumSize = new Size(576, 22);
            _fifthTimeRangeControl.Name = "_fifthTimeRangeControl";
            _fifthTimeRangeControl.RangeCellColor = Color.WhiteSmoke;
            _fifthTimeRangeControl.SelectedRangeCellColor = Color.WhiteSmoke;
            _fifthTimeRangeControl.Size = new Size(576, 21);
            _fifthTimeRangeControl.TabIndex = 1;
            // 
            // _sixthTimeRangeControl
            // 
            _sixthTimeRangeControl.BackgroundImage = ((Image)(resources.GetObject("_sixthTimeRangeControl.BackgroundImage")));
            _sixthTimeRangeControl.Location = new Point(156, 110);
            _sixthTimeRangeControl.Margin = new Padding(0);
            _sixthTimeRangeControl.Name = "_sixthTimeRangeControl";
            _sixthTimeRangeControl.RangeCellColor = Color.WhiteSmoke;
            _sixthTimeRangeControl.SelectedRangeCellColor = Color.WhiteSmoke;
            _sixthTimeRangeControl.Size = new Size(576, 21);
            _sixthTimeRangeControl.TabIndex = 4;
            // 
            // _seventhTimeRangeControl
            // 
            _seventhTimeRangeControl.BackgroundImage = ((Image)(resources.GetObject("_seventhTimeRangeControl.BackgroundImage")));
            _seventhTimeRangeControl.Location = new Point(156, 132);
            _seventhTimeRangeControl.Margin = new Padding(0);
            _seventhTimeRangeControl.Name = "_seventhTimeRangeControl";
            _seventhTimeRangeControl.RangeCellColor = Color.WhiteSmoke;
            _seventhTimeRangeControl.SelectedRangeCellColor = Color.WhiteSmoke;
            _seventhTimeRangeControl.Size = new Size(575, 21);
            _seventhTimeRangeControl.TabIndex = 5;
            // 
            // WeeklyTimeRangeViewControl
            // 
            BackColor = Color.FromArgb(169, 169, 169);
            Controls.Add(_timeScaleLayoutPanel);
            Controls.Add(_timeRangeLayoutPanel);
            DoubleBuffered = true;
            Margin = new Padding(0);
            Name = "WeeklyTimeRangeViewControl";
            Size = new Size(732, 269);
            _timeScaleLayoutPanel.ResumeLayout(false);
            _timeRangeLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Private Data Members

        /// <summary>
        /// Logger scoped to this control; used when AddDayOfWeek or RemoveDayOfWeek receive null.
        /// </summary>
        private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<WeeklyTimeRangeViewControl>();
        /// <summary>
        /// Read once, when the instance is created. Field initializers run before the constructor
        /// body, so setFistDay sees this value, and later changes to Week.FirstDayOfWeek do not
        /// reorder the rows.
        /// </summary>
        private readonly DayOfWeek _firstDayOfWeek = Week.FirstDayOfWeek;
        /// <summary>
        /// The interval last chosen through the property, AddInterval or a click; null after Clear.
        /// </summary>
        private IScheduledRecordingInterval _selectedInterval;
        /// <summary>
        /// Every interval added and not yet removed, in order of addition; lookups use only the Id.
        /// </summary>
        private readonly List<IScheduledRecordingInterval> _scheduledRecordingIntervals;

        /// <summary>
        /// Owns the Label3D instances created with it in InitializeComponent and is disposed with
        /// the control.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The seven day rows get their weekdays from setFistDay, and the first row also serves as
        /// the reference for the appearance properties.
        /// </summary>
        private DailyTimeRangeViewControl _firstTimeRangeControl;
        private DailyTimeRangeViewControl _fifthTimeRangeControl;
        private DailyTimeRangeViewControl _secondTimeRangeControl;
        private DailyTimeRangeViewControl _thirdTimeRangeControl;
        private DailyTimeRangeViewControl _fourthTimeRangeControl;
        private DailyTimeRangeViewControl _sixthTimeRangeControl;
        private DailyTimeRangeViewControl _seventhTimeRangeControl;
        /// <summary>
        /// Day name labels, one per row, whose texts are set by setFistDay.
        /// </summary>
        private Label3D _firstDayLabel;
        private Label3D _secondDayLabel;
        private Label3D _seventhDayLabel;
        private Label3D _sixthDayLabel;
        private Label3D _fifthDayLabel;
        private Label3D _fourthDayLabel;
        private Label3D _thirdDayLabel;
        /// <summary>
        /// Hour scale labels 0 to 23, each with a Tag holding its hour for setupControls.
        /// </summary>
        private Label3D _h00Label;
        private Label3D _h01Label;
        private Label3D _h02Label;
        private Label3D _h03Label;
        private Label3D _h04Label;
        private Label3D _h05Label;
        private Label3D _h06Label;
        private Label3D _h07Label;
        private Label3D _h08Label;
        private Label3D _h09Label;
        private Label3D _h10Label;
        private Label3D _h11Label;
        private Label3D _h12Label;
        private Label3D _h13Label;
        private Label3D _h14Label;
        private Label3D _h15Label;
        private Label3D _h16Label;
        private Label3D _h17Label;
        private Label3D _h18Label;
        private Label3D _h19Label;
        private Label3D _h20Label;
        private Label3D _h21Label;
        private Label3D _h22Label;
        private Label3D _h23Label;
        /// <summary>
        /// Holds the hour labels in columns 1 to 24 and is docked beneath the day rows.
        /// </summary>
        private NonFlickerTableLayoutPanel _timeScaleLayoutPanel;
        /// <summary>
        /// Holds the day labels in column 0 and the day rows in column 1, one weekday per row.
        /// </summary>
        private NonFlickerTableLayoutPanel _timeRangeLayoutPanel;

        #endregion Private Data Members
    }
}
