// Stand-in for the outside Persian calendar library's date-and-time picker: the framework's DateTimePicker inside,
// its value given as a PersianDate.
using System;
using System.Windows.Forms;

namespace Persian.Calendar
{
    public class PersianDateTimePicker : Control
    {
        private readonly DateTimePicker _picker = new DateTimePicker { Dock = DockStyle.Fill, Format = DateTimePickerFormat.Short };

        public PersianDateTimePicker()
        {
            Controls.Add(_picker);
            _picker.ValueChanged += (s, e) => OnValueChanged(e);
        }

        public event EventHandler ValueChanged;

        public PersianDate Value
        {
            get { return (PersianDate)_picker.Value; }
            set { _picker.Value = (DateTime)value; }
        }

        /// <summary>
        /// With the time shown the picker edits the time of day too.
        /// </summary>
        public bool ShowTime
        {
            get { return _picker.Format == DateTimePickerFormat.Custom; }
            set
            {
                _picker.Format = value ? DateTimePickerFormat.Custom : DateTimePickerFormat.Short;
                _picker.CustomFormat = value ? "G" : null;
            }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }
    }
}
