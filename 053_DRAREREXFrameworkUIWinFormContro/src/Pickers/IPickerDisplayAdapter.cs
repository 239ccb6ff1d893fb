using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    /// <summary>
    /// Shows a picker's value inside the picker control and asks for the drop-down.
    /// </summary>
    public interface IPickerDisplayAdapter
    {
        Control DisplayControl { get; }

        PickerAppearance Appearance { get; }

        event EventHandler DropDown;

        void Initialize(IPickerControl pickerControl);

        void AdjustForCloseDropDown();
    }
}
