/*
 * A disposable manager for hot key input over the configured devices. It passes command requests
 * and digit keys on as events, and reports changes to the joystick collection.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    public interface IHotKeysInputManager : IDisposable
    {
        IEnumerable<IHotKeyDevice> ConfiguredDevices { get; }

        event EventHandler<HotKeyCommandEventArgs> CommandExecuteRequest;
        event EventHandler<DataEventArgs<DigitKeyInfo>> DigitKeyPressed;
        event EventHandler JoystickCollectionChanged;

        /// <summary>
        /// Returns the devices not in use, filtered through a predicate that the caller supplies on
        /// a string.
        /// </summary>
        IEnumerable<IHotKeyDevice> GetUnusedDevices(Func<string, bool> predicate);
        void SaveChanges(List<IHotKeyDeviceInfo> deviceInfoList);
        /// <summary>
        /// ResumeHotKeysCommands is the call that undoes PauseHotKeysCommands.
        /// </summary>
        void PauseHotKeysCommands();
        void ResumeHotKeysCommands();
        bool AnyEditControlActive();
    }
}
