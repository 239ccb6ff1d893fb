using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.HotKeyComands
{
    /// <summary>
    /// The hot key settings page's own copies of the configured devices and of the devices found but not configured;
    /// disposing it disposes them.
    /// </summary>
    public class HotKeyUiBridge : IHotKeyUiBridge
    {
        public List<IHotKeyDevice> Devices { get; } = new List<IHotKeyDevice>();

        public List<IHotKeyDevice> NewDevices { get; } = new List<IHotKeyDevice>();

        public void Dispose()
        {
            Devices.ForEach(device => device.Dispose());
            Devices.Clear();
            NewDevices.ForEach(device => device.Dispose());
            NewDevices.Clear();
        }
    }
}
