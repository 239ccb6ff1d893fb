using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// A control hosted in an editor form that sees the result before the form closes; returning
    /// DialogResult.None keeps the form open.
    /// </summary>
    public interface IDialogResultObserver
    {
        DialogResult ProcessDialogResult(DialogResult dialogResult);

        /// <summary>
        /// Raised when the control itself ends the editing (053's DropDownDialogControl closes with the result).
        /// </summary>
        event DRAREREX.Framework.Utility.DataEventHandler<DialogResult> CloseWithResult;
    }
}
