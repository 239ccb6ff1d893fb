/*
 * Collects keyboard and IME events from any number of registered inputs and raises each one again
 * from this driver, so subscribers listen in one place. AddInput attaches one handler per event to
 * each distinct input, and RemoveInput detaches them only for inputs that were registered.
 * Key-down arguments are recorded in a list of pressed keys, and key-up removes the matching entry
 * before forwarding.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Component.Keyboard
{
    public class KeyboardDriver : IKeyboardDriver
    {
        private readonly IList<IKeyboardInput> _inputList = new List<IKeyboardInput>();
        /// <summary>
        /// Entries are matched with the default equality of KeyEventArgs, so a key-up clears an
        /// entry only when its args compare equal to a stored key-down args object.
        /// </summary>
        private readonly IList<KeyEventArgs> _pressedKeys = new List<KeyEventArgs>();

        public event EventHandler<KeyPressEventArgs> KeyPressed;
        public event EventHandler<KeyEventArgs> KeyDown;
        public event EventHandler<KeyEventArgs> KeyUp;
        public event EventHandler<ImeSetCompositionEventArgs> ImeSetComposition;
        public event EventHandler ImeFinishCompositingText;

        public void AddInput(IKeyboardInput input)
        {
            input.ArgumentNotNull(nameof(input));
            // A repeated registration is ignored, so handlers are never attached twice and events
            // are never forwarded twice for the same input.
            if (!_inputList.Contains(input))
            {
                _inputList.Add(input);
                input.KeyDown += input_OnKeyDown;
                input.KeyUp += input_OnKeyUp;
                input.KeyPress += input_OnKeyPress;
                input.ImeSetComposition += input_ImeSetComposition;
                input.ImeFinishCompositingText += Input_ImeFinishCompositingText;
            }
        }

        public void RemoveInput(IKeyboardInput input)
        {
            input.ArgumentNotNull(nameof(input));
            // Remove returns false for an input that was never added, and detaching is then
            // skipped.
            if (_inputList.Remove(input))
            {
                input.KeyDown -= input_OnKeyDown;
                input.KeyUp -= input_OnKeyUp;
                input.KeyPress -= input_OnKeyPress;
                input.ImeSetComposition -= input_ImeSetComposition;
                input.ImeFinishCompositingText -= Input_ImeFinishCompositingText;
            }
        }

        private void input_OnKeyUp(object sender, KeyEventArgs e)
        {
            _pressedKeys.Remove(e);
            onKeyUp(e);
        }

        private void input_OnKeyDown(object sender, KeyEventArgs e)
        {
            // At most one entry is kept per equal args object, but the event is forwarded either
            // way.
            if (!_pressedKeys.Contains(e))
            {
                _pressedKeys.Add(e);
            }
            onKeyDown(e);
        }

        private void input_OnKeyPress(object sender, KeyPressEventArgs e) => onKeyPressed(e);

        /// <summary>
        /// IME events are forwarded with this driver as the sender instead of the originating
        /// input.
        /// </summary>
        private void input_ImeSetComposition(object sender, ImeSetCompositionEventArgs e)
            => ImeSetComposition.Call(this, e);

        private void Input_ImeFinishCompositingText(object sender, EventArgs e)
            => ImeFinishCompositingText.Call(this);

        private void onKeyPressed(KeyPressEventArgs keys) => KeyPressed.Call(this, keys);

        private void onKeyDown(KeyEventArgs key) => KeyDown.Call(this, key);

        private void onKeyUp(KeyEventArgs key) => KeyUp.Call(this, key);
    }
}
