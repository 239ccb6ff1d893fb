using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick
{
    /// <summary>
    /// Base of the keyboard and joystick hot key devices: keeps the device settings (which code
    /// each command is bound to) and raises the device events for its subclasses.
    /// </summary>
    public abstract class HotKeyDevice : IHotKeyDevice
    {
        protected HotKeyDevice(IHotKeyDeviceInfo deviceInfo, bool isConfigured)
        {
            DeviceInfo = Guard.ArgumentNotNull(deviceInfo, nameof(deviceInfo));
            IsConfigured = isConfigured;
        }

        protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        public abstract string LocalizedName { get; }

        public IHotKeyDeviceInfo DeviceInfo { get; }

        public virtual bool IsSupportsReadonlyCommands => false;

        public virtual bool IsDeletable => true;

        public bool IsConfigured { get; }

        public virtual bool IsDeviceBinded => true;

        public event DataEventHandler<IHotKeyCode> HotKeyPressed;

        public event EventHandler<HotKeyCommandEventArgs> CommandExecuteRequest;

        public event DataEventHandler<DigitKeyInfo> DigitKeyPressed;

        /// <summary>
        /// Whether anyone listens for raw codes, e.g. a settings dialog waiting for a key to bind.
        /// </summary>
        protected bool HasHotKeyPressedEventConsumers => HotKeyPressed != null;

        public void UpdateParams(string deviceTypeName, Dictionary<IHotKeyCommand, IHotKeyCode> dict)
        {
            DeviceInfo.DeviceTypeName = deviceTypeName;
            DeviceInfo.HotKeys.Clear();
            foreach (var commandCode in dict)
            {
                DeviceInfo.HotKeys.Add(commandCode.Key, commandCode.Value);
            }
        }

        public abstract IHotKeyDevice Clone();

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// The commands bound to the given code, in the order of the settings.
        /// </summary>
        protected IEnumerable<IHotKeyCommand> GetCommandsBy(IHotKeyCode code)
        {
            return DeviceInfo.HotKeys.Where(commandCode => Equals(commandCode.Value, code)).Select(commandCode => commandCode.Key);
        }

        protected void OnHotKeyPressed(IHotKeyCode code)
        {
            this.Call(HotKeyPressed, code);
        }

        protected void OnDigitKeyPressed(string digit, bool isNumPad)
        {
            this.Call(DigitKeyPressed, new DigitKeyInfo(digit, isNumPad));
        }

        protected void OnCommandExecuteRequested(IHotKeyCommand command, object data)
        {
            this.Call(CommandExecuteRequest, new HotKeyCommandEventArgs(command, data));
        }
    }
}
