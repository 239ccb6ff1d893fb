using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Custom type property descriptor.
    /// </summary>
    public partial class ValuePropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The attributes, converter and type are copied at construction, so later changes to the
        /// source descriptor are not seen.
        /// </summary>
        private readonly AttributeCollection _attributes;
        private object _value;
        private readonly TypeConverter _converter;
        private readonly Type _propertyType;
        private readonly bool? _isReadOnly;
        /// <summary>
        /// Every SetValue publishes to this subject, including a value equal to the one already
        /// held.
        /// </summary>
        private readonly Subject<ValueChange> _valueChanged = new Subject<ValueChange>();

        /// <summary>
        /// PropertyDescriptor constructor.
        /// </summary>
        /// <param name="property">Input PropertyDescriptor.</param>
        /// <param name="value">Value for create property.</param>
        /// <param name="isReadOnly">If is null, is readonly is taken from property attributes. Otherwise is used as is readonly.</param>
        public ValuePropertyDescriptor(PropertyDescriptor property, object value, bool? isReadOnly = null) : base(property.Name, null)
        {
            // The source descriptor supplies metadata only. The value is kept here and never read
            // from or written to a component.
            _propertyType = property.PropertyType;
            _value = value;
            _attributes = property.Attributes;
            _converter = property.Converter;
            _isReadOnly = isReadOnly;
        }

        /// <summary>
        /// A property of the value's own type (object for a null value).
        /// </summary>
        public ValuePropertyDescriptor(string name, object value, Attribute[] attributes)
            : this(name, value, value?.GetType() ?? typeof(object), attributes)
        {
        }

        /// <summary>
        /// A property of the value's own type, with no attributes (the older archive volume descriptors' form).
        /// </summary>
        public ValuePropertyDescriptor(string name, object value)
            : this(name, value, new Attribute[0])
        {
        }

        /// <summary>
        /// Protected constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="propertyType"></param>
        /// <param name="attributes"></param>
        /// <param name="isReadOnly"></param>
        protected ValuePropertyDescriptor(string name, object value, Type propertyType, Attribute[] attributes = null, bool? isReadOnly = null) : base(name, attributes)
        {
            _value = value;
            _propertyType = propertyType;
            // When attributes is null this gives an empty collection, so the indexer lookups in
            // IsReadOnly and ResetValue still work.
            _attributes = new AttributeCollection(attributes);
            _isReadOnly = isReadOnly;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ValuePropertyDescriptor"/> class.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="propertyType">The type of the property.</param>
        /// <param name="attributes">An array of type <see cref="Attribute"/> that describes the attributes of the property.</param>
        /// <param name="isReadOnly">if true sets <see cref="PropertyDescriptor.IsReadOnly"/> to true</param>
        /// <returns></returns>
        public static ValuePropertyDescriptor Create(string name, object value, Type propertyType, Attribute[] attributes = null, bool? isReadOnly = null) => new ValuePropertyDescriptor(name, value, propertyType, attributes, isReadOnly);

        /// <summary>
        /// Creates a new instance of the <see cref="ValuePropertyDescriptor"/> class.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="attributes">An array of type <see cref="Attribute"/> that describes the attributes of the property.</param>
        /// <param name="isReadOnly">if true sets <see cref="PropertyDescriptor.IsReadOnly"/> to true</param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static ValuePropertyDescriptor Create<T>(string name, T value, Attribute[] attributes = null, bool? isReadOnly = null)
        {
            var type = typeof(T);
            // When T is object, the runtime type of a non-null value is used so the grid picks a
            // matching editor. For example, Create<object>("n", 5) gets the type Int32.
            if (type == typeof(object) && value != null)
            {
                type = value.GetType();
            }
            return new ValuePropertyDescriptor(name, value, type, attributes, isReadOnly);
        }

        /// <summary>
        /// Gets the type of the component this property is bound to.
        /// </summary>
        public override Type ComponentType => typeof(ValuePropertyDescriptor);

        /// <summary>
        /// Gets a value indicating whether this property is read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            // An explicit flag always wins over the attributes. Null means the ReadOnlyAttribute
            // decides.
            get => _isReadOnly ?? isReadonly();
        }

        private bool isReadonly()
        {
            if (Attributes[typeof(ReadOnlyAttribute)] is ReadOnlyAttribute readOnlyAttr)
            {
                return readOnlyAttr.IsReadOnly;
            }
            return false;
        }

        /// <summary>
        /// Gets the converter to be used.
        /// </summary>
        public override TypeConverter Converter
        {
            get => _converter ?? base.Converter;
        }

        /// <summary>
        /// Returns <see cref="IObservable{ValueChange}"/> of changed value.
        /// </summary>
        public IObservable<ValueChange> ValueChanged => _valueChanged.AsObservable();

        /// <summary>
        /// Returns whether resetting an object changes its value.
        /// </summary>
        /// <param name="component">The component to test for reset capability.</param>
        /// <returns></returns>
        public override bool CanResetValue(object component)
        {
            var defaultValueAttr = Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
            // A null current value is compared with Equals on the default. A DefaultValueAttribute
            // whose own value is null is compared the same way.
            return defaultValueAttr != null && !Equals(defaultValueAttr.Value, GetValue(component));
        }

        /// <summary>
        /// Gets the current value of the property on a component.
        /// </summary>
        /// <param name="component">The component with the property for which to retrieve the value.</param>
        /// <returns></returns>
        public override object GetValue(object component) => _value;

        /// <summary>
        /// Resets the value for this property of the component to the default value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be reset to the default value.</param>
        public override void ResetValue(object component)
        {
            if (Attributes[typeof(DefaultValueAttribute)] is DefaultValueAttribute defaultValueAttr)
            {
                SetValue(component, defaultValueAttr.Value);
            }
        }

        /// <summary>
        /// Sets the value of the component to a different value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be set.</param>
        /// <param name="value">The new value.</param>
        public override void SetValue(object component, object value)
        {
            var previousValue = _value;
            _value = value;
            // The classic ValueChanged handlers are raised before observers get the old and new
            // pair.
            OnValueChanged(component, EventArgs.Empty);
            _valueChanged.OnNext(new ValueChange(_value, previousValue));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Name));
        }

        /// <summary>
        /// Determines a value indicating whether the value of this property needs to be persisted.
        /// </summary>
        /// <param name="component">The component with the property to be examined for persistence.</param>
        public override bool ShouldSerializeValue(object component) => false;

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public override Type PropertyType => _propertyType ?? _value?.GetType() ?? typeof(object);

        /// <summary>
        /// Returns attibutes of the property.
        /// </summary>
        public override AttributeCollection Attributes => _attributes;
    }
}
