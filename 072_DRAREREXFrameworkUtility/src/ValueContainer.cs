namespace DRAREREX.Framework.Utility
{
    using System;

    /// <summary>
    /// Represents a container class for the primitive value.
    /// </summary>
    /// <typeparam name="T">Type of the primitive value.</typeparam>
    [Serializable]
    public class ValueContainer<T> : IEquatable<ValueContainer<T>>
    {
        ////--------------------------- events -----------------------------

        /// <summary>
        /// Occurs when <see cref="Value"/> of the container has been changed.
        /// </summary>
        public event EventHandler ValueChanged;

        ////--------------------------- fields -----------------------------

        private T _value;

        ////------------------------- constructors -------------------------

        public ValueContainer(T initialValue)
        {
            _value = initialValue;
        }

        ////--------------------------- properties -------------------------

        /// <summary>
        /// Gets or sets the primitive value associated with the container.
        /// </summary>
        /// <value>The structure value.</value>
        /// <remarks>
        /// Use a struct for property value if properties of containing object must be dynamically bound to <see cref="Value"/> properties.
        /// </remarks>
        public T Value
        {
            get { return _value; }

            set
            {
                // Uses object.Equals, so value types are boxed. Setting an equal value raises no
                // event.
                if (!Equals(_value, value))
                {
                    _value = value;
                    OnValueChanged();
                }
            }
        }

        ////---------------------------- methods ---------------------------

        /// <summary>
        /// Overrides the virtual method and call handler <see cref="ValueChanged"/>.
        /// </summary>
        protected virtual void OnValueChanged()
        {
            // Called after _value is updated, so handlers already see the new value.
            CallHelper.Call(ValueChanged, this);
        }

        /// <summary>
        /// Overrides the virtual method to return string representation of the container.
        /// </summary>
        /// <returns>string representation of the structure.</returns>
        public override string ToString()
        {
            return string.Format("[ValueContainer]: {0}", Value);
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>Returns true if the objects are equal; otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // A null argument also returns false here, because the is test fails for null.
            if (!(obj is ValueContainer<T>))
            {
                return false;
            }

            return Equals((ValueContainer<T>)obj);
        }

        /// <summary>
        /// Determines whether the specified container is equal to the current container.
        /// </summary>
        /// <param name="other">The container to compare with the current container.</param>
        /// <returns>Returns true if containers are equal; otherwise false.</returns>
        public bool Equals(ValueContainer<T> other)
        {
            // Returns false when other is null, for example from a typed call. The operators go
            // through object.Equals, which handles nulls before calling this method.
            return !ReferenceEquals(other, null) && Equals(other.Value, Value);
        }

        /// <summary>
        /// Overrides the operator !=.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns>Returns the result of 'not Equals'.</returns>
        public static bool operator !=(ValueContainer<T> first, ValueContainer<T> second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Overrides the operator ==.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns>Returns the result of 'Equals'.</returns>
        public static bool operator ==(ValueContainer<T> first, ValueContainer<T> second)
        {
            return Equals(first, second);
        }

        /// <summary>
        /// Overrides the virtual method to return value based on the hash of <see cref="Value"/> object.
        /// </summary>
        /// <returns>Computed value based on the hash of <see cref="Value"/> object.</returns>
        public override int GetHashCode()
        {
            // Value is mutable, so the hash changes with it. A container must not be changed while
            // it is a dictionary key.
            return HashCodeUtility.GetHashForObjects(Value);
        }
    }
}
