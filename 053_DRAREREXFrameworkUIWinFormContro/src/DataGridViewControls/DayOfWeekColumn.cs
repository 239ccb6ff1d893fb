/*
 * A checkbox column that stands for one weekday in a grid of recording intervals. When a cell's
 * check value changes, CellValueChanged parses it as a bool, adds the column's weekday to the
 * given interval or removes it, raises DayAdded or DayRemoved with the interval's entry converted
 * to a Pair, and then raises DaySelected. Column 0 of the row serves as a status cell: it gets the
 * parent's InvalidStateImage when the interval is left with no days and is cleared when a day is
 * added. The weekday is Week.FirstDayOfWeek until SetDayOfWeek is called, and the grid's parent
 * must be a TimeRangeViewControl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    public class DayOfWeekColumn : DataGridViewCheckBoxColumn
    {
        public event DataEventHandler<Pair<string, DayOfWeek>> DayAdded;
        public event DataEventHandler<Pair<string, DayOfWeek>> DayRemoved;
        public event DataEventHandler<Pair<DayOfWeek, bool>> DaySelected;

        private DayOfWeek _dayOfWeek;

        public DayOfWeekColumn()
        {
            CellTemplate = new DataGridViewAutoCommitCheckBoxCell();
            _dayOfWeek = Week.FirstDayOfWeek;

            // Popup flat style is applied only when not running under Unix.
            if (!PortabilityUtils.IsRunUnderUnix)
            {
                FlatStyle = FlatStyle.Popup;
            }
        }

        public void SetDayOfWeek(DayOfWeek dayOfWeek)
        {
            _dayOfWeek = dayOfWeek;
        }

        public void CellValueChanged(int rowIndex, IScheduledRecordingInterval interval)
        {
            // Only an index at or past the row count is rejected; a negative index is not checked
            // here.
            if (DataGridView.Rows.Count <= rowIndex)
            {
                Log.Debug("[DayOfWeekColumn]: rowIndex greater than the number of Rows.Count .");
                return;
            }

            var value = DataGridView.Rows[rowIndex].Cells[Index].Value;

            if (value == null)
            {
                Log.Debug("[DayOfWeekColumn]: value is null.");
                return;
            }

            // Boolean.Parse accepts only "True" or "False" in any letter case and throws
            // FormatException for any other text.
            var check = Boolean.Parse(value.ToString());

            if (check)
            {
                addDay(rowIndex, interval);
            }
            else
            {
                removeDay(rowIndex, interval);
            }

            // DaySelected is raised even when addDay or removeDay returned early because the
            // interval was already in the requested state.
            onDaySelected(check);
        }

        public void CurrentCellChanged()
        {
            if (DataGridView.CurrentCell.Value == null)
            {
                onDaySelected(false);

                return;
            }

            var check = Boolean.Parse(DataGridView.CurrentCell.Value.ToString());
            onDaySelected(check);
        }

        private void removeDay(int rowIndex, IScheduledRecordingInterval interval)
        {
            // Removing a day the interval does not hold does nothing, so DayRemoved is never
            // raised for an absent day.
            if (!interval.Days.Values.Contains(_dayOfWeek))
            {
                return;
            }

            // The entry is captured before RemoveDay so the DayRemoved event can still carry its
            // string key.
            var day = interval.Days.FirstOrDefault(item => item.Value == _dayOfWeek);

            interval.RemoveDay(_dayOfWeek);
            onDayRemoved(day);

            // Once the last day is gone the row is marked with the invalid-state image; the cast
            // throws if the grid's parent is not a TimeRangeViewControl.
            if (interval.Days.Count() == 0)
            {
                DataGridView.Rows[rowIndex].Cells[0].Value =
                    ((TimeRangeViewControl)DataGridView.Parent).InvalidStateImage;
            }
        }

        private void addDay(int rowIndex, IScheduledRecordingInterval interval)
        {
            if (interval.Days.Values.Contains(_dayOfWeek))
            {
                return;
            }

            interval.AddDay(_dayOfWeek);
            // The entry is looked up after AddDay so the event carries whatever key the interval
            // assigned to the new day.
            var day = interval.Days.FirstOrDefault(item => item.Value == _dayOfWeek);

            onDayAdded(day);
            // Clearing column 0 removes any invalid-state image, since the interval now holds at
            // least one day.
            DataGridView.Rows[rowIndex].Cells[0].Value = null;
        }

        private void onDaySelected(bool check)
        {
            CallHelper.Call(DaySelected, this, new Pair<DayOfWeek, bool>(_dayOfWeek, check));
        }

        private void onDayRemoved(KeyValuePair<string, DayOfWeek> dayToRemove)
        {
            CallHelper.Call(DayRemoved, this, toPair(dayToRemove));
        }

        private void onDayAdded(KeyValuePair<string, DayOfWeek> dayToAdd)
        {
            CallHelper.Call(DayAdded, this, toPair(dayToAdd));
        }

        private Pair<T1, T2> toPair<T1, T2>(KeyValuePair<T1, T2> pair)
        {
            return new Pair<T1, T2>(pair.Key, pair.Value);
        }
    }
}
