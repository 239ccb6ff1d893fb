/*
 * Builds and maintains the property-grid descriptors for hot key settings, one
 * HotKeyTypeDescriptor for each pairing of a device with a UI command type, stored in a concurrent
 * dictionary keyed by that pair. HotKeySettingsDescriptor keeps the dictionary in step with the
 * wrapped bridge's device list, with device add/remove notifications and with macro command type
 * changes. It folds every child's editing status into its own. Each HotKeyTypeDescriptor exposes
 * one property per command, grouped by subtype. HotKeyCodeConverter lets those properties be
 * edited as text.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using ComponentModel = System.ComponentModel;

namespace DRAREREX.System.Configuration.Controllers.General.Descriptors
{
    public sealed class HotKeySettingsDescriptor :
        BaseObjectDescriptor,
        IHotKeySettingsDescriptor
    {
        #region Fields

        /// <summary>
        /// Keyed by (device, command type); after InitializeDescriptors it holds one entry for each
        /// device in Devices times each entry in _uiCommandTypes.
        /// </summary>
        private readonly ConcurrentDictionary<Pair<IHotKeyDevice, IHotKeyUiCommandType>, HotKeyTypeDescriptor>
            _descriptors;

        private readonly IEnumerable<IHotKeyUiCommandType> _uiCommandTypes;
        /// <summary>
        /// Set by ProcessDeviceListChanged and cleared by Update; HasChanges turns it into a
        /// modified status even when no child descriptor changed.
        /// </summary>
        private bool _deviceListChanged;

        #endregion

        #region Properties

        public List<IHotKeyDevice> Devices
        {
            get { return ((IHotKeyUiBridge)WrappedObject).Devices; }
        }

        public List<IHotKeyDevice> NewDevices
        {
            get { return ((IHotKeyUiBridge)WrappedObject).NewDevices; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The base constructor stores the bridge, so Devices can be read from it. _uiCommandTypes
        /// must also be assigned before InitializeDescriptors, because building descriptors
        /// iterates it for every device.
        /// </summary>
        public HotKeySettingsDescriptor(IHotKeyUiBridge wrappedObject, IEnumerable<IHotKeyUiCommandType> uiCommandTypes)
            : base(false, wrappedObject)
        {
            _descriptors = new ConcurrentDictionary<Pair<IHotKeyDevice, IHotKeyUiCommandType>, HotKeyTypeDescriptor>();

            _uiCommandTypes = uiCommandTypes;

            InitializeDescriptors();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Order matters here. The base update swaps in the new bridge, and the device-list flag is
        /// cleared before rebuilding. The editing status is recomputed only after the fresh
        /// descriptors exist.
        /// </summary>
        public override void Update(object wrappedObject)
        {
            base.Update(wrappedObject);

            _deviceListChanged = false;
            InitializeDescriptors();
            UpdateEditingStatus();
        }

        /// <summary>
        /// Returns null when no descriptor exists for the pair, since TryGetValue leaves the out
        /// value at its default.
        /// </summary>
        public object GetTypeDescriptor(
            IHotKeyDevice selectedDevice,
            IHotKeyUiCommandType selectedCommandType)
        {
            var key = new Pair<IHotKeyDevice, IHotKeyUiCommandType>(selectedDevice, selectedCommandType);
            _descriptors.TryGetValue(key, out var typeDescriptor);
            return typeDescriptor;
        }

        /// <summary>
        /// For each command type that has a descriptor for this device, writes the value from
        /// outDict into every command property. A command absent from outDict is set to null,
        /// because TryGetValue yields the default. The cast assumes each wrapped property is a
        /// HotKeyPropertyDescriptor.
        /// </summary>
        public void UpdateValues(IHotKeyDevice devInfoRef, Dictionary<IHotKeyCommand, IHotKeyCode> outDict)
        {
            foreach (var uiType in _uiCommandTypes)
            {
                var key = new Pair<IHotKeyDevice, IHotKeyUiCommandType>(devInfoRef, uiType);
                if (_descriptors.TryGetValue(key, out var typeDesc) && null != typeDesc)
                {
                    foreach (var prop in typeDesc.Properties.Select(pw => pw.WrappedProperty))
                    {
                        var pKey = ((HotKeyPropertyDescriptor)prop).WrappedCommand;
                        outDict.TryGetValue(pKey, out var newValue);
                        prop.SetValue(devInfoRef, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Add creates a descriptor for every current device. Update finds descriptors keyed by the
        /// previous command type and rebuilds their properties against the current one. Remove
        /// drops descriptors whose CommandsType is the changed item.
        /// </summary>
        public void UpdateMacroCommands(DynamicData.Change<IHotKeyUiCommandType, string> change)
        {
            switch (change.Reason)
            {
                case DynamicData.ChangeReason.Add:
                    Devices.ForEach(device => addHotKeyDescriptor(device, change.Current));
                    break;
                case DynamicData.ChangeReason.Update:
                    // ToList snapshots the matches before any descriptor is updated.
                    foreach (var desc in _descriptors.Where(desc => desc.Key.Second == change.Previous.Value).ToList())
                    {
                        desc.Value.Update(change.Current);
                    }

                    break;
                case DynamicData.ChangeReason.Remove:
                    // Keys are materialised into a list first, so entries are removed after the
                    // enumeration over the dictionary has finished.
                    _descriptors.Where(desc => desc.Value.CommandsType == change.Current).Select(descriptor => descriptor.Key).ToList().ForEach(key =>
                    {
                        _descriptors.TryRemove(key, out _);
                    });
                    break;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Only Add and Remove are handled; any other action, such as Refresh, leaves the
        /// descriptors unchanged.
        /// </summary>
        private void updateDeviceDescriptors(ComponentModel.CollectionChangeAction action, IHotKeyDevice device)
        {
            switch (action)
            {
                case ComponentModel.CollectionChangeAction.Add:
                    addDeviceDescriptors(device);
                    break;
                case ComponentModel.CollectionChangeAction.Remove:
                    removeDeviceDescriptors(device);
                    break;
            }
        }

        #endregion

        #region  Connections

        /// <summary>
        /// Unlike NotifyJoystickCollectionChanged, this marks the device list as modified and
        /// refreshes the editing status, but it raises no event.
        /// </summary>
        public void ProcessDeviceListChanged(ComponentModel.CollectionChangeAction action, IHotKeyDevice device)
        {
            updateDeviceDescriptors(action, device);

            _deviceListChanged = true;
            UpdateEditingStatus();
        }

        /// <summary>
        /// Applies every change in order, then raises JoystickCollectionChanged once. It leaves
        /// _deviceListChanged untouched.
        /// </summary>
        public void NotifyJoystickCollectionChanged(
            IEnumerable<ComponentModel.CollectionChangeEventArgs> deviceCollectionChanges)
        {
            foreach (var change in deviceCollectionChanges)
            {
                updateDeviceDescriptors(change.Action, (IHotKeyDevice)change.Element);
            }

            CallHelper.Call(this, JoystickCollectionChanged);
        }

        /// <summary>
        /// Statuses are combined with bitwise OR. The base status and the device-list flag come
        /// first, then each child descriptor's status. Scanning stops as soon as the combined value
        /// equals Invalid. For example, an unmodified base with the flag set gives Modified; a
        /// later child reporting Invalid ends the loop early.
        /// </summary>
        protected override EditingStatus HasChanges()
        {
            var hasChanges = base.HasChanges() | EditingStatus.GetModifiedStatus(_deviceListChanged);

            if (hasChanges == EditingStatus.Invalid)
            {
                return hasChanges;
            }

            foreach (var descriptorsValue in _descriptors.Values)
            {
                hasChanges |= descriptorsValue.EditingStatus;

                if (hasChanges == EditingStatus.Invalid)
                {
                    break;
                }
            }

            return hasChanges;
        }

        #endregion

        #region  Event invocators

        private void OnHotKeyPropertyChanged(
            HotKeyTypeDescriptor descriptor,
            ObjectPropertyChangedEventArgs e)
        {
            HotKeyPropertyChanged.Call(this, descriptor, e);
        }

        #endregion

        #region  Events

        public event KeyValueDataEventHandler<HotKeyTypeDescriptor, ObjectPropertyChangedEventArgs> HotKeyPropertyChanged;
        public event EventHandler JoystickCollectionChanged;

        #endregion

        #region  Event handlers

        /// <summary>
        /// Returns null; the per-command properties live on the HotKeyTypeDescriptor children and
        /// are fetched through GetTypeDescriptor.
        /// </summary>
        protected override IList<ComponentModel.PropertyDescriptor> GetObjectPropertiesCollection()
        {
            return null;
        }

        /// <summary>
        /// Forwards a child's property change, passing the child descriptor as the key of the
        /// outgoing event.
        /// </summary>
        private void hotKeyTypeDescriptorObjectPropertyChanged(
            HotKeyTypeDescriptor descriptor,
            ObjectPropertyChangedEventArgs objectPropertyChangedEventArgs)
        {
            OnHotKeyPropertyChanged(descriptor, objectPropertyChangedEventArgs);
        }

        #endregion

        #region  Private

        #region  Methods

        /// <summary>
        /// Clears the dictionary and rebuilds it from scratch. This creates one descriptor for each
        /// current device paired with each known command type.
        /// </summary>
        private void InitializeDescriptors()
        {
            _descriptors.Clear();

            foreach (var device in Devices)
            {
                addDeviceDescriptors(device);
            }
        }

        /// <summary>
        /// Unsubscribes only from descriptors that were actually present and removed.
        /// </summary>
        private void removeDeviceDescriptors(IHotKeyDevice device)
        {
            foreach (var uiType in _uiCommandTypes)
            {
                var key = new Pair<IHotKeyDevice, IHotKeyUiCommandType>(device, uiType);
                if (_descriptors.TryRemove(key, out var removedDescriptor))
                {
                    UnsubscribeFromEditingStatusChangedOf(removedDescriptor);
                }
            }
        }

        private void addDeviceDescriptors(IHotKeyDevice device)
        {
            foreach (var uiType in _uiCommandTypes)
            {
                addHotKeyDescriptor(device, uiType);
            }
        }

        /// <summary>
        /// The lambda captures the new descriptor so the handler can forward it. The descriptor is
        /// subscribed before TryAdd. If the key already exists, TryAdd returns false and the
        /// dictionary keeps the earlier entry.
        /// </summary>
        private void addHotKeyDescriptor(IHotKeyDevice device, IHotKeyUiCommandType cmdType)
        {
            var key = new Pair<IHotKeyDevice, IHotKeyUiCommandType>(device, cmdType);
            var descriptor = new HotKeyTypeDescriptor(device, cmdType);
            descriptor.ObjectPropertyChanged += (sender, e) => hotKeyTypeDescriptorObjectPropertyChanged(descriptor, e);
            SubscribeToEditingStatusChangedOf(descriptor);
            _descriptors.TryAdd(key, descriptor);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Wraps one device for one command type and exposes one property for each command across all
    /// of that type's subtypes.
    /// </summary>
    public sealed class HotKeyTypeDescriptor : BaseObjectDescriptor
    {
        #region Fields

        private readonly IHotKeyDevice _wrappedObj;

        #endregion

        #region Constructors

        public HotKeyTypeDescriptor(IHotKeyDevice wrappedObject, IHotKeyUiCommandType commandsType)
            : base(false, wrappedObject)
        {
            _wrappedObj = wrappedObject;

            CommandsType = commandsType;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Replaced by Update when the command type changes.
        /// </summary>
        public IHotKeyUiCommandType CommandsType { get; private set; }

        #endregion

        /// <summary>
        /// Properties are produced subtype by subtype, in the order of each subtype's Commands.
        /// </summary>
        protected override IList<ComponentModel.PropertyDescriptor> GetObjectPropertiesCollection()
        {
            var properties = new List<ComponentModel.PropertyDescriptor>();

            foreach (var subtype in CommandsType.Subtypes)
            {
                foreach (var cmd in subtype.Commands)
                {
                    addCommandProperty(cmd, subtype, properties);
                }
            }

            return properties;
        }

        #region Public methods

        /// <summary>
        /// Rebuilds the properties inside an update section. A command that already had a property
        /// keeps that property's current value; matching uses Equals on WrappedCommand. For
        /// example, if the old type listed A and B and the new one lists B and C, B keeps its
        /// edited code. C is read from, or added to, the device's hot keys, and A is dropped.
        /// </summary>
        public void Update(IHotKeyUiCommandType commandsType)
        {
            using (CreateUpdateSection())
            {
                CommandsType = commandsType;

                var newProperties = new List<ComponentModel.PropertyDescriptor>();
                // The current values are collected before any new properties are built, because
                // base.Update replaces Properties afterwards.
                var currentHotkeyDescpriptorProperties = Properties.Select(pw => pw.WrappedProperty).OfType<HotKeyPropertyDescriptor>().ToList();

                foreach (var subtype in CommandsType.Subtypes)
                {
                    foreach (var cmd in subtype.Commands)
                    {
                        var found = currentHotkeyDescpriptorProperties.FirstOrDefault(prop => prop.WrappedCommand.Equals(cmd));
                        if (found == null)
                        {
                            addCommandProperty(cmd, subtype, newProperties);
                        }
                        else
                        {
                            addCommandProperty(cmd, subtype, (IHotKeyCode) found.GetValue(null), newProperties);
                        }
                    }
                }

                base.Update(newProperties);
            }
        }

        #endregion

        /// <summary>
        /// Has a side effect. When the device has no code for the command, a new key code is
        /// created from the device type name and an empty string. That code is added to the
        /// device's HotKeys, so the device configuration gains an entry.
        /// </summary>
        private void addCommandProperty(IHotKeyCommand cmd,
            IHotKeyUiSubType subtype,
            List<ComponentModel.PropertyDescriptor> properties)
        {
            _wrappedObj.DeviceInfo.HotKeys.TryGetValue(cmd, out var cmdConfig);
            if (null == cmdConfig)
            {
                cmdConfig = DRAREREX.Framework.Joystick.HkConfiguration.HotKeyCodeFactory.CreateKeyCode(
                    _wrappedObj.DeviceInfo.DeviceTypeName,
                    string.Empty);

                _wrappedObj.DeviceInfo.HotKeys.Add(cmd, cmdConfig);
            }

            addCommandProperty(cmd, subtype, cmdConfig, properties);
        }

        /// <summary>
        /// Builds the descriptor that binds the command and its initial code to the device info,
        /// with its grid attributes, and appends it to the given list.
        /// </summary>
        private void addCommandProperty(IHotKeyCommand cmd,
            IHotKeyUiSubType subtype,
            IHotKeyCode hotKey,
            List<ComponentModel.PropertyDescriptor> properties)
        {
            var attrs = getCommandPropertyAttributes(cmd, subtype);
            var property = new HotKeyPropertyDescriptor(
                _wrappedObj.DeviceInfo,
                cmd,
                hotKey,
                attrs);

            properties.Add(property);
        }

        /// <summary>
        /// The converter enables text editing. The property is read-only only when the command is
        /// read-only and the device supports read-only commands. The category groups properties
        /// under the subtype's localized name.
        /// </summary>
        private Attribute[] getCommandPropertyAttributes(
            IHotKeyCommand cmd,
            IHotKeyUiSubType subtype)
        {
            return new List<Attribute>
            {
                new ComponentModel.TypeConverterAttribute(typeof(HotKeyCodeConverter)),
                new ComponentModel.ReadOnlyAttribute(cmd.IsReadonly && _wrappedObj.IsSupportsReadonlyCommands),
                new ComponentModel.CategoryAttribute(subtype.LocalizedName),
                new ComponentModel.DescriptionAttribute(cmd.LocalizedDescription)
            }.ToArray();
        }
    }

    /// <summary>
    /// Converts hot key codes to and from strings for the property grid.
    /// </summary>
    public class HotKeyCodeConverter : ComponentModel.TypeConverter
    {
        #region  Public methods

        public override bool CanConvertFrom(ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(
            ComponentModel.ITypeDescriptorContext context,
            global::System.Globalization.CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The displayed text is simply the code's ToString result.
                return value.ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(
            ComponentModel.ITypeDescriptorContext context,
            global::System.Globalization.CultureInfo culture,
            object value)
        {
            if (value is string)
            {
                // Creates an instance of the property's declared type through a constructor taking
                // the string, so it needs a context that carries a PropertyDescriptor.
                return Activator.CreateInstance(context.PropertyDescriptor.PropertyType, value.ToString());
            }

            return base.ConvertFrom(context, culture, value);
        }

        #endregion
    }
}
