/*
 * Shows and edits a time of day using three number pickers (hours, minutes and seconds), plus a
 * label and a button that show and toggle the AM/PM half when the current culture uses a 12-hour
 * clock. The constructor runs its steps in a fixed order: create the child controls, choose the
 * hour range and visibility from the culture, copy the starting time into the pickers, attach
 * event handlers, then lay the children out with a SpringLayout. All edits go through the Time
 * property, which stores the value and copies it back into the pickers. The picker and button
 * handlers then raise TimeChanged themselves, because setting Time does not raise it.
 */
#region << Using >>

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.Calendar
{
    /// <summary>
    /// Represents 24 hours TimePicker
    /// </summary>
    public class TimePicker : Widget.Widget, ITimePicker
    {
        #region << Private fields >>

        /// <summary>
        /// Current time
        /// </summary>
        private DateTime _time;
        /// <summary>
        /// Created once in the constructor. setConstraints clears it and fills it again, so it can
        /// be called more than once without constraints piling up.
        /// </summary>
        private SpringLayout _layout;

        #endregion

        #region << Public Members >>

        /// <summary>
        /// Event can be raised when <see cref="Time"/> was changed
        /// </summary>
        public event EventHandler TimeChanged;

        #endregion

        #region << Constructor >>

        /// <summary>
        /// Constructs new instances of <see cref="TimePicker"/>
        /// </summary>
        /// <param name="skinId">Skin Id</param>
        /// <param name="renderer">Renderer</param>
        /// <param name="factory">Contract Factory</param>
        public TimePicker(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) :
            base(skinId, renderer, factory.LayerFactory)
        {
            IsFocusable = true;
            // Starts at the current local time, so a new picker shows "now" until Time is set.
            _time = DateTime.Now;
            createControls(factory);
            // Must run after createControls because it sets the hour range and the visibility of
            // controls made there. It must also run before setTimeToControls and setConstraints,
            // which both depend on the 12-hour or 24-hour choice.
            setControlsVisibility();
            // Pickers get their first values before any handler is attached, so none of this
            // class's handlers run for this initial fill.
            setTimeToControls();
            subscribeControls();
            _layout = new SpringLayout();
            Layout = _layout;
            // Constraints come last because they read _title.IsVisible, which
            // setControlsVisibility has just set.
            setConstraints();
        }

        #endregion

        #region << ITimePicker >>

        /// <summary>
        /// Id of the pickers Skin in Skin File
        /// </summary>
        public const string PICKER_SKIN_ID = "{756C1925-2A2B-4775-8812-1606344C206E}";

        /// <summary>
        /// Id of <see cref="_title"/> Skin in Skin File
        /// </summary>
        public const string TITLE_LABEL_SKIN_ID = "{7A739EB1-5264-447D-939A-03D0DC905250}";

        /// <summary>
        /// Id of <see cref="PmButton"/> Skin in Skin File
        /// </summary>
        public const string PM_BUTTON_SKIN_ID = "{0EA48B82-A306-409C-8728-8B231085F097}";

        /// <summary>
        /// Time, with setting will be set to the Control
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            set
            {
                // Assignments are ignored once the control is disposed and when the value is
                // unchanged. The second case avoids rewriting the pickers for every no-op set.
                if (!IsDisposed && _time != value)
                {
                    _time = value;

                    // Only refreshes the child views. Callers that need listeners informed call
                    // requestUpdate separately.
                    setTimeToControls();
                }
            }
        }

        /// <summary>
        /// AM/PM Button in PM format
        /// </summary>
        public ISimpleButton PmButton { get; private set; }

        /// <summary>
        /// Pickers view
        /// </summary>
        public IList<IPicker> Pickers { get; private set; }

        #endregion

        #region << Overridden Methods >>

        /// <summary>
        /// Processes a key message.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that represents the key to process.</param>
        /// <returns>true if the message was processed by the control; otherwise, false.</returns>
        public override bool ProcessKeyDown(KeyEventArgs e)
        {
            // Every key that reaches this control is marked handled before base processing runs.
            e.Handled = true;
            return base.ProcessKeyDown(e);
        }

        #endregion

        #region Private Methods

        private IPicker _secondsPicker;
        private IPicker _minutesPicker;
        private IPicker _hoursPicker;
        private ILabel _title;

        /// <summary>
        /// Chooses one of three layouts: 12-hour with AM/PM after the time, 12-hour with AM/PM
        /// before it, or 24-hour with no AM/PM controls.
        /// </summary>
        private void setConstraints()
        {
            _layout.DiscardConstraints();
            // The title is visible only in 12-hour mode, so this branch covers both 12-hour
            // layouts.
            if (_title.IsVisible)
            {
                //PM Button
                if (pmOnRight())
                {
                    // Pickers are chained leftward from the control's right edge: hours at the
                    // right (offset 9), minutes to its left, then seconds. The PM button and title
                    // sit left of the seconds picker.
                    _layout.SetConstraint(Edge.Right, _hoursPicker, 9, Edge.Right, this);
                    _layout.SetConstraint(Edge.Top, _hoursPicker, 0, Edge.Top, this);

                    _layout.SetConstraint(Edge.Right, _minutesPicker, 0, Edge.Left, _hoursPicker);
                    _layout.SetConstraint(Edge.Top, _minutesPicker, 0, Edge.Top, this);

                    _layout.SetConstraint(Edge.Right, _secondsPicker, 0, Edge.Left, _minutesPicker);
                    _layout.SetConstraint(Edge.Top, _secondsPicker, 0, Edge.Top, this);

                    _layout.SetConstraint(Edge.Right, PmButton, 1, Edge.Left, _secondsPicker);
                    _layout.SetConstraint(Edge.Top, PmButton, 14, Edge.Top, _secondsPicker);

                    _layout.SetConstraint(Edge.Right, _title, 0, Edge.Left, _secondsPicker);
                    _layout.SetConstraint(Edge.Top, _title, 9, Edge.Top, _secondsPicker);
                }
                else
                {
                    // When AM/PM comes first in the culture pattern, the PM button and title are
                    // pinned to the control's right edge, and the pickers are chained leftward
                    // from the title.
                    _layout.SetConstraint(Edge.Right, PmButton, 10, Edge.Right, this);
                    _layout.SetConstraint(Edge.Top, PmButton, 14, Edge.Top, this);

                    _layout.SetConstraint(Edge.Right, _title, 9, Edge.Right, this);
                    _layout.SetConstraint(Edge.Top, _title, 9, Edge.Top, this);

                    //Picker
                    _layout.SetConstraint(Edge.Right, _hoursPicker, 0, Edge.Left, _title);
                    _layout.SetConstraint(Edge.Top, _hoursPicker, 0, Edge.Top, this);

                    _layout.SetConstraint(Edge.Right, _minutesPicker, 0, Edge.Left, _hoursPicker);
                    _layout.SetConstraint(Edge.Top, _minutesPicker, 0, Edge.Top, this);

                    _layout.SetConstraint(Edge.Right, _secondsPicker, 0, Edge.Left, _minutesPicker);
                    _layout.SetConstraint(Edge.Top, _secondsPicker, 0, Edge.Top, this);
                }
            }
            else
            {
                // In 24-hour mode the minutes picker is centred horizontally. The hours picker
                // attaches to its right side and the seconds picker to its left side.
                _layout.SetConstraint(Edge.CenterX, _minutesPicker, 0, Edge.CenterX, this);
                _layout.SetConstraint(Edge.Top, _minutesPicker, 0, Edge.Top, this);

                _layout.SetConstraint(Edge.Left, _hoursPicker, 0, Edge.Right, _minutesPicker);
                _layout.SetConstraint(Edge.Top, _hoursPicker, 0, Edge.Top, this);

                _layout.SetConstraint(Edge.Right, _secondsPicker, 0, Edge.Left, _minutesPicker);
                _layout.SetConstraint(Edge.Top, _secondsPicker, 0, Edge.Top, this);
            }
        }

        /// <summary>
        /// Compares where the AM/PM token appears in LongTimePattern relative to the first time
        /// separator. For "h:mm:ss tt" with ":" the separator index is 1 and the "tt" index is 8,
        /// so the result is true. For "tt h:mm:ss" the indexes are 0 and 4, so the result is false.
        /// A pattern with no "tt" (index -1) also returns true.
        /// </summary>
        private bool pmOnRight()
        {
            string pattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            int hmsIndex = pattern.IndexOf(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator);
            int amIndex = pattern.IndexOf("tt");

            return amIndex < 0 || amIndex > hmsIndex;
        }

        private void createControls(IGraphicControlsFactory factory)
        {
            // Format Label

            _title = factory.CreateLabel(TITLE_LABEL_SKIN_ID);
            _title.IsEnabled = false;
            Controls.Add(_title);

            // Seconds
            _secondsPicker = factory.CreateCalendarPicker(PICKER_SKIN_ID);
            _secondsPicker.MinValue = 0;
            _secondsPicker.MaxValue = 59;
            // Seconds start as the selected picker. SetSelectedPicker changes this later.
            _secondsPicker.IsSelected = true;
            Controls.Add(_secondsPicker);

            // Minutes
            _minutesPicker = factory.CreateCalendarPicker(PICKER_SKIN_ID);
            _minutesPicker.MinValue = 0;
            _minutesPicker.MaxValue = 59;
            Controls.Add(_minutesPicker);

            // Hours
            _hoursPicker = factory.CreateCalendarPicker(PICKER_SKIN_ID);
            _hoursPicker.MinValue = 0;
            // Only the lower bound is set here. setControlsVisibility replaces both bounds to
            // match the culture's clock.
            Controls.Add(_hoursPicker);

            // PM button
            PmButton = factory.CreateSimpleButton(PM_BUTTON_SKIN_ID);
            // The initial size is replaced with 30x30 once the button's skin is applied.
            PmButton.Size = new Size(25, 25);

            Controls.Add(PmButton);
            // Pickers
            Pickers = new List<IPicker>(new[] { _hoursPicker, _minutesPicker, _secondsPicker });
        }

        private void subscribeControls()
        {
            // Seconds
            _secondsPicker.MouseUp += secondsPicker_MouseUp;
            _secondsPicker.ValueChanged += secondsPicker_ValueChanged;
            _secondsPicker.SelectRequested += secondsPicker_SelectRequested;
            _secondsPicker.TimeChanged += picker_TimeChanged;

            // Minutes
            _minutesPicker.MouseUp += minutesPicker_MouseUp;
            _minutesPicker.ValueChanged += minutesPicker_ValueChanged;
            _minutesPicker.SelectRequested += minutesPicker_SelectRequested;
            _minutesPicker.TimeChanged += picker_TimeChanged;

            // Hours
            _hoursPicker.MouseUp += hoursPicker_MouseUp;
            _hoursPicker.ValueChanged += hoursPicker_ValueChanged;
            _hoursPicker.SelectRequested += hoursPicker_SelectRequested;
            _hoursPicker.TimeChanged += picker_TimeChanged;
            _hoursPicker.TabPressed += picker_TabChanged;

            _minutesPicker.TabPressed += picker_TabChanged;

            _secondsPicker.TabPressed += picker_TabChanged;

            // PM Button
            PmButton.Click += pmButton_Click;
            PmButton.SkinApplied += pmButton_SkinApplied;
        }

        /// <summary>
        /// Key gives the direction: true moves seconds to minutes to hours, and false moves the
        /// other way. Going past either end toggles AM/PM through pmButton_Click, but only when
        /// Value is true and the PM button is visible.
        /// </summary>
        private void picker_TabChanged(object sender, KeyValueDataEventArgs<bool, bool> e)
        {
            bool pmButtonVisible = e.Value && PmButton.IsVisible;

            // Seconds Up
            if (sender == _secondsPicker && !e.Key && pmButtonVisible)
                pmButton_Click(sender, e);

            if (sender == _secondsPicker && e.Key)
                _minutesPicker.RequestFocus();

            if (sender == _minutesPicker && !e.Key)
                _secondsPicker.RequestFocus();

            // Minutes Up
            if (sender == _minutesPicker && e.Key)
                _hoursPicker.RequestFocus();

            if (sender == _hoursPicker && !e.Key)
                _minutesPicker.RequestFocus();

            // Hours Up
            if (sender == _hoursPicker && e.Key && pmButtonVisible)
                pmButton_Click(sender, e);
        }

        private void picker_TimeChanged(object sender, EventArgs e)
        {
            // Rebuilds the time from all three pickers instead of applying a delta, then notifies
            // listeners.
            Time = GetTimeFromView();

            requestUpdate();
        }

        /// <summary>
        /// Turns the picker values back into a DateTime, converting the 12-hour display to a
        /// 24-hour hour first.
        /// </summary>
        public DateTime GetTimeFromView()
        {
            int hours = _hoursPicker.CurrentValue;

            if (isPMFormat())
            {
                // The current half is read from the title label's text, which setTimeToControls
                // fills from the time's "tt" format.
                if (_title.Text == CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator)
                {
                    // In the PM half, 3 becomes 15 and 12 stays 12 (noon).
                    if (hours < 12)
                        hours += 12;
                    else
                        hours = hours == 12 ? 12 : 0;
                }
                else
                {
                    // In the AM half, 12 means midnight, so it becomes hour 0. For example,
                    // 12:30:00 AM gives 00:30:00.
                    if (hours == 12)
                        hours = 0;
                }
            }

            // The year, month, day and DateTimeKind come from the current Time. Only the time of
            // day is taken from the pickers.
            return new DateTime(Time.Year, Time.Month, Time.Day, hours, _minutesPicker.CurrentValue, _secondsPicker.CurrentValue, Time.Kind);
        }

        private void pmButton_SkinApplied(object sender, EventArgs e)
        {
            PmButton.Size = new Size(30, 30);
        }

        /// <summary>
        /// Toggles the half of the day by moving 12 hours. For example, 15:00 becomes 03:00 and
        /// 09:00 becomes 21:00. Because the hour goes from 12–23 down, or from 0–11 up, the date
        /// never changes.
        /// </summary>
        private void pmButton_Click(object sender, EventArgs e)
        {
            Controls.BringToFront(PmButton);
            Time = _time.AddHours(_time.Hour >= 12 ? -12 : 12);
            requestUpdate();
        }

        /// <summary>
        /// Treats the culture as 12-hour when it has a non-empty PM designator and its long time
        /// pattern uses a lowercase "h". A pattern such as "HH:mm:ss" contains no lowercase "h", so
        /// it gives false.
        /// </summary>
        private bool isPMFormat()
        {
            string designator = CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
            string pattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            return designator != string.Empty && pattern.Contains("h");
        }

        private void setControlsVisibility()
        {
            //Check PM system Hours fomat
            if (!isPMFormat())
            {
                _hoursPicker.MinValue = 0;
                _hoursPicker.MaxValue = 23;
                _title.IsVisible = false;
                PmButton.IsVisible = false;
                // The 24-hour layout is narrower because the AM/PM label and button are hidden.
                Size = new Size(184, 63);
            }
            else
            {
                // A 12-hour clock shows hours 1 to 12. setTimeToControls and GetTimeFromView
                // convert between this range and 0–23.
                _hoursPicker.MinValue = 1;
                _hoursPicker.MaxValue = 12;

                _title.IsVisible = true;
                PmButton.IsVisible = true;
                Size = new Size(224, 63);
            }
        }

        private void hoursPicker_ValueChanged(object sender, DataEventArgs<int> e)
        {
            // The event data is applied as a signed step to the stored time. DateTime arithmetic
            // carries across units and days, so 23:00 plus 1 hour becomes 00:00 on the next day.
            Time = _time.AddHours(e.Data);
            requestUpdate();
        }

        private void minutesPicker_ValueChanged(object sender, DataEventArgs<int> e)
        {
            Time = _time.AddMinutes(e.Data);
            requestUpdate();
        }

        private void secondsPicker_ValueChanged(object sender, DataEventArgs<int> e)
        {
            Time = _time.AddSeconds(e.Data);
            requestUpdate();
        }

        private void setTimeToControls()
        {
            _secondsPicker.CurrentValue = _time.Second;

            _minutesPicker.CurrentValue = _time.Minute;

            if (isPMFormat())
            {
                // Converts 0–23 to the 12-hour display: 15 shows as 3, 0 (midnight) shows as 12,
                // and 12 (noon) stays 12.
                if (_time.Hour > 12)
                    _hoursPicker.CurrentValue = _time.Hour - 12;
                else if (_time.Hour == 0)
                    _hoursPicker.CurrentValue = 12;
                else
                    _hoursPicker.CurrentValue = _time.Hour;

                // The designator text written here is what GetTimeFromView later compares against
                // the culture's PMDesignator.
                _title.Text = _time.ToString("tt");
            }
            else
            {
                _hoursPicker.CurrentValue = _time.Hour;
            }
        }

        private void hoursPicker_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            SetSelectedPicker(_hoursPicker);
        }

        private void minutesPicker_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            SetSelectedPicker(_minutesPicker);
        }

        private void secondsPicker_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            SetSelectedPicker(_secondsPicker);
        }

        private void secondsPicker_SelectRequested(object sender, EventArgs e)
        {
            SetSelectedPicker(_secondsPicker);
        }

        private void minutesPicker_SelectRequested(object sender, EventArgs e)
        {
            SetSelectedPicker(_minutesPicker);
        }

        private void hoursPicker_SelectRequested(object sender, EventArgs e)
        {
            SetSelectedPicker(_hoursPicker);
        }

        private void requestUpdate()
        {
            // Raises TimeChanged through CallHelper with this control as the sender.
            CallHelper.Call(TimeChanged, this);
        }

        /// <summary>
        /// Exactly one picker ends up selected when the argument is one of the three; any other
        /// argument clears all three. The control also asks for focus if neither it nor any child
        /// holds focus, so keyboard input reaches the pickers after a click.
        /// </summary>
        public void SetSelectedPicker(IPicker selectedPicker)
        {
            _hoursPicker.IsSelected = selectedPicker == _hoursPicker;
            _minutesPicker.IsSelected = selectedPicker == _minutesPicker;
            _secondsPicker.IsSelected = selectedPicker == _secondsPicker;

            if (!ContainsFocus)
            {
                RequestFocus();
            }
        }
        #endregion
    }
}
