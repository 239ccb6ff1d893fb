using System;

namespace DRAREREX.Framework.Utility.Win32
{
    /// <summary>
    /// Tells when a device was plugged in or removed (the main form hears it from the system), so
    /// joystick and audio lists can look for devices again.
    /// </summary>
    public interface INewDeviceService
    {
        event EventHandler DeviceCollectionChanged;
    }
}
