using DRAREREX.Framework.Joystick.JoystikDevice;

namespace DRAREREX.Framework.Joystick
{
    /// <summary>
    /// A hot key device that is bound to a joystick found at run time and can be bound again when
    /// the joysticks change.
    /// </summary>
    public interface IAttachableDevice
    {
        /// <summary>
        /// A null joystick leaves the device unbound.
        /// </summary>
        void Attach(IJoystickDevice joystickDevice);

        void Detach();
    }
}
