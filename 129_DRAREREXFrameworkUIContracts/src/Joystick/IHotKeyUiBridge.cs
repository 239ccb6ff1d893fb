/*
 * A disposable holder of two device lists, Devices and NewDevices, for the hot key user interface.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    public interface IHotKeyUiBridge : IDisposable
    {
        List<IHotKeyDevice> Devices { get; }
        List<IHotKeyDevice> NewDevices { get; }
    }
}
