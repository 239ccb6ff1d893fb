/*
 * Edits a time span with a spin-button date-time picker in the current culture's long time format.
 * It raises PropertyChanged for TimeSpanValue after every value change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Globalization = System.Globalization;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    public class TimeSpanPicker : DateTimePicker, INotifyPropertyChanged
    {
        #region publics
        public TimeSpanPicker()
        {
            this.Format = DateTimePickerFormat.Custom;

            this.CustomFormat = Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            this.ShowUpDown = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public TimeSpan TimeSpanValue
        {
            get { return this.Value.TimeOfDay; }
            set
            {
                // The span is stored as MinDate plus its ticks and read back as the time of day.
                // For example, 1h30m reads back as 1h30m, but 25h reads back as 1h because whole
                // days move into the date.
                this.Value = this.MinDate.AddTicks(value.Ticks);
            }
        }
        #endregion

        #region overrides
        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            onPropertyChanged();
        }
        #endregion

        #region handlers
        private void onPropertyChanged()
        {
            var handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("TimeSpanValue"));
            }
        }
        #endregion
    }
}
