/*
 * Bundles a device's name, type name and command-to-key-code map for hot-key configuration. Clone
 * builds a new map holding the same command keys with cloned key codes.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.HkConfiguration
{
    public class HotKeyDeviceInfo : IHotKeyDeviceInfo
    {
        public Dictionary<IHotKeyCommand, IHotKeyCode> HotKeys { get; }

        public string DeviceTypeName { get; set; }

        public string DeviceName { get; }

        public HotKeyDeviceInfo(string deviceName, string deviceTypeName, Dictionary<IHotKeyCommand, IHotKeyCode> hotKeys)
        {
            DeviceName = deviceName;
            DeviceTypeName = deviceTypeName;
            HotKeys = hotKeys;
        }

        public IHotKeyDeviceInfo Clone()
        {
            // The command objects are shared with the original as keys. Only the key codes are
            // cloned, and null codes stay null.
            var clonedHotKeys = HotKeys.Select(x => x).ToDictionary(x => x.Key, x => x.Value?.Clone());
            return new HotKeyDeviceInfo(DeviceName, DeviceTypeName, clonedHotKeys);
        }
    }
}
