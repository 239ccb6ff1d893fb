// Stand-in for the outside Persian calendar library's month calendar: the framework's MonthCalendar inside, its
// selected day given as a PersianDate and reported to subclasses through OnValueChanged.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Persian.Calendar
{
    public class PersianMonthCalendar : Control
    {
        private readonly MonthCalendar _calendar = new MonthCalendar { MaxSelectionCount = 1 };
        private PersianDate _value;

        public PersianMonthCalendar()
        {
            _value = (PersianDate)_calendar.SelectionStart;
            Size = _calendar.Size;
            Controls.Add(_calendar);
            _calendar.DateChanged += (s, e) => Value = (PersianDate)e.Start;
        }

        public PersianDate Value
        {
            get { return _value; }
            set
            {
                var old = _value;
                if ((DateTime)old == (DateTime)value)
                    return;
                _value = value;
                _calendar.SetDate((DateTime)value);
                OnValueChanged(value, old);
            }
        }

        public Color TitleBackColor
        {
            get { return _calendar.TitleBackColor; }
            set { _calendar.TitleBackColor = value; }
        }

        public Color TitleForeColor
        {
            get { return _calendar.TitleForeColor; }
            set { _calendar.TitleForeColor = value; }
        }

        protected virtual void OnValueChanged(PersianDate curDate, PersianDate oldDate)
        {
        }
    }
}
