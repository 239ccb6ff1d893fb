using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog
{
    /// <summary>
    /// The hot key settings as 053's HotKeysSettingsEditor edits them (111's HotKeySettingsDescriptor): the configured
    /// and the newly found devices, the bindings of one device and command type, and the user's adding or removing
    /// of a device.
    /// </summary>
    public interface IHotKeySettingsDescriptor
    {
        List<IHotKeyDevice> Devices { get; }

        List<IHotKeyDevice> NewDevices { get; }

        /// <summary>
        /// Raised when joysticks are attached or removed; the device lists are then read again.
        /// </summary>
        event EventHandler JoystickCollectionChanged;

        void ProcessDeviceListChanged(CollectionChangeAction action, IHotKeyDevice device);

        /// <summary>
        /// The object the property grid shows for the device and command type; null when there is none.
        /// </summary>
        object GetTypeDescriptor(IHotKeyDevice selectedDevice, IHotKeyUiCommandType selectedCommandType);
    }
}
