/*
 * Base dialog widget with a caption. Show takes a mouse-support owner and Close ends the dialog,
 * while Closed and a WinForms DialogResult report the outcome to callers.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface IDialog : IWidget
    {
        string Caption { get; set; }
        event EventHandler Closed;
        DialogResult DialogResult { get; }
        void Show(IMouseSupport owner);
        void Close();
    }
}
