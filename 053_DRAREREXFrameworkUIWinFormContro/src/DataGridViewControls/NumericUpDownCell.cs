/*
 * Defines a decimal-valued grid cell that edits through NumericUpDownEditingControl. Each time
 * editing starts, it copies its decimal places, bounds and current value into that control. On
 * Unix the base initialization is bypassed and the editing control is wired to the grid by hand.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    public class NumericUpDownCell : DataGridViewTextBoxCell
    {
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (!PortabilityUtils.IsRunUnderUnix)
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            }
            else
            {
                // In place of the base call, the grid link, cell style and edit preparation are
                // applied directly to whatever editing control the grid holds.
                if (DataGridView.EditingControl is IDataGridViewEditingControl dataGridViewEditingControl)
                {
                    dataGridViewEditingControl.EditingControlDataGridView = this.DataGridView;
                    dataGridViewEditingControl.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
                    dataGridViewEditingControl.PrepareEditingControlForEdit(true);
                }
            }

            var dgv = this.DataGridView;
            // Setup stops with an error log when there is no grid, when the editor is another
            // type, or when the value does not parse as decimal; a null Value gives a null string,
            // which fails to parse.
            if (dgv == null
                || !(dgv.EditingControl is NumericUpDownEditingControl)
                || !decimal.TryParse(Value?.ToString(), out decimal value))
            {
                Log.Error("Cannot initialize the editing control for the NumericUpDownCell.");
                return;
            }
            var ctl = this.DataGridView.EditingControl as NumericUpDownEditingControl;
            if (ctl != null)
            {
                ctl.DecimalPlaces = DecimalPlaces;
                ctl.Minimum = MinimumAllowedValue;
                ctl.Maximum = MaximumAllowedValue;
                // The bounds are set before Value, so the value is applied against the new range.
                ctl.Value = value;
            }
        }

        public override Type EditType
        {
            get
            {
                return typeof(NumericUpDownEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(decimal);
            }
        }

        public override object DefaultNewRowValue
        {
            get
            {
                // New rows start at the configured minimum, which is 0 unless MinimumAllowedValue
                // is set.
                return MinimumAllowedValue;
            }
        }

        public int DecimalPlaces { get; set; }

        public decimal MinimumAllowedValue { get; set; }

        public decimal MaximumAllowedValue { get; set; }

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<NumericUpDownCell>();
    }
}
