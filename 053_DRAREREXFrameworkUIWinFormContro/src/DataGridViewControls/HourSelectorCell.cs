/*
 * A text cell holding a time as a string in UpDownTimer.TimeFormat and edited with a
 * HourSelectorEditingControl. When editing starts, InitializeEditingControl turns the cell value
 * into a DateTime through ToShortTime, falling back to midnight, and copies the twelve spin-button
 * images from the parent TimeRangeViewControl onto the editor. New rows start with midnight
 * formatted as text.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    // ReSharper disable once InconsistentNaming
    public sealed class HourSelectorCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Midnight on 1 January 0001; used for a missing or unparseable value, and formatted as
        /// the default for new rows.
        /// </summary>
        private static readonly DateTime DefaultTime = new DateTime(1, 1, 1, 0, 0, 0);
        private static readonly Type _defaultFormattedValueType = typeof(string);

        public override void InitializeEditingControl(int rowIndex, Object initialFormattedValue,
            DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Under Unix the base initialization is skipped and only the missing-grid check is
            // kept, throwing InvalidOperationException.
            if (!PortabilityUtils.IsRunUnderUnix)
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            }
            else if (DataGridView == null)
            {
                throw new InvalidOperationException("There is no associated DataGridView.");
            }

            var dgvEditingControl = DataGridView.EditingControl as HourSelectorEditingControl;

            // Any other editing control type is left untouched.
            if (dgvEditingControl == null)
            {
                return;
            }

            // A null value sets midnight and returns before the button images are copied, so the
            // editor keeps its own images in that case.
            if (Value == null)
            {
                dgvEditingControl.Time = DefaultTime;
                return;
            }

            dgvEditingControl.Time = ToShortTime(Value, DefaultTime);

            // The hard cast throws if the parent is another control type; the null check below
            // covers only a grid with no parent.
            var timeRangeViewControl = (TimeRangeViewControl)DataGridView.Parent;

            if (timeRangeViewControl != null)
            {
                dgvEditingControl.PageDownButtonImageNormal = timeRangeViewControl.PageDownButtonImageNormal;
                dgvEditingControl.PageDownButtonImageHovered = timeRangeViewControl.PageDownButtonImageHovered;
                dgvEditingControl.PageDownButtonImagePressed = timeRangeViewControl.PageDownButtonImagePressed;
                dgvEditingControl.DownButtonImageNormal = timeRangeViewControl.DownButtonImageNormal;
                dgvEditingControl.DownButtonImageHovered = timeRangeViewControl.DownButtonImageHovered;
                dgvEditingControl.DownButtonImagePressed = timeRangeViewControl.DownButtonImagePressed;
                dgvEditingControl.PageUpButtonImageNormal = timeRangeViewControl.PageUpButtonImageNormal;
                dgvEditingControl.PageUpButtonImageHovered = timeRangeViewControl.PageUpButtonImageHovered;
                dgvEditingControl.PageUpButtonImagePressed = timeRangeViewControl.PageUpButtonImagePressed;
                dgvEditingControl.UpButtonImageNormal = timeRangeViewControl.UpButtonImageNormal;
                dgvEditingControl.UpButtonImageHovered = timeRangeViewControl.UpButtonImageHovered;
                dgvEditingControl.UpButtonImagePressed = timeRangeViewControl.UpButtonImagePressed;
            }
        }

        public override Type EditType
        {
            get { return typeof (HourSelectorEditingControl); }
        }

        public override Type ValueType
        {
            get { return typeof (String); }
        }

        public override Type FormattedValueType
        {
            get { return _defaultFormattedValueType; }
        }

        public override object DefaultNewRowValue
        {
            get { return DefaultTime.ToString(UpDownTimer.TimeFormat); }
        }

        /// <summary>
        /// Parses the value's text exactly in UpDownTimer.TimeFormat with the current UI culture
        /// and returns defaultTime for null or non-matching text. Only hour and minute are kept:
        /// text parsed as 14:35 gives 0001-01-01 14:35:00 with Kind Utc, and any seconds are
        /// dropped.
        /// </summary>
        public static DateTime ToShortTime(Object value, DateTime defaultTime)
        {
            DateTime res;
            var timeInfo = CultureInfo.CurrentUICulture.DateTimeFormat;

            if (value == null || !DateTime.TryParseExact(value.ToString(), UpDownTimer.TimeFormat, timeInfo,
                DateTimeStyles.AssumeLocal, out res))
            {
                return defaultTime;
            }

            // The Kind is only relabelled to Utc; the parsed time is not converted, so the hour
            // and minute stay exactly as parsed.
            return new DateTime(1, 1, 1, res.Hour, res.Minute, 0, DateTimeKind.Utc);
        }
    }
}
