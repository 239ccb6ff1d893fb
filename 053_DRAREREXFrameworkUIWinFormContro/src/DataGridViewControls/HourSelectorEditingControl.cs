/*
 * Provides the in-place editor the grid shows while an hour selector cell is edited, built on the
 * UpDownTimer spinner. The grid reads and writes its value as a formatted time string, and arrow
 * and page keys step the time. Each value change sets the changed flag and marks the grid's
 * current cell dirty.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    internal sealed class HourSelectorEditingControl : UpDownTimer, IDataGridViewEditingControl
    {
        private bool _valueChanged;
        private int _editingControlRowIndex;

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue
        {
            get
            {
                DateTime value = Time;
                // Only hour and minute are kept; seconds and the date are dropped, so 14:30:45 on
                // any day becomes 14:30, formatted with TimeFormat.
                return new DateTime(1, 1, 1, value.Hour, value.Minute, 0).ToString(TimeFormat);
            }
            set
            {
                if (value is string)
                {
                    // Only strings are accepted; they are converted through
                    // HourSelectorCell.ToShortTime together with the current Time, and any other
                    // type reaches the guard.
                    Time = HourSelectorCell.ToShortTime(value, Time);
                }
                else
                {
                    Guard.ThrowValueNotSupported(value, nameof(EditingControlFormattedValue), "Unexpected value type.");
                }
            }
        }

        public int EditingControlRowIndex
        {
            get { return _editingControlRowIndex; }
            // -1 is allowed in addition to real row indices.
            set { _editingControlRowIndex = Guard.ArgumentInRangeInclusive(value, nameof(EditingControlRowIndex), -1, Int32.MaxValue); }
        }

        public bool EditingControlValueChanged
        {
            get { return _valueChanged; }
            set { _valueChanged = value; }
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Masking with KeyCode drops modifier bits, so Shift+Left steps the same as Left. Left
            // and Right move down and up one step, and PageDown and PageUp (Next, Prior) move a
            // page. Other keys are kept by the control only when the grid does not want them.
            switch (key & Keys.KeyCode)
            {
                case Keys.Left:
                    OnDownClicked();
                    return true;
                case Keys.Right:
                    OnUpClicked();
                    return true;
                case Keys.Next:
                    OnPageDownClicked();
                    return true;
                case Keys.Prior:
                    OnPageUpClicked();
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public Cursor EditingPanelCursor { get { return Cursor; } }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // selectAll is ignored; preparing an edit only clears the changed flag.
            _valueChanged = false;
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        protected override void OnValueChanged()
        {
            _valueChanged = true;
            // Requires EditingControlDataGridView to be assigned before any value change; this
            // tells the grid that the current cell holds an uncommitted change.
            EditingControlDataGridView.NotifyCurrentCellDirty(true);

            base.OnValueChanged();
        }
    }
}
