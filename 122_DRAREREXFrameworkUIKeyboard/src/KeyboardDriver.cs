/*
 * Funnels keyboard and IME events from any number of registered IKeyboardInput sources into one
 * set of driver events, each re-raised through CallHelper.Call with the driver as sender. AddInput
 * subscribes the driver's private handlers to an input and RemoveInput detaches them, so an
 * input's events reach driver subscribers only while it is registered. Key-down events are also
 * recorded in a pressed-key list, and key-up events remove from it before KeyUp is raised.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Keyboard
{
    public class KeyboardDriver : IKeyboardDriver
    {
        #region Events

        /// <summary>
        /// Every event here is raised with the driver, not the originating input, as sender, so
        /// subscribers cannot tell which input produced it.
        /// </summary>
        public event EventHandler<KeyPressEventArgs>  KeyPressed;
        public event EventHandler<KeyEventArgs>       KeyDown;
        public event EventHandler<KeyEventArgs>       KeyUp;
        public event EventHandler<ImeSetCompositionEventArgs> ImeSetComposition;
        public event EventHandler                            ImeFinishCompositingText;

        #endregion

        #region Methods - Public

        /// <summary>
        /// Registers new keyboard input.
        /// </summary>
        /// <param name="input">Input to register.</param>
        public void AddInput(IKeyboardInput input)
        {
            // Null is rejected before the list or any subscription is touched.
            Guard.ArgumentNotNull(input, "input");

            // The membership check keeps a second AddInput of the same input from subscribing the
            // handlers twice, which would raise every driver event twice per keystroke.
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

        /// <summary>
        /// Unregisters keyboard input from the driver.
        /// </summary>
        public void RemoveInput(IKeyboardInput input)
        {
            Guard.ArgumentNotNull(input, "input");

            // Remove returns false for an input that was never added, so handlers are detached
            // only from inputs this driver subscribed to.
            if (_inputList.Remove(input))
            {
                input.KeyDown -= input_OnKeyDown;
                input.KeyUp -= input_OnKeyUp;
                input.KeyPress -= input_OnKeyPress;
                input.ImeSetComposition -= input_ImeSetComposition;
                input.ImeFinishCompositingText -= Input_ImeFinishCompositingText;
            }
        }

        #endregion

        #region Event Handlers - Private

        void input_OnKeyUp(object sender, KeyEventArgs e)
        {
            // The pressed-key entry goes before subscribers see KeyUp; removing args that were
            // never recorded simply does nothing.
            _pressedKeys.Remove(e);
            onKeyUp(e);
        }

        void input_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Contains uses the args object's own equality, so a repeated key-down delivered with
            // the same args object is recorded only once.
            if (!_pressedKeys.Contains(e))
            {
                _pressedKeys.Add(e);
            }
            onKeyDown(e);
        }

        void input_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            onKeyPressed(e);
        }

        private void input_ImeSetComposition(object sender, ImeSetCompositionEventArgs e)
        {
            CallHelper.Call(ImeSetComposition, this, e);
        }

        void Input_ImeFinishCompositingText(object sender, System.EventArgs e)
        {
            // The incoming EventArgs is not forwarded; subscribers get only the driver as sender.
            CallHelper.Call(ImeFinishCompositingText, this);
        }
        #endregion

        #region Methods - Private
        private void onKeyPressed(KeyPressEventArgs keys)
        {
            CallHelper.Call(KeyPressed, this, keys);
        }  
        
        private void onKeyDown(KeyEventArgs key)
        {
            CallHelper.Call(KeyDown, this, key);
        }
        
        private void onKeyUp(KeyEventArgs key)
        {
            CallHelper.Call(KeyUp, this, key);
        }

        #endregion

        #region Fields - Private

        /// <summary>
        /// Inputs currently subscribed to, kept so duplicate adds and removals of unknown inputs
        /// can be detected.
        /// </summary>
        private IList<IKeyboardInput> _inputList = new List<IKeyboardInput>();
        private IList<KeyEventArgs> _pressedKeys = new List<KeyEventArgs>();

        #endregion
    }
}
