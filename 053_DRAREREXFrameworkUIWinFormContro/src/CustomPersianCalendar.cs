/*
 * Wraps a Persian month calendar in the same ICustomMonthCalendar contract with matching styling,
 * converting between PersianDate and DateTime where the two meet. Value changes arrive through
 * OnValueChanged and are reported as DateTime through DateChanged, so dates set with SetDate are
 * reported too.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Persian.Calendar;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using System.Drawing;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Calendar (based on the Persian Calendar)
    /// </summary>
    public class CustomPersianCalendar : PersianMonthCalendar, ICustomMonthCalendar
    {
        private const int FONT_SIZE = 10;

        /// <summary>
        /// DateChanged event
        /// </summary>
		public event DataEventHandler<DateTime> DateChanged;

        /// <summary>
        /// CustomPersianCalendar
        /// </summary>
        public CustomPersianCalendar()
        {
            // Uses the same back color and title colors as CustomMonthCalendar with a 10-point
            // font; turning off the Selectable style keeps the control from taking focus.
            BackColor = Color.FromArgb(255, 246, 244, 254);
            Font = new Font("Tahoma", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            ForeColor = Color.Black;
            TitleBackColor = OemUiTuning.ArchiveCalendarTitleBackColor;
            TitleForeColor = Color.White;

            SetStyle(ControlStyles.Selectable, false);

        }


        /// <summary>
        /// Underlying control
        /// </summary>
        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Going to a certain date in calendar
        /// </summary>
        public void SetDate(DateTime date)
        {
            // The explicit conversion to PersianDate sets Value, which goes through OnValueChanged
            // and so raises DateChanged just as a user pick would.
            Value = (PersianDate)date;
        }

		/// <summary>
		/// Setting selected dates in calendar
		/// </summary>
		public void SetSelectedDates(IEnumerable<DateTime> data)
        {

        }
        
        /// <summary>
        /// Handling dates change
        /// </summary>
        protected override void OnValueChanged(PersianDate curDate, PersianDate oldDate)
        {
            // The base handler runs before the date is converted back to DateTime and raised.
            base.OnValueChanged(curDate, oldDate);
            onDateChanged((DateTime)curDate);
        }

        private void onDateChanged(DateTime newDate)
        {
            CallHelper.Call(DateChanged, this, newDate);
        }

        #region ICustomMonthCalendar Members
        /// <summary>
        /// These interface members forward to the control's own Location, Visible and Size.
        /// </summary>
        Point ICustomMonthCalendar.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = value;
            }
        }

        bool ICustomMonthCalendar.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        Size ICustomMonthCalendar.Size
        {
            get
            {
                return Size;
            }
        }
        #endregion
    }
}
