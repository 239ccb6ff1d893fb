/*
 * Provides a DataGridView text cell whose values are DateTime and whose editing is done by
 * DateTimeEditingControl. Display and parsing both use DateTimeEditingControl.DateTimeFormat,
 * which is set as the cell's style format, and an empty cell holds DBNull.
 */
using System;
using System.Windows.Forms;

namespace MMSTORAGE_CONFIGURATOR
{
    /// <summary>
    /// <para>Extends DataGridViewTextBoxCell to use specialized editing
    /// control.</para>
    /// </summary>
    public class DateTimeCell : DataGridViewTextBoxCell
    {
        public DateTimeCell()
            : base()
        {
            this.Style.Format = DateTimeEditingControl.DateTimeFormat;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Set the value of the editing control to the current cell value.
            base.InitializeEditingControl(rowIndex, initialFormattedValue,
            dataGridViewCellStyle);
            DateTimeEditingControl ctl = DataGridView.EditingControl as
            DateTimeEditingControl;
            // Cells without a value, which is how new rows start, leave the editing control at its
            // own value instead of casting DBNull.
            if (!(this.Value is DBNull))
            {
                ctl.Value = (DateTime)this.Value;
            }
        }

        public override Type EditType
        {
            get
            {
                // Return the type of the editing contol
                return typeof(DateTimeEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                // Return the type of the value that DataGridViewTextBoxCell contains.
                return typeof(DateTime);
            }
        }

        public override object DefaultNewRowValue
        {
            get
            {
                // New rows start without a value.
                return DBNull.Value;
            }
        }

        public override object ParseFormattedValue(object formattedValue, System.Windows.Forms.DataGridViewCellStyle cellStyle,
            System.ComponentModel.TypeConverter formattedValueTypeConverter,
            System.ComponentModel.TypeConverter valueTypeConverter)
        {
            string formattedString = formattedValue as string;
            DateTime value;
            // Typed text is accepted here only if it matches the cell format exactly under the
            // current UI culture. Non-string input or a text that does not match falls through to
            // the base conversion.
            if (formattedString != null && DateTime.TryParseExact(formattedString, cellStyle.Format, System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat, System.Globalization.DateTimeStyles.None, out value))
                return value;

            return base.ParseFormattedValue(formattedValue, cellStyle,
                formattedValueTypeConverter, valueTypeConverter);
        }
    }
}
