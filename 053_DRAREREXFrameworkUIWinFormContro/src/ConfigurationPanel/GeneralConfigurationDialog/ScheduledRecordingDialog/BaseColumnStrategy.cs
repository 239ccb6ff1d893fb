/*
 * Base class for hour-selector column strategies: each subclass decides how an edited cell updates
 * an interval, while every subclass shares the read of the current cell as a short time.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
  public abstract class BaseColumnStrategy
  {
    public abstract void CellValueChanged(HourSelectorColumn column, TimeSpan intervalLength, int rowIndex, IScheduledRecordingInterval interval);

    /// <summary>
    /// Requires the column to be attached to a DataGridView that has a current cell;
    /// DateTime.MinValue is the fallback passed to ToShortTime.
    /// </summary>
    public DateTime CurrentCellChanged(HourSelectorColumn column)
    {
      return HourSelectorCell.ToShortTime(column.DataGridView.CurrentCell.Value, DateTime.MinValue);
    }
  }
}
