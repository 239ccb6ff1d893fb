/*
 * Drop-down UI control that holds no value: GetSelectedValue and SaveState return null, while
 * SetSelectedValue, SetError and RestoreState do nothing. Its only behavior is raising Closed with
 * DialogResult.OK whenever it becomes invisible.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    [ToolboxItem(false)]
    public sealed class SvcPickerBaseUI : Control, IDropDownUI
    {
        public event System.EventHandler<CloseEventArgs> Closed;

        object IDropDownUI.GetSelectedValue()
        {
            return null;
        }

        void IDropDownUI.SetSelectedValue(object value)
        {
        }

        public void SetError(string error)
        {
        }

        public object SaveState()
        {
            return null;
        }

        public void RestoreState(object state)
        {
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Becoming visible raises nothing; every change to hidden reports OK, never cancel.
            if (!Visible)
            {
                CallHelper.Call(this, Closed, new CloseEventArgs(DialogResult.OK));
            }
        }
    }
}
