/*
 * Turns keyboard driver callbacks into two deliveries: first to the graphic control that owns
 * focus in the active form's innermost pane, then, for key down, key up and key press, to the
 * shared observer as global events. Subscription happens in the constructor and is undone by
 * Dispose. IME composition events go only to the focused control and never reach the observer.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.Component.InputHandling
{
    internal class KeyboardEventDispatcher : IDisposable
    {
        private readonly IKeyboardDriver _keyboardDriver;
        private readonly IInputDeviceObserver _inputDeviceObserver;

        public KeyboardEventDispatcher(IInputDeviceObserver inputDeviceObserver, IKeyboardDriver keyboardDriver)
        {
            _inputDeviceObserver = Guard.ArgumentNotNull(inputDeviceObserver, nameof(inputDeviceObserver));
            _keyboardDriver = Guard.ArgumentNotNull(keyboardDriver, nameof(keyboardDriver));

            subscribeToKeyboardDriver();
        }

        private void subscribeToKeyboardDriver()
        {
            _keyboardDriver.KeyDown += keyboardDriver_KeyDown;
            _keyboardDriver.KeyUp += keyboardDriver_KeyUp;
            _keyboardDriver.KeyPressed += keyboardDriver_KeyPressed;
            _keyboardDriver.ImeSetComposition += keyboardDriver_ImeSetComposition;
            _keyboardDriver.ImeFinishCompositingText += keyboardDriver_ImeFinishCompositingText;
        }

        private void unsubscribeFromKeyboardDriver()
        {
            _keyboardDriver.KeyDown -= keyboardDriver_KeyDown;
            _keyboardDriver.KeyUp -= keyboardDriver_KeyUp;
            _keyboardDriver.KeyPressed -= keyboardDriver_KeyPressed;
            _keyboardDriver.ImeSetComposition -= keyboardDriver_ImeSetComposition;
            _keyboardDriver.ImeFinishCompositingText -= keyboardDriver_ImeFinishCompositingText;
        }

        private void keyboardDriver_KeyDown(object sender, KeyEventArgs e)
        {
            // Key down and key up count as user activity; key press does not reset idle tracking.
            _inputDeviceObserver.ResetIdleTracking();

            // Forward key-down event to focused control so that hot keys etc. are possible
            forwardKeyboardEvent(control => control.ProcessKeyDown(e));

            // The global args are built after forwarding, so IsHandled copies e.Handled as it
            // stands once the focused control has had the event, letting observers see any handled
            // flag it set.
            GlobalKeyEventArgs globalKeyEventArgs = new GlobalKeyEventArgs(e)
                                                    {
                                                        IsHandled = e.Handled
                                                    };

            _inputDeviceObserver.NotifyKeyDown(globalKeyEventArgs);
        }

        private void keyboardDriver_KeyPressed(object sender, KeyPressEventArgs e)
        {
            // Forward key-pressed event to focused control so that hot keys etc. are possible
            forwardKeyboardEvent(control => control.ProcessKeyPressed(e));

            // Only the character is carried into the global args, with the handled flag copied
            // after forwarding as for key down.
            GlobalKeyPressedEventArgs globalKeyPressedEventArgs = new GlobalKeyPressedEventArgs(e.KeyChar)
                                                                  {
                                                                      IsHandled = e.Handled
                                                                  };

            _inputDeviceObserver.NotifyKeyPressed(globalKeyPressedEventArgs);
        }

        private void keyboardDriver_KeyUp(object sender, KeyEventArgs e)
        {
            _inputDeviceObserver.ResetIdleTracking();

            // Forward key-up event to focused control so that hot keys etc. are possible
            forwardKeyboardEvent(control => control.ProcessKeyUp(e));

            GlobalKeyEventArgs globalKeyEventArgs = new GlobalKeyEventArgs(e)
                                                    {
                                                        IsHandled = e.Handled
                                                    };

            _inputDeviceObserver.NotifyKeyUp(globalKeyEventArgs);
        }

        private void keyboardDriver_ImeSetComposition(object sender, ImeSetCompositionEventArgs e)
        {
            forwardKeyboardEvent(control => control.ProcessImeSetComposition(e));
        }

        private void keyboardDriver_ImeFinishCompositingText(object sender, EventArgs e)
        {
            forwardKeyboardEvent(control => control.ProcessImeFinishCompositingText());
        }

        /// <summary>
        /// Locates the focus owner of the graphic pane under the active form; if there is no active
        /// form, no pane or no focus owner, the event is dropped silently and the handler is never
        /// called.
        /// </summary>
        private static void forwardKeyboardEvent(Action<IGraphicControl> eventHandler)
        {
            Form mainForm = Form.ActiveForm;
            if (mainForm == null) return;

            ContainerControl activeControlContainer = mainForm;
            // Descends through nested container controls until the active control is not itself a
            // container, or there is none.
            while (activeControlContainer.ActiveControl is ContainerControl)
            {
                activeControlContainer = (ContainerControl)activeControlContainer.ActiveControl;
            }

            // With no active control the innermost container is itself the pane candidate;
            // otherwise the active control's parent is tried. Example: a form whose active control
            // is a user control with an active plain child stops the loop at the user control, and
            // the child's parent is checked.
            Control paneCandidate = activeControlContainer.ActiveControl == null
                                        ? activeControlContainer
                                        : activeControlContainer.ActiveControl.Parent;
            IGraphicPane graphicPane = paneCandidate as IGraphicPane;
            if (graphicPane == null) return;

            // The focus owner comes from the root pane's focus manager, not from the pane that was
            // found.
            IGraphicControl focusOwner = graphicPane.RootPane.FocusManager.FocusOwner;
            if (focusOwner == null) return;

            eventHandler(focusOwner);
        }

        public void Dispose()
        {
            // Detaches the five handlers attached in the constructor, so the driver no longer
            // calls into this instance.
            unsubscribeFromKeyboardDriver();
        }
    }
}
