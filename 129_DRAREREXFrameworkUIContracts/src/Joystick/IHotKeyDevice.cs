/*
 * A disposable hot key device that raises events for pressed hot keys, digit keys and command
 * execution requests, and exposes its settings through DeviceInfo.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    public interface IHotKeyDevice : IDisposable
    {
        string LocalizedName { get; }
        IHotKeyDeviceInfo DeviceInfo { get; }
        bool IsSupportsReadonlyCommands { get; }
        bool IsDeletable { get; }
        bool IsConfigured { get; }
        bool IsDeviceBinded { get; }

        event DataEventHandler<IHotKeyCode> HotKeyPressed;
        event EventHandler<HotKeyCommandEventArgs> CommandExecuteRequest;
        event DataEventHandler<DigitKeyInfo> DigitKeyPressed;

        /// <summary>
        /// Replaces the device's parameters with a device type name and a map from each command to
        /// its bound key code.
        /// </summary>
        void UpdateParams(string deviceTypeName, 
            Dictionary<IHotKeyCommand, IHotKeyCode> dict);

        IHotKeyDevice Clone();
    }
}
