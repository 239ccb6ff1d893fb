using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    /// <summary>
    /// Интерфейс, описывающий поведение диалога авторизации при обнаружении столкновения лицензий.
    /// </summary>
    public interface IBaseWinFormDialog : IDisposable
    {
        /// <summary>
        /// Read Size before setting Location if the dialog needs to be placed relative to its
        /// owner.
        /// </summary>
        Size Size { get; }
        Point Location { get; set; }
        DialogResult ShowDialog(IWin32Window owner);
    }
}
