/*
 * Stores per-component values for properties that DynamicTypeBuilder builds from a unit type,
 * keyed by property descriptor. On a real change it notifies the owner's callback and then runs
 * the descriptor collection's triggers. The constructor also chooses the type-level attributes: a
 * DeviceType gets none, and any other unit type gets a localized display name and description.
 * ResetToDefault walks the descriptors and resets each one that reports a difference from its
 * default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using garvito.ngp.Common.Logging;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    public class DynamicPropertiesContainer: IDynamicPropertiesContainer
    {
        #region Inner Types


        public delegate void DynamicPropertyChanged(string propertyName);

        #endregion

        #region Constructors

        internal DynamicPropertiesContainer(Type componentType, UnitType unitType,
            IDictionary<string, IEnumerable<Attribute>> additionalAttributes,
            DynamicPropertyChanged dynamicPropertyChanged)
        {
            unitType.ArgumentNotNull("unitType");
            componentType.ArgumentNotNull("componentType");
            _dynamicPropertyChanged = dynamicPropertyChanged.ArgumentNotNull("dynamicPropertyChanged");

            var typeBuilder = new DynamicTypeBuilder(componentType, additionalAttributes);

            // The built collection holds the triggers, not just the descriptors; SetValue relies
            // on it to fire them.
            _properties = typeBuilder.Build(unitType);

            // With an empty collection here, DynamicPropertiesTypeDescription keeps only the
            // component's own type attributes.
            if (unitType is DeviceType)
            {
                _attributes = new AttributeCollection();
            }
            else
            {
                _attributes = new AttributeCollection(
                    new DynamicLocalizedDisplayNameAttribute(unitType.Driver, unitType.LocalizationKey),
                    new DynamicLocalizedDescriptionAttribute(unitType.Driver, unitType.LocalizationKey));
            }

            // Each built property is pre-registered with a null value, so GetValue finds a key for
            // all of them and logs only for descriptors this container did not build.
            _propertyValues = new Dictionary<PropertyDescriptor, object>(_properties.Count);
        
            foreach (PropertyDescriptor propDesc in _properties)
            {
                _propertyValues.Add(propDesc, null);
            }
        }

        #endregion

        #region Fields

        private readonly Dictionary<PropertyDescriptor, object> _propertyValues;
        private readonly AttributeCollection _attributes;
        private readonly DynamicPropertyDescriptorCollection _properties;
        private readonly DynamicPropertyChanged _dynamicPropertyChanged;

        #endregion

        #region IDynamicPropertiesContainer Members

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        public AttributeCollection GetDynamicAttributes()
        {
            return _attributes;
        }

        /// <summary>
        /// Gets the dynamic properties.
        /// </summary>
        public PropertyDescriptorCollection GetDynamicProperties()
        {
            // Gives callers an empty collection rather than null.
            return _properties ?? new PropertyDescriptorCollection(new PropertyDescriptor[0]);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="property">The property.</param>
        public object GetValue(PropertyDescriptor property)
        {
            object propertyValue;

            // On a miss, TryGetValue leaves propertyValue at null, so unknown properties read as
            // null.
            if (!_propertyValues.TryGetValue(property, out propertyValue))
            {
                if (property != null)
                {
                    Log.Debug("Value for property <{0}> not found", property.Name);
                }
            }

            return propertyValue;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        public void SetValue(PropertyDescriptor property, object value)
        {
            var oldValue = GetValue(property);

            // Object.Equals handles null on either side. Setting the same value, for example 5
            // over 5, does nothing: no store, no callback and no triggers.
            if (!Object.Equals(oldValue, value))
            {
                // The value is stored first, so the callback and the triggers both read the new
                // value through GetValue.
                _propertyValues[property] = value;

                onDynamicPropertyChanged(property.Name);
                // The equality check above guarantees the old and new values differ, which is the
                // condition CheckAndInvokeTriggers verifies.
                _properties.CheckAndInvokeTriggers(this, property.Name, oldValue, value);
            }
        }

        private void onDynamicPropertyChanged(string propertyName)
        {
            if (_dynamicPropertyChanged != null)
            {
                _dynamicPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Pass the owning component. For DynamicPropertyDescriptor entries, ResetValue goes back
        /// through the component's container SetValue, so each reset also fires the callback and
        /// triggers.
        /// </summary>
        public void ResetToDefault(object component)
        {
            foreach (PropertyDescriptor dynamicProperty in GetDynamicProperties())
            {
                if (dynamicProperty.CanResetValue(component))
                {
                    dynamicProperty.ResetValue(component);
                }
            }
        }

        #endregion

    }

}
