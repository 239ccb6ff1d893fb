/*
 * A dialog-result observer exposing the entered password and a settable password-mode flag.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.Contracts
{
    public interface IPasswordEditorControl : IDialogResultObserver
    {
        string Password { get; }

        bool IsPasswordMode { get; set; }
    }
}
