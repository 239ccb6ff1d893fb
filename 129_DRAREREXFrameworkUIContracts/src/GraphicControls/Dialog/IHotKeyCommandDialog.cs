/*
 * Context dialog for a hot key command. It holds a number and label text and raises
 * OkButtonClicked. It also accepts an async wait delegate that takes a cancellation token.
 */
using DRAREREX.Framework.UI.Contracts.Joystick;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface IHotKeyCommandDialog : IBaseContextDialog
    {
        event EventHandler OkButtonClicked;
        string Number { get; set; }
        string LabelText { get; set; }
        Func<CancellationToken, Task> WaitForAsyncCompletion { get; set; }
        IHotKeyCommand Command { get; }
    }
}
