/*
 * Exposes a standard date-time picker through the framework's picker interface. Each interface
 * member forwards directly to the inherited property of the same name, and Control returns the
 * picker itself.
 */
using System;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.DateTimePickerControl;

namespace DRAREREX.Framework.UI.WinFormControls.DateTimePickerControl
{
    public class DateTimePickerControl : DateTimePicker, IDateTimePickerControl
    {
        /// <summary>
        /// These are explicit implementations, so the members are visible only when the object is
        /// used through the interface type.
        /// </summary>
        Control IWinFormsControl.Control
        {
            get { return this; }
        }

        DateTimePickerFormat IDateTimePickerControl.Format
        {
            get { return Format; }
            set { Format = value; }
        }

        string IDateTimePickerControl.CustomFormat
        {
            get { return CustomFormat; }
            set { CustomFormat = value; }
        }

        bool IDateTimePickerControl.ShowUpDown
        {
            get { return ShowUpDown; }
            set { ShowUpDown = value; }
        }

        DateTime IDateTimePickerControl.Value
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
