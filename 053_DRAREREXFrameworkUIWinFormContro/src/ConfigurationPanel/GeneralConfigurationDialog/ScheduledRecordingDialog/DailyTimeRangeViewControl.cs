using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;
    using DRAREREX.Framework.UI.WinFormControls.SelectionDrawer;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// One weekday's row of WeeklyTimeRangeViewControl: the day from 00:00 at the left edge to 24:00 at the right, with
    /// a cell for each recording range of the day (drawn with the range picture, or its colour without one) over the
    /// row's gradient background. Clicking a cell reports its range; the selected range is drawn with the selected
    /// picture or colour.
    /// </summary>
    public class DailyTimeRangeViewControl : UserControl
    {
        private const double SECONDS_PER_DAY = 24 * 60 * 60;

        private readonly List<ScheduledRecordingRangeItem> _ranges = new List<ScheduledRecordingRangeItem>();
        private readonly DrawerColors _gradientColors = new DrawerColors();
        private ScheduledRecordingRangeItem _selectedRange;

        public DailyTimeRangeViewControl()
        {
            DoubleBuffered = true;
            _gradientColors.ValueChanged += (s, e) => Invalidate();
        }

        public event DataEventHandler<ScheduledRecordingRangeItem> RangeClicked;

        public DayOfWeek WeekDay { get; set; }

        public Color RangeCellColor { get; set; }

        public Color SelectedRangeCellColor { get; set; }

        public Image RangeCellImage { get; set; }

        public Image SelectedRangeCellImage { get; set; }

        public Color ColorFrom
        {
            get => _gradientColors.GradientColorFrom;
            set => _gradientColors.GradientColorFrom = value;
        }

        public Color ColorTo
        {
            get => _gradientColors.GradientColorTo;
            set => _gradientColors.GradientColorTo = value;
        }

        /// <summary>
        /// Draws the row's gradient background; none is drawn while it is null.
        /// </summary>
        public BaseSelectionDrawer SelectionDrawer { get; set; }

        /// <summary>
        /// The selected range (null when none); setting a range of this row selects it.
        /// </summary>
        public ScheduledRecordingRangeItem SelectedRange
        {
            get => _selectedRange;
            set
            {
                _selectedRange = value;
                Invalidate();
            }
        }

        public void AddRange(ScheduledRecordingRangeItem range)
        {
            _ranges.Add(range);
            Invalidate();
        }

        /// <summary>
        /// Removes the ranges of the interval's piece for the weekday ID; the selection goes with them.
        /// </summary>
        public void RemoveRange(string intervalId, string dayOfWeekId)
        {
            _ranges.RemoveAll(range => isPieceOf(range, intervalId, dayOfWeekId));
            if (_selectedRange != null && isPieceOf(_selectedRange, intervalId, dayOfWeekId))
                _selectedRange = null;
            Invalidate();
        }

        /// <summary>
        /// Null when the row has no piece of the interval for the weekday ID.
        /// </summary>
        public ScheduledRecordingRangeItem GetRange(string intervalId, string dayOfWeekId)
        {
            return _ranges.FirstOrDefault(range => isPieceOf(range, intervalId, dayOfWeekId));
        }

        /// <summary>
        /// Selects the row's piece of the interval for the weekday ID, if it has one.
        /// </summary>
        public void HighlightRange(string intervalId, string dayOfWeekId)
        {
            var range = GetRange(intervalId, dayOfWeekId);
            if (range != null)
                SelectedRange = range;
        }

        public void ClearSelection()
        {
            SelectedRange = null;
        }

        public void Clear()
        {
            _ranges.Clear();
            SelectedRange = null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            SelectionDrawer?.DrawSelection(e.Graphics, _gradientColors);
            foreach (var range in _ranges)
            {
                var selected = range == _selectedRange;
                var bounds = getBounds(range);
                var image = selected ? SelectedRangeCellImage : RangeCellImage;
                if (image != null)
                {
                    e.Graphics.DrawImage(image, bounds);
                }
                else
                {
                    using (var brush = new SolidBrush(selected ? SelectedRangeCellColor : RangeCellColor))
                    {
                        e.Graphics.FillRectangle(brush, bounds);
                    }
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Where cells overlap, the one added last (drawn on top) is the one clicked.
            var range = _ranges.LastOrDefault(item => getBounds(item).Contains(e.Location));
            if (range != null)
                CallHelper.Call(RangeClicked, this, range);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
        }

        /// <summary>
        /// A range's cell: its start and end times of day as shares of the row's width, over the whole height.
        /// </summary>
        private Rectangle getBounds(ScheduledRecordingRangeItem range)
        {
            var left = (int)(Width * range.Start.TimeOfDay.TotalSeconds / SECONDS_PER_DAY);
            var right = (int)Math.Ceiling(Width * range.End.TimeOfDay.TotalSeconds / SECONDS_PER_DAY);
            return new Rectangle(left, 0, Math.Max(1, right - left), Height);
        }

        private static bool isPieceOf(ScheduledRecordingRangeItem range, string intervalId, string dayOfWeekId)
        {
            return range.IntervalID == intervalId && range.DayOfWeekID == dayOfWeekId;
        }
    }
}
