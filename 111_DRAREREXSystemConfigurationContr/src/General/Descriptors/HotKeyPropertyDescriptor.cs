/*
 * Exposes one hot-key command's key binding as an editable property-grid entry. The descriptor
 * keeps the current key code itself rather than reading it from a component. Each accepted edit is
 * written straight into the device's HotKeys table under the wrapped command, then announced
 * through PropertyChanged and the base value-changed notification.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility;
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace DRAREREX.System.Configuration.Controllers.General.Descriptors
{
    public class HotKeyPropertyDescriptor : PropertyDescriptor, INotifyPropertyChanged
    {
        /// <summary>
        /// Current binding. It starts as the non-null code passed to the constructor and is what
        /// GetValue returns for any component.
        /// </summary>
        private IHotKeyCode _value;

        private readonly Type _propertyType;

        private readonly IHotKeyDeviceInfo _deviceInfo;

        public IHotKeyCommand WrappedCommand { get; }

        public HotKeyPropertyDescriptor(IHotKeyDeviceInfo deviceInfo, IHotKeyCommand cmd, IHotKeyCode hotKey, Attribute[] attrArray)
                : base(cmd.LocalizedName, attrArray)
        {
            _value = Guard.ArgumentNotNull(hotKey, "hotKey");
            // PropertyType reports the concrete runtime type of the first code, not IHotKeyCode.
            _propertyType = hotKey.GetType();
            WrappedCommand = cmd;
            _deviceInfo = deviceInfo;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public override Type ComponentType
        {
            get { return typeof(HotKeyPropertyDescriptor); }
        }

        public override bool IsReadOnly
        {
            get
            {
                // Without a ReadOnlyAttribute the property counts as read-only, so a
                // ReadOnlyAttribute with IsReadOnly false is needed for SetValue to accept edits.
                ReadOnlyAttribute attr = Attributes[typeof(ReadOnlyAttribute)] as ReadOnlyAttribute;
                return (attr == null || attr.IsReadOnly);
            }
        }

        public override string DisplayName
        {
            get
            {
                return WrappedCommand.LocalizedName;
            }
        }

        public override bool CanResetValue(object component)
        {
            DefaultValueAttribute attr = Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
            // Reset is offered only when a DefaultValueAttribute exists and its value differs from
            // the current code.
            return ((attr != null) && (!attr.Value.Equals(GetValue(component))));
        }

        public override object GetValue(object component)
        {
            return _value;
        }

        public override void ResetValue(object component)
        {
            DefaultValueAttribute attr = Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
            if (attr != null)
            {
                SetValue(component, attr.Value);
            }
        }

        public override void SetValue(object component, object value)
        {
            // Read-only descriptors and equal values return early, so neither the HotKeys table
            // nor any listener is touched.
            if (IsReadOnly || _value.Equals(value))
            {
                return;
            }

            _value = (IHotKeyCode)value;
            // Keeps the device's table in step with the descriptor. The cast above throws if value
            // is not an IHotKeyCode.
            _deviceInfo.HotKeys[WrappedCommand] = _value;
            onPropertyChanged();
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override Type PropertyType => _propertyType;

        private void onPropertyChanged()
        {
            // By the INotifyPropertyChanged convention, an empty property name signals that all
            // properties may have changed.
            CallHelper.Call(PropertyChanged, this, string.Empty);
        }
    }
}
