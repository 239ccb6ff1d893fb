/*
 * Copies the interval length handed in for an edited cell onto the scheduled recording interval,
 * ignoring the column and row index.
 */
using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
    public class TimeSelectEndColumnStrategy : BaseColumnStrategy
    {
        public override void CellValueChanged(HourSelectorColumn column,
                                              TimeSpan interalLength,
                                              int rowIndex,
                                              IScheduledRecordingInterval interval)
        {
            // Only the length is assigned; the interval's other properties are left as they are.
            interval.Length = interalLength;
        }
    }
}
