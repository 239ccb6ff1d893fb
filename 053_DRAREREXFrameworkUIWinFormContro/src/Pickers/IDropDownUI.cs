using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    /// <summary>
    /// Contract for the content of a drop-down picker: the host reads and sets the value, and the
    /// picker raises Closed when the drop-down closes (Validating may refuse the value first).
    /// </summary>
    public interface IDropDownUI
    {
        object GetSelectedValue();
        void SetSelectedValue(object value);
        void SetError(string error);
        object SaveState();
        void RestoreState(object state);
        event System.ComponentModel.CancelEventHandler Validating;
        event System.EventHandler<DRAREREX.Framework.UI.Utility.PropertyGridCustomization.CloseEventArgs> Closed;
    }
}
