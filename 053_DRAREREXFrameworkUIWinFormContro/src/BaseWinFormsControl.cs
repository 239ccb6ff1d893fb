/*
 * Bare Control that implements IWinFormsControl by returning itself, so callers holding the
 * interface reach the real WinForms control.
 */
namespace DRAREREX.Framework.UI.WinFormControls
{
    using System.Windows.Forms;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls;

    public class BaseWinFormsControl : Control, IWinFormsControl
    {
        public BaseWinFormsControl()
        {
        }

        public Control Control => this;
    }
}
