/*
 * Joins a date picker on top and a time picker below, both in up-down mode, into one DateTime
 * value, and reports releasing Enter or Escape as SelectFinished with true or false. SaveFocus
 * records which picker has focus so that RestoreFocus can return it there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.DateTimePickerControl;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.DateTimePickerControl
{
    public class DateTimePickerPanel : Panel, IDateTimePickerPanel
    {
        private readonly DateTimePicker _datePicker;
        private readonly DateTimePicker _timePicker;
        private DateTimePicker _currentFocus;

        public DateTimePickerPanel()
        {
            _datePicker = new DateTimePicker();
            _datePicker.Dock = DockStyle.Top;
            _datePicker.ShowUpDown = true;
            _datePicker.CustomFormat = StringResources.Global_DateFormat;
            _datePicker.Format=DateTimePickerFormat.Custom;

            _timePicker = new DateTimePicker();
            _timePicker.Dock = DockStyle.Bottom;
            _timePicker.ShowUpDown = true;
            _timePicker.CustomFormat = StringResources.Global_TimeFormat;
            _timePicker.Format = DateTimePickerFormat.Custom;

            // One handler on the panel and on both pickers, so Enter and Escape work whichever of
            // them has focus.
            KeyUp += event_KeyUp;
            _datePicker.KeyUp += event_KeyUp;
            _timePicker.KeyUp += event_KeyUp;
           
            this.Controls.Add(_datePicker);
            this.Controls.Add(_timePicker);
            // The height is the two pickers' heights added together, so the top- and bottom-docked
            // pickers do not overlap.
            this.Size = new System.Drawing.Size(50, _timePicker.Height + _datePicker.Height);


        }

        public event DataEventHandler<bool> SelectFinished;

        public void SaveFocus()
        {
            // Picks the time picker whenever the date picker lacks focus, even if neither picker
            // has it.
            _currentFocus = (_datePicker.ContainsFocus) ? _datePicker : _timePicker;
        }

        public void RestoreFocus()
        {
            if (_currentFocus == _datePicker)
            {
                _datePicker.Focus();
            }
            else
            {
                _timePicker.Focus();
            }
        }

        #region Implementation of IDateTimePickerPanel
        /// <summary>
        /// Gets or sets the current Value.
        /// </summary>
        public DateTime Value
        {
            get
            {
                // Year, month and day come from the date picker and hour, minute and second from
                // the time picker, so milliseconds are always dropped.
                var date = _datePicker.Value;
                var time = _timePicker.Value;
                return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
            }

            set
            {
                // Both pickers get the same value, clamped to each picker's own MinDate and
                // MaxDate, and each shows only its part through its custom format.
                _datePicker.Value = MathHelper.FitToInterval(value, _datePicker.MinDate, _datePicker.MaxDate);
                _timePicker.Value = MathHelper.FitToInterval(value, _timePicker.MinDate, _timePicker.MaxDate);
            }
        }
        #endregion

        #region Implementation of IWinFormsControl
        Control IWinFormsControl.Control
        {
            get { return this; }
        }
        #endregion

        private void event_KeyUp(object sender, KeyEventArgs e)
        {
            // Other keys are ignored.
            if (e.KeyCode== Keys.Return)
            {
                onSelectFinished(true);
            }
            else if (e.KeyCode==Keys.Escape)
            {
                onSelectFinished(false);
            }
        }

        protected void onSelectFinished(bool selectResult)
        {
            // Copied to a local so the null check and the call use the same subscriber list.
            var handler = SelectFinished;
            if (handler != null)
            {
                handler.Invoke(this, new DataEventArgs<bool>(selectResult));
            }
        }

    }
}
