/*
 * Writes an hour-selector cell edit back into a scheduled recording interval: the start time comes
 * from the edited cell's value and the length comes from the caller.
 */
using System;

using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
    public class TimeSelectStartColumnStrategy : BaseColumnStrategy
    {
        #region BaseColumnStrategy

        public override void CellValueChanged(HourSelectorColumn column, TimeSpan interalLength, int rowIndex, IScheduledRecordingInterval interval)
        {
            interval.Start = HourSelectorCell.ToShortTime(
                column.DataGridView.Rows[rowIndex].Cells[column.Index].Value,
                DateTime.MinValue);

            // Length is set from the caller's value on every edit, so start and length are always
            // updated together.
            interval.Length = interalLength;
        }

        #endregion
    }
}
