/*
 * Contract for receiving global mouse and keyboard notifications, extending IGlobalEvents; mouse
 * notifications carry GlobalMouseEventArgs and key notifications carry key or key-press arguments.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;

namespace DRAREREX.Framework.UI.Component.InputHandling
{
    public interface IInputDeviceObserver : IGlobalEvents
    {
        void NotifyMouseMove(GlobalMouseEventArgs e);
        void NotifyMouseDown(GlobalMouseEventArgs e);
        void NotifyMouseUp(GlobalMouseEventArgs e);
        void NotifyMouseWheel(GlobalMouseEventArgs e);
        /// <summary>
        /// Leave is the only notification with no arguments.
        /// </summary>
        void NotifyMouseLeave();

        void NotifyKeyPressed(GlobalKeyPressedEventArgs e);
        void NotifyKeyDown(GlobalKeyEventArgs e);
        void NotifyKeyUp(GlobalKeyEventArgs e);
    }
}
