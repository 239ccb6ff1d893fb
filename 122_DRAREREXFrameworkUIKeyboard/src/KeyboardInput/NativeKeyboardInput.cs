/*
 * Lets calling code push keyboard and IME activity into the event-based IKeyboardInput contract:
 * each public method raises the matching event with this object as sender. A KeyboardDriver that
 * has added this input receives the events through that route. The object holds no state between
 * calls.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Keyboard.KeyboardInput
{
    public class NativeKeyboardInput : IKeyboardInput, IDisposable
    {
        #region Events
        
        public event EventHandler<KeyEventArgs> KeyUp;
        public event EventHandler<KeyEventArgs> KeyDown;
        public event EventHandler<KeyPressEventArgs> KeyPress;
        public event EventHandler<ImeSetCompositionEventArgs> ImeSetComposition;
        public event EventHandler ImeFinishCompositingText;
        #endregion

        #region Methods - Public

        /// <summary>
        /// The args go on to onKeyDown unchanged; no key filtering or translation happens here.
        /// </summary>
        public void ProcessKeyboardKeyDown(KeyEventArgs e)
        {
            onKeyDown( e );
        }

        public void ProcessKeyboardKeyUp(KeyEventArgs e)
        {
            onKeyUp( e );
        }

        public void ProcessKeyboardKeyPress(KeyPressEventArgs e)
        {
            onKeyPress( e );
        }

        /// <summary>
        /// A new ImeSetCompositionEventArgs wraps the text on every call; IME text reaches
        /// subscribers only through this method, never through the key methods.
        /// </summary>
        public void SetImeComposition(string text)
        {
            CallHelper.Call(ImeSetComposition, this, new ImeSetCompositionEventArgs(text));
        }

        /// <summary>
        /// Raised without event data; it carries no text of its own.
        /// </summary>
        public void FinishImeCompositingText()
        {
            CallHelper.Call(ImeFinishCompositingText, this);
        }

        #endregion

        #region Methods - Private
        private void onKeyUp(KeyEventArgs key)
        {
            CallHelper.Call( KeyUp, this, key );
        }

        private void onKeyDown(KeyEventArgs key)
        {
            CallHelper.Call( KeyDown, this, key );
        }

        private void onKeyPress(KeyPressEventArgs key)
        {
            CallHelper.Call( KeyPress, this, key );
        }
        #endregion

        #region Methods - IDisposable Members

        /// <summary>
        /// Empty: no subscriptions are cleared here, so a driver that added this input keeps its
        /// handlers attached until RemoveInput is called.
        /// </summary>
        public void Dispose()
        { }

        #endregion
    }
}
