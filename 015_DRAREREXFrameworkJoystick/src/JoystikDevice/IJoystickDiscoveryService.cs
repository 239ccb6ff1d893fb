using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.Joystick.JoystikDevice
{
    /// <summary>
    /// Keeps the joysticks that all drivers report, by device name.
    /// </summary>
    public interface IJoystickDiscoveryService : IDisposable
    {
        event EventHandler JoystickCollectionChanged;

        /// <summary>
        /// Null when no joystick of that name is connected.
        /// </summary>
        IJoystickDevice GetJoystickDevice(string deviceName);

        IEnumerable<string> GetDeviceNames();
    }
}
