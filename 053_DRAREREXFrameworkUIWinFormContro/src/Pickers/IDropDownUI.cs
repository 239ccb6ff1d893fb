/*
 * Contract for drop-down content: read or set the selected value, and raise an event to close its
 * holder.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    public interface IDropDownUI
    {
        object GetSelectedValue();
        void SetSelectedValue(object value);
        event System.EventHandler CloseDropDownHolder;
    }
}
