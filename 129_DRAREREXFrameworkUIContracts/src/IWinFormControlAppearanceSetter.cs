/*
 * Applies its WinFormControlStyle appearance to a Windows Forms control.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts
{
    public interface IWinFormControlAppearanceSetter
    {
        WinFormControlStyle Style { get; }
        void SetAppearance(Control control);
    }
}
