/*
 * A disposable keyboard input that raises the Windows Forms key up, key down and key press events,
 * plus IME set-composition and finish-compositing events.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Contracts.Keyboard
{
    public interface IKeyboardInput : IDisposable
    {
        event EventHandler<KeyEventArgs> KeyUp;
        event EventHandler<KeyEventArgs> KeyDown;
        event EventHandler<KeyPressEventArgs> KeyPress;

        event EventHandler<ImeSetCompositionEventArgs> ImeSetComposition;
        event EventHandler ImeFinishCompositingText;
    }
}
