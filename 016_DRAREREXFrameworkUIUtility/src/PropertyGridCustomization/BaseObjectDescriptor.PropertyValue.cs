namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public abstract partial class BaseObjectDescriptor
    {
        /// <summary>
        /// The value the grid holds now for the named property (edited or not); the type's default while the
        /// property is absent.
        /// </summary>
        public T GetPropertyValue<T>(PropertyName propertyName)
        {
            var property = FindProperty(propertyName);
            return property != null ? (T)property.GetValue(this) : default(T);
        }

        /// <summary>
        /// Gives the named property a new value in the grid (raising its change); nothing while the property is absent.
        /// </summary>
        public void SetPropertyValue(PropertyName propertyName, object value)
        {
            FindProperty(propertyName)?.SetValue(this, value);
        }
    }
}
