/*
 * Filters messages in the application's WinForms message loop and turns raw Win32 mouse and
 * keyboard messages into framework input. Mouse messages are decoded into MouseEventArgs and
 * passed, with the WinForms control behind the target window, to the IMouseEventDispatcher the
 * factory supplies for that control. Keyboard messages and ko-KR IME composition messages go into
 * a NativeKeyboardInput that Start registers with the keyboard driver. Stop undoes Start. Mouse
 * moves record the last graphic pane under the cursor, and the wheel path later uses it to
 * redirect scrolling.
 */
using System;
using System.Text;
using System.Drawing;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.Win32;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component.Keyboard;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using static DRAREREX.Framework.BaseUtils.Logging.Log;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.UI.Component.InputHandling
{
    public class WindowMessageRouter : global::System.Windows.Forms.IMessageFilter
    {
        private static readonly ILogger Log = WithContext<WindowMessageRouter>();

        private readonly IKeyboardDriver _keyboardDriver;
        private readonly NativeKeyboardInput _nativeKeyboardInput;
        /// <summary>
        /// Guards Start and Stop, so repeated calls neither register nor remove the filter and
        /// keyboard input twice.
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Supplies the mouse dispatcher for each control; it is built with the same keyboard
        /// driver and is disposed in Stop.
        /// </summary>
        private readonly InputDeviceEventDispatcherFactory _inputDeviceEventDispatcherFactory;
        /// <summary>
        /// Holds the last control the mouse moved over if it implements IGraphicPane, otherwise
        /// null; only getWheelTargetControl reads it.
        /// </summary>
        private global::System.Windows.Forms.Control _lastGraphicPane;

        public WindowMessageRouter()
        {
            // The keyboard driver is resolved from the service locator at construction, so it must
            // be registered before a router is created.
            _keyboardDriver = ServiceLocator.GetInstance<IKeyboardDriver>();
            _inputDeviceEventDispatcherFactory = new InputDeviceEventDispatcherFactory(_keyboardDriver);
            _nativeKeyboardInput = new NativeKeyboardInput();
        }

        public bool PreFilterMessage(ref Message message)
        {
            try
            {
                // Messages outside both groups pass through with no action.
                switch (message.Msg)
                {
                    case Win32.WM_MOUSEMOVE:
                    case Win32.WM_LBUTTONDOWN:
                    case Win32.WM_RBUTTONDOWN:
                    case Win32.WM_MBUTTONDOWN:
                    case Win32.WM_LBUTTONUP:
                    case Win32.WM_RBUTTONUP:
                    case Win32.WM_MBUTTONUP:
                    case Win32.WM_LBUTTONDBLCLK:
                    case Win32.WM_RBUTTONDBLCLK:
                    case Win32.WM_MBUTTONDBLCLK:
                    case Win32.WM_XBUTTONDOWN:
                    case Win32.WM_XBUTTONUP:
                    case Win32.WM_XBUTTONDBLCLK:
                    case Win32.WM_MOUSEWHEEL:
                    case Win32.WM_MOUSEHWHEEL:
                    case Win32.WM_MOUSELEAVE:
                        processMouseMessage(ref message);
                        break;

                    case Win32.WM_KEYDOWN:
                    case Win32.WM_KEYUP:
                    case Win32.WM_CHAR:
                    case Win32.WM_SYSKEYDOWN:
                    case Win32.WM_SYSKEYUP:
                    case Win32.WM_IME_COMPOSITION:
                        processKeyboardMessage(ref message);
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "An exception is occur while processing windows message.");
            }

            // Returning false never consumes the message, so WinForms still delivers it normally
            // after the router has seen it.
            return false;
        }

        public void Start()
        {
            if (_isStarted)
                return;

            // The input is registered before the filter is installed, and Stop removes them in
            // reverse order.
            _keyboardDriver.AddInput(_nativeKeyboardInput);
            global::System.Windows.Forms.Application.AddMessageFilter(this);

            _isStarted = true;
        }

        public void Stop()
        {
            if(!_isStarted) 
                return;

            // Removing the filter first stops new messages before the keyboard input is removed
            // and the factory is disposed.
            global::System.Windows.Forms.Application.RemoveMessageFilter(this);
            _keyboardDriver.RemoveInput(_nativeKeyboardInput);

            _inputDeviceEventDispatcherFactory.Dispose();
            // Clearing the pane means a later wheel event cannot be redirected to a control seen
            // before Stop.
            _lastGraphicPane = null;

            _isStarted = false;
        }

        #region Private handling methods

        private void processMouseMessage(ref Message message)
        {
            // The low and high words of lParam hold signed x and y. For button and move messages
            // these are client coordinates of the receiving window; for wheel messages Win32 sends
            // screen coordinates, which processMouseWheel converts.
            Point mousePoint = new Point(
                Win32.SignedLoWord(message.LParam),
                Win32.SignedHiWord(message.LParam));

            // Maps the window handle to its WinForms control or a containing one; messages for
            // windows with no such control are ignored.
            global::System.Windows.Forms.Control control = global::System.Windows.Forms.Control.FromChildHandle(message.HWnd);

            if (control == null)
                return;

            // Single-click messages pass a click count of 1 and double-click messages pass 2; both
            // go through processMouseDown.
            switch (message.Msg)
            {
                case Win32.WM_LBUTTONDOWN:
                    processMouseDown(control, MouseButtons.Left, 1, mousePoint);
                    break;

                case Win32.WM_RBUTTONDOWN:
                    processMouseDown(control, MouseButtons.Right, 1, mousePoint);
                    break;

                case Win32.WM_MBUTTONDOWN:
                    processMouseDown(control, MouseButtons.Middle, 1, mousePoint);
                    break;

                case Win32.WM_XBUTTONDOWN:
                    // For X buttons, the high word of wParam says which button it was: 1 maps to
                    // XButton1, 2 to XButton2, and anything else to None.
                    processMouseDown(control, getXButton(Win32.HiWord(message.WParam)), 1, mousePoint);
                    break;

                case Win32.WM_LBUTTONDBLCLK:
                    processMouseDown(control, MouseButtons.Left, 2, mousePoint);
                    break;

                case Win32.WM_RBUTTONDBLCLK:
                    processMouseDown(control, MouseButtons.Right, 2, mousePoint);
                    break;

                case Win32.WM_MBUTTONDBLCLK:
                    processMouseDown(control, MouseButtons.Middle, 2, mousePoint);
                    break;

                case Win32.WM_XBUTTONDBLCLK:
                    processMouseDown(control, getXButton(Win32.HiWord(message.WParam)), 2, mousePoint);
                    break;

                case Win32.WM_LBUTTONUP:
                    processMouseUp(control, MouseButtons.Left, 1, mousePoint);
                    break;

                case Win32.WM_RBUTTONUP:
                    processMouseUp(control, MouseButtons.Right, 1, mousePoint);
                    break;

                case Win32.WM_MBUTTONUP:
                    processMouseUp(control, MouseButtons.Middle, 1, mousePoint);
                    break;

                case Win32.WM_XBUTTONUP:
                    processMouseUp(control, getXButton(Win32.HiWord(message.WParam)), 1, mousePoint);
                    break;

                case Win32.WM_MOUSEMOVE:
                    processMouseMove(control, mousePoint);
                    break;

                case Win32.WM_MOUSELEAVE:
                    processMouseLeave(control);
                    break;

                case Win32.WM_MOUSEWHEEL:
                    // The signed high word of wParam is the wheel delta, for example +120 for one
                    // notch forward and -120 for one notch back.
                    processMouseWheelMessage(control, mousePoint, Win32.SignedHiWord(message.WParam), false);
                    break;

                case Win32.WM_MOUSEHWHEEL:
                    // The horizontal delta's sign is flipped before dispatch, so a raw +120 is
                    // passed on as -120.
                    processMouseWheelMessage(control, mousePoint, -Win32.SignedHiWord(message.WParam), true);
                    break;
            }
        }

        private void processKeyboardMessage(ref Message message)
        {
            // The key code in wParam is combined with the modifier keys held now; for example, A
            // with Ctrl held gives Keys.A | Keys.Control. Both argument objects are built for
            // every keyboard message, and each branch uses only the one it needs.
            KeyEventArgs eventArgs = new KeyEventArgs((Keys)(int)message.WParam | global::System.Windows.Forms.Control.ModifierKeys);
            KeyPressEventArgs keyPressEventArgs = new KeyPressEventArgs((char)(int)message.WParam);

            switch (message.Msg)
            {
                case Win32.WM_KEYDOWN:
                // System key messages, such as keys pressed with Alt, are handled the same way as
                // ordinary key down and key up.
                case Win32.WM_SYSKEYDOWN:
                    _nativeKeyboardInput.ProcessKeyboardKeyDown(eventArgs);
                    break;

                case Win32.WM_KEYUP:
                case Win32.WM_SYSKEYUP:
                    _nativeKeyboardInput.ProcessKeyboardKeyUp(eventArgs);
                    break;

                case Win32.WM_CHAR:
                    _nativeKeyboardInput.ProcessKeyboardKeyPress(keyPressEventArgs);
                    break;

                case Win32.WM_IME_COMPOSITION:
                    // Composition is handled only when the current input language culture is
                    // ko-KR, and only for a TextBox with exactly this Name; all other compositions
                    // are ignored.
                    if (!string.Equals(InputLanguage.CurrentInputLanguage.Culture.Name, "ko-kr", StringComparison.InvariantCultureIgnoreCase))
                        return;

                    var textbox = global::System.Windows.Forms.Control.FromChildHandle(message.HWnd) as TextBox;
                    if (textbox != null && textbox.Name == "058B047D-D650-4124-995D-F41AA0AF054")
                    {
                        // lParam carries GCS flags that say which composition strings changed.
                        var lparam = (int)message.LParam;
                        string text;
                        // A committed result string first ends the current composition. Then an
                        // open composition string replaces the composing text, and if there is
                        // none, compositing is finished. For example, when one syllable is
                        // committed as the next begins, both flags are set: the input is finished
                        // and then given the new text.
                        if (tryGetCompositionString(lparam, textbox.Handle, Win32.GCS_RESULTSTR, out text))
                            _nativeKeyboardInput.FinishImeCompositingText();

                        if (tryGetCompositionString(lparam, textbox.Handle, Win32.GCS_COMPSTR, out text))
                            _nativeKeyboardInput.SetImeComposition(text);
                        else
                            _nativeKeyboardInput.FinishImeCompositingText();

                    }

                    break;

            }
        }

        private bool tryGetCompositionString(int lparam, IntPtr handle, int type, out string text)
        {
            // text stays empty whenever false is returned.
            text = string.Empty;
            // The input context is acquired up front and released in finally on every path,
            // including the early returns.
            var hIMC = Win32.ImmGetContext(handle);
            try
            {
                if ((lparam & type) == 0)
                    return false;

                // A null buffer with size zero makes the call return the string's length in bytes,
                // not characters; two UTF-16 characters give 4.
                var length = Win32.ImmGetCompositionStringW(hIMC, type, null, 0);
                if (length <= 0)
                    return false;

                var data = new byte[length];
                Win32.ImmGetCompositionStringW(hIMC, type, data, length);
                // The buffer holds UTF-16 little-endian text, which Encoding.Unicode decodes
                // directly.
                text = Encoding.Unicode.GetString(data);
            }
            finally
            {
                Win32.ImmReleaseContext(handle, hIMC);
            }

            return true;
        }

        private void processMouseDown(global::System.Windows.Forms.Control control, MouseButtons buttons, int clicks, Point mousePoint)
        {
            // Button events carry a wheel delta of zero and the client coordinates decoded from
            // lParam.
            var me = new MouseEventArgs(buttons, clicks, mousePoint.X, mousePoint.Y, 0);
            getMouseEventDispatcher(control).ProcessMouseDown(control, me);
        }

        private void processMouseUp(global::System.Windows.Forms.Control control, MouseButtons buttons, int clicks, Point mousePoint)
        {
            var me = new MouseEventArgs(buttons, clicks, mousePoint.X, mousePoint.Y, 0);
            getMouseEventDispatcher(control).ProcessMouseUp(control, me);
        }

        private void processMouseMove(global::System.Windows.Forms.Control control, Point mousePoint)
        {
            // Every move overwrites the remembered pane, so it reflects only the control under the
            // most recent move.
            rememberLastGraphicPane(control);
            // Moves report the buttons held now, read from Control.MouseButtons, with a click
            // count of 0.
            var me = new MouseEventArgs(global::System.Windows.Forms.Control.MouseButtons, 0, mousePoint.X, mousePoint.Y, 0);
            getMouseEventDispatcher(control).ProcessMouseMove(control, me);
        }

        private void processMouseLeave(global::System.Windows.Forms.Control control)
        {
            var eventDispatcher = getMouseEventDispatcher(control);
            eventDispatcher.ProcessMouseLeave(control);
        }

        private void processMouseWheelMessage(global::System.Windows.Forms.Control targetControl, Point messagePoint, int delta, bool horizontal)
        {
            // Under Unix the live cursor position replaces the lParam coordinates; elsewhere
            // lParam already holds screen coordinates.
            var screenPoint = PortabilityUtils.IsRunUnderUnix ? global::System.Windows.Forms.Control.MousePosition : messagePoint;
            var wheelTargetControl = getWheelTargetControl(targetControl, screenPoint);
            processMouseWheel(wheelTargetControl, screenPoint, delta, horizontal);
        }

        private void processMouseWheel(global::System.Windows.Forms.Control control, Point screenPoint, int delta, bool horizontal)
        {
            // The screen point is converted to client coordinates of the chosen control, which may
            // not be the one that received the message.
            Point clientPoint = control.PointToClient(screenPoint);
            var me = new MouseEventArgs(
                global::System.Windows.Forms.Control.MouseButtons,
                0,
                clientPoint.X,
                clientPoint.Y,
                delta);

            var eventDispatcher = getMouseEventDispatcher(control);
            eventDispatcher.ProcessMouseWheel(control, me, horizontal);
        }

        private IMouseEventDispatcher getMouseEventDispatcher(global::System.Windows.Forms.Control eventSource)
        {
            return _inputDeviceEventDispatcherFactory.GetMouseEventDispatcher(eventSource);
        }

        private static MouseButtons getXButton(int wparam)
        {
            switch (wparam)
            {
                case 1:
                    return MouseButtons.XButton1;
                case 2:
                    return MouseButtons.XButton2;
                default:
                    return MouseButtons.None;
            }
        }

        private void rememberLastGraphicPane(global::System.Windows.Forms.Control control)
        {
            // A move over a non-pane control clears the field, so moving off a pane turns off
            // wheel redirection.
            _lastGraphicPane = control is Contracts.WinFormsControls.IGraphicPane ? control : null;
        }

        /// <summary>
        /// Возвращает контрол, на котором был получен эвент колеса мыши, 
        /// или последний графический контрол, если курсор мыши находится над ним
        /// </summary>
        private global::System.Windows.Forms.Control getWheelTargetControl(global::System.Windows.Forms.Control targetControl, Point screenPoint)
        {
            // The control that got the message wins if the cursor is over it. Otherwise the last
            // pane wins if the cursor is over that, and otherwise the original target is kept. For
            // example, a wheel message sent to a focused text box while the cursor rests on a pane
            // goes to the pane.
            if (containsScreenPoint(targetControl, screenPoint))
                return targetControl;

            if (!containsScreenPoint(_lastGraphicPane, screenPoint))
                return targetControl;

            return _lastGraphicPane;
        }

        private static bool containsScreenPoint(global::System.Windows.Forms.Control control, Point screenPoint)
        {
            // A null control or one with no window handle never contains the point, which also
            // covers a null _lastGraphicPane.
            if (control == null || !control.IsHandleCreated)
                return false;

            try
            {
                // The client rectangle is mapped to screen space so it can be compared with the
                // screen-space wheel point; a conversion that throws counts as not containing the
                // point.
                var screenRectangle = control.RectangleToScreen(control.ClientRectangle);
                return screenRectangle.Contains(screenPoint);
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }

        #endregion
    }
}
