using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.DateTimePickerControl
{
    /// <summary>
    /// A date and time picker (053's DateTimePickerControl): its shown format and its value.
    /// </summary>
    public interface IDateTimePickerControl : IWinFormsControl
    {
        DateTimePickerFormat Format { get; set; }

        string CustomFormat { get; set; }

        bool ShowUpDown { get; set; }

        DateTime Value { get; set; }
    }
}
