/*
 * Turns keyboard and IME input that a caller pushes in into events. Each Process method hands its
 * Windows Forms event args unchanged to a private on-method, which raises the matching event
 * through CallHelper.Call with this object as sender. The IME methods raise their events directly.
 * No state is kept between calls, so the methods may be called in any order.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Component.Keyboard
{
    public class NativeKeyboardInput : IKeyboardInput, IDisposable
    {
        #region Events

        public event EventHandler<global::System.Windows.Forms.KeyEventArgs> KeyUp;

        public event EventHandler<global::System.Windows.Forms.KeyEventArgs> KeyDown;

        public event EventHandler<KeyPressEventArgs> KeyPress;

        public event EventHandler<ImeSetCompositionEventArgs> ImeSetComposition;

        public event EventHandler ImeFinishCompositingText;

        #endregion

        #region Public Methods

        public void ProcessKeyboardKeyDown(global::System.Windows.Forms.KeyEventArgs e)
        {
            onKeyDown(e);
        }

        public void ProcessKeyboardKeyUp(global::System.Windows.Forms.KeyEventArgs e)
        {
            onKeyUp(e);
        }

        public void ProcessKeyboardKeyPress(KeyPressEventArgs e)
        {
            onKeyPress(e);
        }

        /// <summary>
        /// The composition text is wrapped in a new args object on each call.
        /// </summary>
        public void SetImeComposition(string text)
        {
            CallHelper.Call(ImeSetComposition, this, new ImeSetCompositionEventArgs(text));
        }

        public void FinishImeCompositingText()
        {
            CallHelper.Call(ImeFinishCompositingText, this);
        }

        /// <summary>
        /// Dispose has nothing to release and leaves all event subscriptions attached.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Event Invocation

        private void onKeyUp(global::System.Windows.Forms.KeyEventArgs key)
        {
            CallHelper.Call(KeyUp, this, key);
        }

        private void onKeyDown(global::System.Windows.Forms.KeyEventArgs key)
        {
            CallHelper.Call(KeyDown, this, key);
        }

        private void onKeyPress(KeyPressEventArgs key)
        {
            CallHelper.Call(KeyPress, this, key);
        }

        #endregion
    }
}
