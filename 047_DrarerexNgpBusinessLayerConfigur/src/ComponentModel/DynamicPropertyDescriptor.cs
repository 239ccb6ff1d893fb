using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    /// <summary>
    /// Descriptor whose value lives in the component's dynamic container instead of a CLR property;
    /// the component type must implement ISupportDynamicProperties, otherwise construction throws.
    /// </summary>
    class DynamicPropertyDescriptor: PropertyDescriptor, IChangeAttributesSupport
    {
        #region Constructors

        public DynamicPropertyDescriptor(Type componentType, string name, Type propertyType, Attribute[] attributes)
            :base(name, attributes)
        {
            if (!typeof(ISupportDynamicProperties).IsAssignableFrom(componentType))
            {
                throw new InvalidCastException(string.Format("Couldn't cast {0} to ISupportDynamicProperties", componentType));
            }

            _componentType = componentType;
            _propertyType = propertyType;
        }

        #endregion

        #region Fields

        private readonly Type _componentType;
        private readonly Type _propertyType;

        #endregion

        #region PropertyDescriptor Members

        /// <summary>
        /// When overridden in a derived class, returns whether resetting an object changes its value.
        /// </summary>
        /// <param name="component">The component to test for reset capability.</param>
        /// <returns>
        /// true if resetting the component changes its value; otherwise, false.
        /// </returns>
        public override bool CanResetValue(object component)
        {
            // A property can be reset only when its current value differs from the default, so
            // ResetToDefault skips properties already at their default.
            return !object.Equals(VariableDefaultHelper.GetDefaultValue(component, this), this.GetValue(component));
        }

        /// <summary>
        /// When overridden in a derived class, resets the value for this property of the component to the default value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be reset to the default value.</param>
        public override void ResetValue(object component)
        {
            SetValue(component, VariableDefaultHelper.GetDefaultValue(component, this));
        }

        /// <summary>
        /// When overridden in a derived class, gets the type of the component this property is bound to.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Type"></see> that represents the type of component this property is bound to. When the <see cref="M:System.ComponentModel.PropertyDescriptor.GetValue(System.Object)"></see> or <see cref="M:System.ComponentModel.PropertyDescriptor.SetValue(System.Object,System.Object)"></see> methods are invoked, the object specified might be an instance of this type.
        /// </returns>
        public override Type ComponentType
        {
            get { return _componentType; }
        }

        /// <summary>
        /// When overridden in a derived class, gets the type of the property.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Type"></see> that represents the type of the property.
        /// </returns>
        public override Type PropertyType
        {
            get { return _propertyType; }
        }

        /// <summary>
        /// When overridden in a derived class, gets the current value of the property on a component.
        /// </summary>
        /// <param name="component">The component with the property for which to retrieve the value.</param>
        /// <returns>
        /// The value of a property for a given component.
        /// </returns>
        public override object GetValue(object component)
        {
            // Casts without a check; a component that does not implement ISupportDynamicProperties
            // throws InvalidCastException.
            return ((ISupportDynamicProperties)component).DynamicPropertiesContainer.GetValue(this);
        }

        /// <summary>
        /// When overridden in a derived class, sets the value of the component to a different value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be set.</param>
        /// <param name="value">The new value.</param>
        public override void SetValue(object component, object value)
        {
            ((ISupportDynamicProperties)component).DynamicPropertiesContainer.SetValue(this, value);
        }

        /// <summary>
        /// Read-only only when ReadOnlyAttribute.Yes appears among the current attributes, which
        /// ChangeAttributesTo can replace.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return this.Attributes.Contains(System.ComponentModel.ReadOnlyAttribute.Yes); }
        }

        /// <summary>
        /// Always false, so designers never persist these values as changed from default.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        #endregion

        public override string ToString()
        {
            return String.Format("\"{0}\" : {1}", this.Name, this.PropertyType);
        }

        #region Implementation of IChangeAttributesSupport

        /// <summary>
        /// Replaces the whole attribute set; PropertyDescriptor rebuilds Attributes from
        /// AttributeArray on next access.
        /// </summary>
        public void ChangeAttributesTo(IEnumerable<Attribute> newAttributes)
        {
            this.AttributeArray = newAttributes.ToArray();
        }

        #endregion
    }
}
