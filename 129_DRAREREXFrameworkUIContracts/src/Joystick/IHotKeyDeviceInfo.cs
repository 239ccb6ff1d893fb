/*
 * One device's settings: each command's bound key code, the device's type name and name, and a
 * copy method.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    public interface IHotKeyDeviceInfo
    {
        Dictionary<IHotKeyCommand, IHotKeyCode> HotKeys { get; }
        string DeviceTypeName { get; set; }
        string DeviceName { get; }

        IHotKeyDeviceInfo Clone();
    }
}
