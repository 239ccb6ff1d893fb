/*
 * Turns input from configured keyboards and joysticks into hot-key events for the application. The
 * constructor registers a HkCommandBuilder in the service locator, starts joystick discovery on
 * the form and builds devices from stored configuration; Dispose undoes these steps. Each
 * configured device's command and digit-key events pass through this class. They are dropped while
 * paused, and commands other than global select, cancel and delete are also dropped while a
 * text-entry control has focus. Macro commands are launched on a business-layer root, and all
 * other commands are re-raised as CommandExecuteRequest. Saving the configuration rebuilds the
 * device list, and a change in connected joysticks reattaches attachable devices.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Joystick;
using DRAREREX.Framework.Joystick.HkConfiguration;
using DRAREREX.Framework.Joystick.HotKeyComands;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.Joystick.JoystikDevice;
using DRAREREX.Framework.Joystick.NativeKeyboard;
using DRAREREX.Framework.Joystick.StandardJoystick;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using UniversalTextBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TextBox;

namespace DRAREREX.Application.Common.JoysticService
{
    public class HotKeysInputManager : IHotKeysInputManager
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<HotKeysInputManager>();

        private readonly IJoystickDiscoveryService _joystickDiscoveryService;
        private readonly List<IHotKeyDevice> _devices = new List<IHotKeyDevice>();
        /// <summary>
        /// Source of the configured device descriptions and the target of SaveChanges.
        /// </summary>
        private readonly HotkeysConfigurationManager _configurationStorage = new HotkeysConfigurationManager();

        /// <summary>
        /// Starts true; PauseHotKeysCommands and ResumeHotKeysCommands toggle it, and it gates both
        /// forwarded events.
        /// </summary>
        private bool _isActive = true;

        public HotKeysInputManager(TemplateForm form)
        {
            // Dispose unregisters the instance it gets back from the locator, so registration and
            // removal happen once per manager.
            ServiceLocator.RegisterInstance(new HkCommandBuilder());

            _joystickDiscoveryService = new DRAREREX.Framework.Joystick.JoystikDevice.JoystickDiscoveryService(form);
            // Must run after the discovery service exists, because joystick devices are created
            // with the joystick it finds by name.
            initConfiguredDevices();

            // Subscribed only after the initial devices exist, so the handler always has a list to
            // reattach.
            _joystickDiscoveryService.JoystickCollectionChanged += joystickDiscoveryService_JoystickCollectionChanged;
        }

        public IEnumerable<IHotKeyDevice> ConfiguredDevices {
            get { return _devices; }
        }

        public event EventHandler<HotKeyCommandEventArgs> CommandExecuteRequest;

        public event EventHandler<DataEventArgs<DigitKeyInfo>> DigitKeyPressed;

        public event EventHandler JoystickCollectionChanged;

        /// <summary>
        /// Disposes instance of <see cref="HotKeysInputManager"/>.
        /// </summary>
        public void Dispose()
        {
            // Reverses the constructor: unregister the builder, stop listening for joystick
            // changes, dispose the devices, then dispose discovery.
            ServiceLocator.UnregisterInstance(ServiceLocator.GetInstance<HkCommandBuilder>());

            _joystickDiscoveryService.JoystickCollectionChanged -= joystickDiscoveryService_JoystickCollectionChanged;
            clearDevices();
            _joystickDiscoveryService.Dispose();
        }

        public void PauseHotKeysCommands()
        {
            _isActive = false;
        }

        public void ResumeHotKeysCommands()
        {
            _isActive = true;
        }

        public void SaveChanges(List<IHotKeyDeviceInfo> deviceInfoList)
        {
            _configurationStorage.Save(deviceInfoList);
            // Stores first and then rebuilds, so the old devices are unsubscribed and disposed and
            // new ones are created from the saved settings.
            initConfiguredDevices();
        }

        /// <summary>
        /// For each discovered device name that passes the predicate, loads settings as a standard
        /// joystick and creates an unconfigured device. These devices are not subscribed or added
        /// to ConfiguredDevices. The query is lazy, so each enumeration creates new device objects.
        /// </summary>
        public IEnumerable<IHotKeyDevice> GetUnusedDevices(Func<string, bool> predicate)
        {
            return
                _joystickDiscoveryService.GetDeviceNames()
                                         .Where(item => predicate(item))
                                         .Select(item => _configurationStorage.LoadHotKeysDeviceSettings(item, "StandartJoystick"))
                                         .Select(hotKeyDeviceInfo => createHotKeyDevice(hotKeyDeviceInfo));
        }

        private IHotKeyDevice createHotKeyDevice(IHotKeyDeviceInfo deviceInfo, bool isConfigured = false)
        {
            // Any other type name gives null; initConfiguredDevices skips such entries.
            switch (deviceInfo.DeviceTypeName)
            {
                case "NativeKeyboard":
                    return new NativeKeyboardHotKeysDevice(deviceInfo, isConfigured);

                case "StandartJoystick":
                    return new StandardJoystickHotKeysDevice(deviceInfo, _joystickDiscoveryService.GetJoystickDevice(deviceInfo.DeviceName), isConfigured);

                default:
                    return null;
            }
        }

        private void initConfiguredDevices()
        {
            // Clearing first keeps a rebuild from leaving old devices subscribed twice or
            // undisposed.
            clearDevices();

            foreach (var deviceInfo in _configurationStorage.HotKeysDevices) {
                var hotKeyDevice = createHotKeyDevice(deviceInfo, isConfigured: true);
                if (hotKeyDevice == null)
                    continue;

                hotKeyDevice.CommandExecuteRequest += device_CommandExecuteRequest;
                hotKeyDevice.DigitKeyPressed += device_DigitKeyPressed;

                _devices.Add(hotKeyDevice);
            }
        }

        private void clearDevices()
        {
            foreach (IHotKeyDevice joystickHotKeyDevice in _devices)
            {
                joystickHotKeyDevice.CommandExecuteRequest -= device_CommandExecuteRequest;
                joystickHotKeyDevice.DigitKeyPressed -= device_DigitKeyPressed;

                joystickHotKeyDevice.Dispose();
            }

            _devices.Clear();
        }

        private void device_DigitKeyPressed(object sender, DataEventArgs<DigitKeyInfo> e)
        {
            if (_isActive)
                CallHelper.Call(DigitKeyPressed, this, e);
        }

        /// <summary>
        /// async void, so the macro path relies on launchMacroAsync catching its own exceptions.
        /// </summary>
        private async void device_CommandExecuteRequest(object sender, HotKeyCommandEventArgs e)
        {
            if (!_isActive || !commandPermitted(e))
                return;

            if (e.Command is MacroCommand macroCommand)
            {
                // Macro commands are handled here and are not forwarded as CommandExecuteRequest.
                await launchMacroAsync(macroCommand.Id, macroCommand.Domain).ConfigureAwait(false);
                return;
            }

            CallHelper.Call(CommandExecuteRequest, this, e);
        }

        private async Task launchMacroAsync(string id, string domainName)
        {
            Log.Info($"Run macro command by hot key. Macro id={id}, Domain={domainName}");
            try
            {
                var businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();

                IRootContainer root = null;

                // Looks up the root by domain name first. If there is no name or no match, it
                // takes the first root whose macros include one with Guid equal to id. If no root
                // is found, nothing is launched. Failures are logged, not rethrown.
                if (!string.IsNullOrEmpty(domainName))
                    root = businessLayerProvider.RootCollection.GetRoot(domainName);

                if (root == null)
                    root = businessLayerProvider.RootCollection.Roots.FirstOrDefault(r => r.DomainService.Macros.Items.Any(m => m.Guid == id));

                if (root != null)
                    await root.DomainService.LaunchMacroAsync(id).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.Error(e, $"Cannot launch macro command. Macro id: {id}, Domain: {domainName}");
            }
        }

        private bool commandPermitted(HotKeyCommandEventArgs dataEventArgs)
        {
            // These three global commands are always let through; any other command only when no
            // edit control is active.
            return dataEventArgs.Command is SelectGlobal
                || dataEventArgs.Command is CancelGlobal
                || dataEventArgs.Command is DeleteGlobal
                || !AnyEditControlActive();
        }

        /// <summary>
        /// Walks from the active form down through nested container controls. A focused
        /// UniversalTextBox inside a graphic pane decides by its visibility. Otherwise a visible
        /// TextBox (except two with fixed names), ComboBox or DateTimePicker counts. With no active
        /// form, the result is false.
        /// </summary>
        public bool AnyEditControlActive()
        {
            Control activeControl = Form.ActiveForm;

            while (activeControl is IContainerControl containerControl)
            {
                activeControl = containerControl.ActiveControl;

                if (activeControl is IGraphicPane graphicPane && graphicPane.RootPane.FocusManager.FocusOwner is UniversalTextBox focusedTextBox)
                    return focusedTextBox.IsVisible;
            }

            // TextBox, ComboBox, DateTmPicker ... этого достаточно 
            return activeControl is TextBox textBox && textBox.Visible && textBox.Name != "058B047D-D650-4124-995D-F41AA0AF054" && textBox.Name != "51979D20-17DC-4FBD-AF12-F3B9FCF79276"
                || activeControl is ComboBox comboBox && comboBox.Visible
                || activeControl is DateTimePicker dateTimePicker && dateTimePicker.Visible;
        }

        /// <summary>
        /// Gives each attachable device the joystick now found under its name, then raises
        /// JoystickCollectionChanged.
        /// </summary>
        private void joystickDiscoveryService_JoystickCollectionChanged(object sender, EventArgs e)
        {
            foreach (var device in _devices) {
                if (device is IAttachableDevice attachableDevice)
                    attachableDevice.Attach(_joystickDiscoveryService.GetJoystickDevice(device.DeviceInfo.DeviceName));
            }

            CallHelper.Call(this, JoystickCollectionChanged);
        }
    }
}
