/*
 * Presents a password to component-model consumers as a PasswordInput property of User. One
 * PasswordInput instance is held for the whole life of the descriptor. GetValue hands out that
 * instance, and SetValue copies new text into it and mirrors it in Password.
 */
using DRAREREX.BusinessLayer.Security.Converters;
using System;

namespace DRAREREX.BusinessLayer.Security
{
    using System.ComponentModel;

    public class PasswordPropertyDescriptor : PropertyDescriptor
    {
        private readonly PasswordInput _passwordInput;
        private readonly AttributeCollection _attributes;
        private bool _isReadOnly;

        /// <summary>
        /// Attributes passed to the base are null because the Attributes override returns those of
        /// the wrapped property.
        /// </summary>
        public PasswordPropertyDescriptor(PropertyDescriptor property, string password, bool isReadOnly) : base(property.Name, null)
        {
            _passwordInput = new PasswordInput(password);
            Password = password;
            _isReadOnly = isReadOnly;
            _attributes = property.Attributes;
            // The converter is handed this descriptor so it can reach its state.
            Converter = new PasswordConverter(this);
        }

        public override TypeConverter Converter { get; }

        public string Password { get; private set; }

        public override Type ComponentType => typeof(User);

        public override bool IsReadOnly => _isReadOnly;

        public override AttributeCollection Attributes => _attributes;

        public override Type PropertyType => typeof(PasswordInput);

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            // The component is ignored, so every caller gets the same shared instance.
            return _passwordInput;
        }

        public override void ResetValue(object component)
        {}

        public override void SetValue(object component, object value)
        {
            // Values of any other type are dropped without raising ValueChanged.
            if(!(value is PasswordInput))
                return;

            // The text is copied instead of keeping the passed object, so the instance GetValue
            // returns stays the one held.
            _passwordInput.Password = ((PasswordInput) value).Password;
            Password = _passwordInput.Password;
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool ShouldSerializeValue(object component)
        {
            // Returning false means designers never treat the value as changed for serialization.
            return false;
        }
    }
}
