/*
 * A keyboard source that inputs are added to and removed from. It raises key press, key down, key
 * up and IME composition events, and its KeyPressed event matches KeyPress on IKeyboardInput.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Contracts.Keyboard
{
    public interface IKeyboardDriver
    {
        event EventHandler<KeyPressEventArgs> KeyPressed;
        event EventHandler<KeyEventArgs> KeyDown;
        event EventHandler<KeyEventArgs> KeyUp;

        event EventHandler<ImeSetCompositionEventArgs> ImeSetComposition;
        event EventHandler ImeFinishCompositingText;

        void AddInput(IKeyboardInput input);
        void RemoveInput(IKeyboardInput input);
    }
}
