/*
 * Exposes the underlying WinForms Control and is disposable; several control contracts here extend
 * it.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System;
    using System.Windows.Forms;

    public interface IWinFormsControl : IDisposable
    {
        Control Control { get; }
    }
}
